/*
 * Drives the player character: it builds the weapons and HUD at load, walks the player to a start
 * marker, then each frame reads keyboard, mouse or touch input, moves a CharacterController with
 * gravity, and plays run, jump, hit and power-hit animations. Update is the hub. It skips
 * everything while setupPlayer or GlobalVars.finish is set, freezes the player while
 * GlobalVars.inAction holds, and otherwise runs input, smoothing, movement, landing and animation
 * in that order. Combat, damage, death, level exit and help text talk to other objects through
 * SendMessage and the shared GlobalVars state. Static fields such as jumping, lastHit and
 * currentAnimState expose the current state to other scripts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerMovementMotor : MonoBehaviour
{
	/// <summary>
	/// Horizontal speed cap for the current state; UpdateSmoothedMovementDirection picks
	/// speedInIdle, speedInJump or speedInDJump each frame.
	/// </summary>
	private float speed;
	public float speedInIdle = 5.0f; // initial speed
	public float speedInJump = 3.0f;
	public float speedInDJump = 2.0f;
	public float hitLandSpeed = 1f; // Land speed in PowerHit

	public float jumpSpeed = 8.0f; // initial ySpeed to fly
	public float hitSpeed = 1f; // HammerAnimSpeed

	public float gravity = 20.0f;
	public float smoothSpeed = 10.0f; // initial movement smoothspeed
	public float smoothDirection = 10.0f; // direction smoothspeed
	public bool canJump = true;

	/// <summary>
	/// Unit-length horizontal facing, blended toward the input direction; it is only zero after
	/// Reborn.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;
	/// <summary>
	/// Accumulated Y velocity: set to jumpSpeed on a jump, reduced by gravity each frame, zeroed
	/// while grounded.
	/// </summary>
	private float verticalSpeed;
	private float moveSpeed;
	private Vector3 movement;
	private bool grounded;
	[System.NonSerialized]
	public static bool jumping;
	private bool djumping;
	private float targetAngle;

	private bool isShake;
	public Transform _hammer;
	private GameObject hammer;
	public Transform _shield;
	private GameObject shield;

	public Material playerMaterial;
	public float landBounceTime = 0.6f;
	private AnimationState lastJump;
	private AnimationState hit;

	private float lastHit1;
	private float lastHit2;
	[System.NonSerialized]
	public static float lastHit;
	[System.NonSerialized]
	public static bool inMovement;

	[System.NonSerialized]
	public static float lastHitAnimPlay;
	[System.NonSerialized]
	public static AnimationState currentAnimState;

	private CharacterController controller;
	private CollisionFlags flags;
	/// <summary>
	/// Raw input vector for this frame (stick or axes); it keeps its last value while input reading
	/// is paused by SetMoveSpeed.
	/// </summary>
	private Vector2 position;
	public bool isMobile;
	private Joystick joystick;

	private GUITexture hitButton;
	private GUITexture jumpButton;
	private GUITexture useButton;
	private GUITexture superButton;
	private GUITexture pausa;
	private GUITexture qarIcon;
	private GUITexture banaliIcon;

	private GameObject[] actions;
	private Transform playerInitPos;
	private GameObject _camera;
	[System.NonSerialized]
	public static bool setupPlayer;
	private string pickedQar;
	private bool isDied;
	private GUIText goldText;
	private GameObject actionManager;
	[System.NonSerialized]
	public static Transform _transform;
	[System.NonSerialized]
	public static float lastGroundedYPos;
	private GameObject fireBalls;
	private GameObject fireBalls2;

	private float lastPoshi;
	private HitMonster hitMonster;
	private float initDamage;
	// Variable that maintain the Action(hack) object
	private GameObject actionObject;
	private string levelName;
	private GameObject helpManager;
	private int bonusStatus;
	// Activate the second button of attack, it is called by objects of the game normally
	[System.NonSerialized]	
	public static bool superHit;
	// Is Used to know the time to wait until landing after jumping
	private float lastLand;
	private bool isLand;
	private AnimationState animState;
	private string animName;
	private bool powerHit;
	private bool superPowerHit;
	/// <summary>
	/// Time of the last SetMoveSpeed call; input is ignored for 0.5 seconds after it.
	/// </summary>
	private float lastTriggerTime;

	/// <summary>
	/// Runs before Start, so the hammer and shield exist by the time Start reads their colliders
	/// and HitMonster component.
	/// </summary>
	public virtual void Awake() {
		useGUILayout=false;
		_transform = transform;
		speed = speedInIdle;
		moveDirection = _transform.TransformDirection(Vector3.forward);	
		PlayerMovementMotor.setupPlayer = true;
		playerInitPos=GameObject.Find("PlayerInitPos").transform;
		_camera = Camera.main.gameObject;
		// The scene holds placeholder transforms; the real weapon prefab is loaded from a path
		// built from the player and weapon names, placed at the placeholder pose, given its
		// parent, and the placeholder is destroyed.
		hammer=Instantiate(Resources.Load("Weapons/"+GlobalVars.playerName+"/Hammer"+GlobalVars.hammerName),_hammer.position,_hammer.rotation) as GameObject;
		hammer.transform.parent=_hammer.parent;
		Destroy(_hammer.gameObject);
		shield=Instantiate(Resources.Load("Weapons/"+GlobalVars.playerName+"/Shield"+GlobalVars.shieldName),_shield.position,_shield.rotation) as GameObject;
		shield.transform.parent=_shield.parent;	
		Destroy(_shield.gameObject);
		float width = Screen.width;
		float height = Screen.height;
		// Width over height times ten, truncated: 1920x1080 gives 17, 1280x800 gives 16, 1024x768
		// gives 13; any other ratio falls to the default HUD.
		int aspect = (int) (width / height * 10);
		//Loading HUD
		if (aspect == 17) {
			if (GlobalVars.playerName == "Sili") {
				Instantiate (Resources.Load ("HUDSili5"), Vector3.zero, Quaternion.identity);
			} else {
				Instantiate (Resources.Load ("HUDBili5"), Vector3.zero, Quaternion.identity);
			}		
		} else if (aspect == 16) {
			if (GlobalVars.playerName == "Sili") {
				Instantiate (Resources.Load ("HUDSili16"), Vector3.zero, Quaternion.identity);
			} else {
				Instantiate (Resources.Load ("HUDBili16"), Vector3.zero, Quaternion.identity);
			}		
		} else if (aspect == 13) {
			if (GlobalVars.playerName == "Sili") {
				Instantiate (Resources.Load ("HUDSiliP"), Vector3.zero, Quaternion.identity);
			} else {
				Instantiate (Resources.Load ("HUDBiliP"), Vector3.zero, Quaternion.identity);
			}		
		} else {
			if (GlobalVars.playerName == "Sili") {
				Instantiate (Resources.Load ("HUDSili"), Vector3.zero, Quaternion.identity);
			} else {
				Instantiate (Resources.Load ("HUDBili"), Vector3.zero, Quaternion.identity);
			}	
		}
		// Refreshes the coin counter twice a second from the start.
		InvokeRepeating ("ShowGold", 0, 0.5f);
		// These lookups require the HUD objects just instantiated above; a missing name would make
		// GetComponent throw here.
		hitButton		= GameObject.Find("hit").GetComponent(typeof(GUITexture)) as GUITexture;
		jumpButton	= GameObject.Find("jump").GetComponent(typeof(GUITexture)) as GUITexture;
		useButton		= GameObject.Find("use").GetComponent(typeof(GUITexture)) as GUITexture;
		superButton		= GameObject.Find("super").GetComponent(typeof(GUITexture)) as GUITexture;
		goldText		= GameObject.Find("goldText").GetComponent(typeof(GUIText)) as GUIText;
		if (Screen.width > 1500) {
			goldText.fontSize = 60;
		}
		qarIcon		= GameObject.Find("qarIcon").GetComponent(typeof(GUITexture)) as GUITexture;
		banaliIcon		= GameObject.Find("banaliIcon").GetComponent(typeof(GUITexture)) as GUITexture;
		pausa		= GameObject.Find("Pausa").GetComponent(typeof(GUITexture)) as GUITexture;
		// Coins are reloaded from saved prefs on every scene load, so unsaved pickups from an
		// earlier run are dropped.
		GlobalVars.coins = PlayerPrefs.GetInt("Money");
		superHit=false;
	}
	public virtual void Start() {
		// Every clip goes on layer 1, disabled, so nothing plays until CrossFade or
		// CrossFadeQueued starts it; only run loops and die clamps on its last frame.
		AnimationState animState=animation["idle"];
		animState.layer = 1;
		animState.enabled = false;
		animState.wrapMode = WrapMode.Once;
		animState=animation["jump"];
		animState.layer = 1;
		animState.enabled = false;
		animState.wrapMode = WrapMode.Once;
		animState=animation["double"];
		animState.layer = 1;
		animState.enabled = false;
		animState.wrapMode = WrapMode.Once;
		animState.speed = 2;
		animState=animation["run"];
		animState.layer = 1;
		animState.enabled = false;
		animState.weight=1;
		animState.wrapMode = WrapMode.Loop;
		animState.speed = 1.5f;
		// The same field is reused for all three hit clips, so after this block hit refers to
		// hit3.
		hit = animation["hit1"];
		hit.layer = 1;
		hit.enabled = false;
		hit.weight=1;
		hit.wrapMode = WrapMode.Once;
		hit = animation["hit2"];
		hit.layer = 1;
		hit.enabled =false ;
		hit.weight = 1.0f; 
		hit.wrapMode = WrapMode.Once;
		hit = animation["hit3"];
		hit.layer = 1;
		hit.enabled = false;
		hit.weight=1;
		hit.wrapMode = WrapMode.Once;
		animState = animation["hitted"];
		animState.layer = 1;
		animState.enabled = false;
		animState.wrapMode = WrapMode.Once;
		animState.speed = 0.5f;
		animState = animation["die"];
		animState.layer = 1;
		animState.enabled = false;
		animState.wrapMode = WrapMode.ClampForever;
		animState.speed = 1.0f;
		animState = animation["powerhit"];
		animState.layer = 1;
		animState.enabled = false;
		animState.wrapMode = WrapMode.Once;
		animState.speed = 1.0f;
		levelName=Application.loadedLevelName;
		// Stops the player's own collider from colliding with its hammer.
		Physics.IgnoreCollision(hammer.collider,collider);
		playerMaterial.SetColor ("_Color",Color.white);
		controller = GetComponent (typeof(CharacterController)) as CharacterController;
		lastHitAnimPlay = Time.time;
		if (GlobalVars.playerName=="Sili") {
			playerMaterial.SetColor ("_RimColor", Color.red);
		} else {
			playerMaterial.SetColor ("_RimColor", Color.blue);
		}
		actionManager=GameObject.Find("ActionManager");
		fireBalls=GameObject.Find("FireBalls");
		fireBalls2=GameObject.Find("FireBalls2");
		lastGroundedYPos=transform.position.y;
		hitMonster=hammer.GetComponent(typeof(HitMonster)) as HitMonster;
		// Stores the hammer's starting damage.
		initDamage=hitMonster.damage;
		if (GlobalVars.loadingLevel == "Level11") {
			if (GlobalVars.playerName=="Sili") {
				PlayerPrefs.SetInt ("Sili",1);
			} else {
				PlayerPrefs.SetInt ("Bili",1);							
			}
			GlobalVars.helpManager=Instantiate(Resources.Load ("HelpManager"),new Vector3(0.5f,0,0),Quaternion.identity) as GameObject;
		}
		// Saved counter for the bonus level, raised by FinishBonus; FindAction shows the bonus
		// help while it is still zero.
		bonusStatus=PlayerPrefs.GetInt("Level18");
		StartCoroutine("Setup");
		// Both polls start after three seconds so the intro walk in Setup is under way first.
		InvokeRepeating("FindAction",3,0.2f);
		InvokeRepeating("FindCheckPoint",3,1f);
	}

	/// <summary>
	/// Fades the camera in, waits two seconds, then turns the player toward PlayerInitPos and moves
	/// it at 3 units per second with a downward pull until it is within one unit, before handing
	/// control to Update.
	/// </summary>
	public virtual IEnumerator Setup() {
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(1,1);
		yield return new WaitForSeconds(2);
		float distance = Vector3.Distance(_transform.position,playerInitPos.position);
		Quaternion lookRot=new Quaternion();
		while (distance>1) {
			lookRot = Quaternion.LookRotation(playerInitPos.position-_transform.position);
			_transform.rotation = Quaternion.Slerp(_transform.rotation,lookRot,Time.deltaTime*2);
			distance = Vector3.Distance(_transform.position,playerInitPos.position);
			animation.CrossFade("run");
			// Adding (0,-1,0) to forward keeps the controller pressed to the ground while it
			// walks, since gravity in Update is not yet running.
			controller.Move((_transform.forward+new Vector3(0,-1,0)) * Time.deltaTime*3);
			yield return null;
		}
		animation.CrossFade("idle");
		hammer.SendMessage("SetVisible");
		shield.SendMessage("SetVisible");
		yield return new WaitForSeconds(1);
		setupPlayer=false;
		if (GlobalVars.helpManager) {
			_camera.SendMessage("SetAction","ShowObjective");
			// With a help manager, the objective display gets 14 more seconds before the camera
			// leaves widescreen.
			yield return new WaitForSeconds(14);
		}
		_camera.SendMessage("UnWideScreen");
	}

	public virtual void Update() {
		// Checked before the setup guard, so Escape leaves the level even during the intro or
		// after finishing.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(GlobalVars.planetName);
		}
		if (setupPlayer || GlobalVars.finish) return;		
		// Died is started on every frame with no health, but isDied is set just after the first
		// start, so later copies exit at once.
		if (GlobalVars.health<=0) {
			StartCoroutine (Died ());
			isDied=true;
		} else {
			if (GlobalVars.inAction) {
				moveSpeed=0;
				movement=Vector3.zero;
				if (!grounded) {
					// Drops the controller three units per frame until it lands, so an action
					// never leaves the player hanging in the air.
					flags = controller.Move(new Vector3(0,-3,0));
					grounded = (flags & CollisionFlags.CollidedBelow) != 0;
				} else {
					animation.CrossFade("idle",0.3f);
				}
			} else {
				// A power hit locks all input and movement until its animation is 90 percent
				// through.
				if (superPowerHit && currentAnimState!=null && currentAnimState.normalizedTime<0.9f) {
					return;
				}
				superPowerHit=false;
				if (GlobalVars.pickedQar!=null && GlobalVars.pickedQar!=string.Empty) {

					Color qarColor = qarIcon.color;
					qarColor.a = 1;
					qarIcon.color = qarColor;
				} else {
					Color qarColor = qarIcon.color;					
					qarColor.a = 0.2f;
					qarIcon.color = qarColor;
				}
				if (GlobalVars.banali1) {
					Color banaliColor = banaliIcon.color;
					banaliColor.a = 1;
					banaliIcon.color = banaliColor;
				} else {
					Color banaliColor = banaliIcon.color;					
					banaliColor.a = 0.2f;
					banaliIcon.color = banaliColor;
				}
				lastHit-=Time.deltaTime;
				if (grounded) {
					verticalSpeed = 0;
					lastGroundedYPos=transform.position.y;
				}
				// For half a second after SetMoveSpeed no input is read, but position keeps its
				// last value, so the player keeps moving the same way.
				if (Time.time-lastTriggerTime>0.5f) {
				if (isMobile) {
					JoystickBase stick=JoystickBase.GetInstance("stick");
					// Touch stick values are scaled to 75 percent, so a full stick gives 0.75
					// input.
					position=new Vector2(stick.AxisX,stick.AxisY)*0.75f;
					PlayerTouchControl();
				} else {
					position = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
					PlayerMouseControl();
				}
				} 	
				UpdateSmoothedMovementDirection();
				// Apply gravity
				verticalSpeed-=(gravity*Time.deltaTime);
				// Horizontal and vertical parts are built in units per second, then scaled by the
				// frame time once.
				movement = moveDirection*moveSpeed+new Vector3(0,verticalSpeed ,0);
				movement*=Time.deltaTime;
								
				// if small monster in area do not move
				if (currentAnimState!=null && currentAnimState.name!="DoubleHit" && Physics.CheckSphere(_transform.position,3,1<<10)) {
				} else {
					// When the move is skipped, flags keeps last frame's value, so grounded below
					// stays as it was.
					flags = controller.Move(movement);
				}

				// *** ground check
				grounded = (flags & CollisionFlags.CollidedBelow) != 0;
				// Must run after grounded is refreshed so it compares the airborne time with the
				// frame that actually landed.
				FreeFall ();
				if (isLand) { 
					Instantiate(Resources.Load ("Tierra"),_transform.position,Quaternion.identity);				
					SendMessage("AudioManager","land");
					lastPoshi=Time.time;
					isLand=false;
				}
				// While an attack is under 90 percent through or the player is airborne, run and
				// idle are not started, so the attack or jump plays out.
				if ((currentAnimState!=null && currentAnimState.normalizedTime<0.9f) || !grounded) {
					inMovement=true;
				} else {
					if (moveSpeed>0.1f) {
						animation.CrossFade("run");
						inMovement=false;
						// Dust spacing shrinks with speed: at moveSpeed 5 a puff spawns at most
						// every 0.4 seconds.
						if (moveSpeed>2 && (Time.time-lastPoshi>2/moveSpeed)) {
							Instantiate(Resources.Load ("Tierra"),_transform.position,Quaternion.identity);
							lastPoshi=Time.time;
						}
					} else {
							// GetHitted sets lastHit to 2, so idle waits 0.2 seconds before
							// replacing the hitted animation.
							if (lastHit<1.8f) {
								animation.CrossFade("idle");
								inMovement=false;								
							}
					}
				}
				if (moveDirection!=Vector3.zero) {
					Quaternion lookRot = Quaternion.LookRotation(moveDirection);
					_transform.rotation = Quaternion.Slerp(_transform.rotation,lookRot,Time.deltaTime*5);
				}
				
				// Landing clears both jump flags together and turns collision between layers 9 and
				// 10 back on, undoing what Jump turned off.
				if (grounded && jumping == true) {							
					jumping=false;
					djumping=false;
					Physics.IgnoreLayerCollision(9,10,false);
					DidLand();					
				} 
				if (Input.GetKeyDown("i")) {
					Instantiate(Resources.Load("PausaBili"),new Vector3(0,-1,0),Quaternion.identity);
				}	
				if (Input.GetKeyDown("l")) { // a debug key that no movement axis uses
					GlobalVars.health=0;
				}
				if (Input.GetKeyDown("k")) {
					StartCoroutine(PowerHit());
				}
			}
		} 
	}
	/// <summary>
	/// Counts airborne time and, on the first grounded frame, flags a landing only if the fall
	/// lasted more than six of the current frame's length: at 0.02 s per frame that is over 0.12 s
	/// in the air.
	/// </summary>
	public virtual void FreeFall() {
		if (grounded) {
			if ((lastLand/Time.deltaTime)>6) {
				isLand=true;
				lastLand=0;
			} else {
				lastLand=0;
			}
		} else {
			lastLand+=Time.deltaTime;
		}
	}

	/// <summary>
	/// Plays an attack chosen by state: a jump attack, a three-step ground combo, and, when started
	/// during a double jump, a downward slam held for one second.
	/// </summary>
	public virtual IEnumerator Hit() {
		// A new hit is refused while the previous slam is still under 90 percent through.
		if (powerHit && currentAnimState!=null && currentAnimState.normalizedTime<0.9f) {
			yield break;
		}
		if (GlobalVars.helpManager) GlobalVars.helpManager.SendMessage("ShowText",new Vector2(2,Mathf.Infinity));
		if (jumping) {
			// An airborne hit plays hit3, costs 5 hammer energy, queues after the current clip,
			// and is tagged "DoubleHit" so GetHitted ignores damage and the monster check in
			// Update lets the player move.
			animName="hit3";
			RestHammerEnergy(5);
			currentAnimState=animation.CrossFadeQueued(animName,0,QueueMode.CompleteOthers);
			currentAnimState.name="DoubleHit";
			StartCoroutine(DoubleHit());
			StartCoroutine(SetTrail());
		} else {
			// Ground presses closer than 0.35 seconds apart are dropped.
			if (Time.time-lastHitAnimPlay>0.35f) {
				powerHit=false;
				SendMessage("AudioManager","hit");
				//Another animation is playing?
				if (Time.time-lastHit1<1) {
					animName="hit2";
					lastHit2=Time.time;
				} else if (Time.time-lastHit2<1) {
					animName="hit3";
				} else {
					animName="hit1";
					lastHit1=Time.time;
				}
				currentAnimState=animation.CrossFadeQueued(animName,0.3f,QueueMode.PlayNow);
				currentAnimState.speed=hitSpeed;
				lastHitAnimPlay=Time.time;
				StartCoroutine (SetTrail());
				RestHammerEnergy(1);
			}
		}
		if (djumping) {
			powerHit=true;
			// Drives the player down: with hitLandSpeed 1 and a 0.02 s frame this is -2 per
			// second, then gravity keeps adding to it.
			verticalSpeed=hitLandSpeed*Time.deltaTime*-100;
			currentAnimState.speed=5;
			float timer=1;
			int counter=0;
			while (timer>0) {
				if (currentAnimState==null) {
					break;
				}
				// Holding normalizedTime at or below 0.5 freezes the swing halfway for the whole
				// second; past 0.2 any stick input pushes moveSpeed to 10 and spawns dust every
				// second frame.
				currentAnimState.normalizedTime= Mathf.Min(currentAnimState.normalizedTime,0.5f);
				timer-=Time.deltaTime;
				if (Mathf.Abs (position.x)>0 || Mathf.Abs (position.y)>0) {

					if (currentAnimState.normalizedTime>0.2f) {
						counter++;
						if (counter%2==0) Instantiate (Resources.Load ("Tierra2"),_transform.position,Quaternion.identity);
						moveSpeed=10;
					}
				}
				yield return null;
			}
		}
		inMovement=true;
	}

	/// <summary>
	/// While airborne it forces the player downward each frame until Update clears the jump flags
	/// on landing, then plays the powerhit clip and starts SuperDoubleHit; a second call during a
	/// running power hit does nothing.
	/// </summary>
	public virtual IEnumerator PowerHit() {
		if (!superPowerHit) {
			while (jumping || djumping) {
				verticalSpeed=hitLandSpeed*Time.deltaTime*-100;
				yield return null;
			}
			currentAnimState=animation.CrossFadeQueued("powerhit",0,QueueMode.PlayNow);
			currentAnimState.name="PowerHit";
			superPowerHit=true;
			StartCoroutine (SuperDoubleHit());
		}
	}

	/// <summary>
	/// The first press jumps and stops layers 9 and 10 colliding; a press while jumping gives the
	/// double jump; a third press does nothing until landing.
	/// </summary>
	public virtual void Jump() {
		if (!jumping) {
			// Apply the jumping logic
			verticalSpeed=jumpSpeed;
			jumping=true;
			lastJump=animation.CrossFadeQueued("jump",0.3f,QueueMode.PlayNow);
			Physics.IgnoreLayerCollision(9,10,true);
			SendMessage("AudioManager","jump");
		} else if (!djumping) {
			verticalSpeed=jumpSpeed;
			djumping=true;
			animation.CrossFade("double");
			SendMessage("AudioManager","djump");
		}
		inMovement=true;
	}

	/// <summary>
	/// Keyboard keys and HUD buttons hit with the mouse share one chain, so at most one of these
	/// acts per frame; the mouse-button block below is separate and can add a second action on the
	/// same click.
	/// </summary>
	public virtual void PlayerMouseControl() {
		if (Input.GetKeyDown ("z")) {
			StartCoroutine(Hit());
		} else if (Input.GetButtonDown ("Jump") && !djumping) {
			Jump();
		} else if (Input.GetMouseButtonDown (0) && useButton.enabled && useButton.HitTest (Input.mousePosition)) {
			// actionObject is the object FindAction last found within 3 units; useButton is only
			// enabled once it is set.
			actionObject.SendMessage("Action");			
			useButton.enabled=false;
		} else if (Input.GetMouseButtonDown (0) && superButton.enabled && superButton.HitTest (Input.mousePosition)) {
			StartCoroutine(PowerHit());			
			superButton.enabled=false;
		} else if (Input.GetKeyDown ("x") && useButton.enabled) {
			actionObject.SendMessage("Action");
		} else if (Input.GetKeyDown ("h")) {
			// The h key deals 30 damage through the normal damage path.
			GetHitted(30);
		}
		if (Input.GetMouseButtonDown (0)) {			
			if (hitButton!=null && hitButton.HitTest (Input.mousePosition)) {
				StartCoroutine(Hit());
			} else if (jumpButton!=null && jumpButton.HitTest (Input.mousePosition)) {
				Jump();
			} else if (pausa!=null && pausa.HitTest (Input.mousePosition)) {
				if (GlobalVars.playerName=="Sili") {
					Instantiate(Resources.Load("PausaSili"),new Vector3(0,-1,0),Quaternion.identity);
				} else {
					Instantiate(Resources.Load("PausaBili"),new Vector3(0,-1,0),Quaternion.identity);
				}
			}				
		}	
	}

	/// <summary>
	/// Only touches that begin this frame are tested, and each touch triggers at most one button,
	/// checked in this order.
	/// </summary>
	public virtual void PlayerTouchControl() {
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch (i);
			if (touch.phase == TouchPhase.Began) {
				if (hitButton.HitTest(touch.position))	{
					StartCoroutine(Hit());
				}
				else if (jumpButton.HitTest(touch.position)) {
					Jump();
				}
				else if (useButton.enabled && useButton.HitTest(touch.position)) {
					actionObject.SendMessage("Action");
					useButton.enabled=false;
				}
				else if (superButton.enabled && superButton.HitTest(touch.position)) {
					// Clears the flag right away so FindAction's next poll turns the super button
					// off.
					superHit=false;
					StartCoroutine(PowerHit());
					superButton.enabled=false;
				}
				else if (pausa!=null && pausa.HitTest(touch.position)) {
					if (GlobalVars.playerName=="Sili") {
						Instantiate(Resources.Load("PausaSili"),new Vector3(0,-1,0),Quaternion.identity);
					} else {
						Instantiate(Resources.Load("PausaBili"),new Vector3(0,-1,0),Quaternion.identity);
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns the input into a world direction relative to the camera and eases moveDirection and
	/// moveSpeed toward it.
	/// </summary>
	public virtual void UpdateSmoothedMovementDirection() {
		Vector3 cForward=_camera.transform.TransformDirection(Vector3.forward);
		cForward.y=0;
		cForward=cForward.normalized;
		// Rotating the flattened forward vector a quarter turn about Y gives camera right: forward
		// (0,0,1) yields (1,0,0).
		Vector3 cRight=new Vector3(cForward.z,0,-cForward.x);
        Vector3 targetDirection = position.x * cRight + position.y * cForward;
        //face direction
		if (targetDirection != Vector3.zero) {
			// Facing only changes while there is input, so the player keeps its last direction
			// when the stick is released.
			moveDirection = Vector3.Lerp(moveDirection, targetDirection, smoothDirection * Time.deltaTime);
			moveDirection = moveDirection.normalized;
		}
        float curSmooth = smoothSpeed * Time.deltaTime;
		// Speed eases in half as fast in the air, so jumps hold their momentum longer.
		if (!grounded) curSmooth*=0.5f;
		if (djumping) speed=speedInDJump;
		else if (jumping) speed=speedInJump;
		else speed=speedInIdle;
		// A full input of magnitude 1 at speedInIdle 5 eases toward 5; the 0.75 touch scale caps
		// it at 3.75.
		moveSpeed=Mathf.Lerp(moveSpeed,targetDirection.magnitude*speed,curSmooth);
	}
	/// <summary>
	/// Waits until the current attack is halfway through, then fires the effects once and pushes
	/// every Monster-tagged object within 2 units with force 1.5 times the hammer energy.
	/// </summary>
	public virtual IEnumerator DoubleHit() {
		while (true) {
			if (currentAnimState!=null && currentAnimState.normalizedTime>=0.5f) {
				iTween.ShakePosition(_camera,iTween.Hash("y",0.2f,"time",0.5f));
				if (GlobalVars.playerName=="Sili") {
					Destroy (Instantiate(Resources.Load ("FlashbangSili"),_transform.position,Quaternion.identity),1);
				} else {
					Destroy (Instantiate(Resources.Load ("Flashbang"),_transform.position,Quaternion.identity),1);
				}
				_camera.SendMessage("Flash",new Color(1,1,1,0.3f));				
				SendMessage("AudioManager","power");
				GameObject[] monsters=GameObject.FindGameObjectsWithTag("Monster");
				foreach (GameObject monster in monsters) {
					if (Vector3.Distance(_transform.position,monster.transform.position)<2) {
						monster.SendMessage("AddForze",GlobalVars.hammerEnergy*1.5f);
					}
				}				
				break;
			}
			yield return null;
		}
	}
	/// <summary>
	/// The same halfway trigger with a larger shake and effect: monsters within 4 units get a fixed
	/// force of 200, and superHit is cleared so the super button goes off on the next FindAction
	/// poll.
	/// </summary>
	public virtual IEnumerator SuperDoubleHit() {
		while (true) {
			if (currentAnimState!=null && currentAnimState.normalizedTime>=0.5f) {
				iTween.ShakePosition(_camera,iTween.Hash("y",0.5f,"time",0.5f));
				Destroy (Instantiate(Resources.Load ("FlashbangBig"),_transform.position,Quaternion.identity),1);
				_camera.SendMessage("Flash",new Color(1,1,1,0.3f));				
				SendMessage("AudioManager","superpower");
				GameObject[] monsters=GameObject.FindGameObjectsWithTag("Monster");
				foreach (GameObject monster in monsters) {
					if (Vector3.Distance(_transform.position,monster.transform.position)<4) {
						monster.SendMessage("AddForze",200);
					}
				}	
				superHit=false;
				break;
			}
			yield return null;
		}
	}

	public virtual float GetSpeed() {
		return moveSpeed;
	}
	public virtual bool IsJumping() {
		return jumping;
	}
	public virtual Vector3 GetDirection() {
		return moveDirection;
	}
	/// <summary>
	/// Resets the first jump animation's speed to normal.
	/// </summary>
	public virtual void DidLand() {
		if (lastJump != null) {
			lastJump.speed = 1;
		}
	}
	public virtual void SetCollider() {
		hammer.collider.isTrigger=false;		
	}
	/// <summary>
	/// Turns the hammer trail on once the attack is 30 percent through and off again when the clip
	/// ends or after 0.8 seconds, whichever comes first.
	/// </summary>
	public virtual IEnumerator SetTrail() {
		if (currentAnimState==null) {
			yield break;
		}
		// Keeps its own reference, so a later hit replacing currentAnimState does not change this
		// trail.
		AnimationState animState=currentAnimState;
		float animLength=animState.clip.length;
		float startTime=Time.time;
		hammer.SendMessage("SetEmit",false);
		while (Time.time-startTime<animLength) {
			if (animState!=null && animState.normalizedTime>0.3f) {
				hammer.SendMessage("SetEmit",true);
			}
			if (Time.time-startTime>0.8f ) {			
				break;
			}
			yield return null;
		}
		hammer.SendMessage("SetEmit",false);
	}

	public virtual void GetHitted(int hitAmount) {
		if (currentAnimState!=null) {
			// Damage taken during a power hit or jump attack is ignored completely.
			if (currentAnimState.name=="PowerHit" || currentAnimState.name=="DoubleHit") return;
		}
		if (GlobalVars.health>0) {
			animation.CrossFade("hitted",0.3f);
			SendMessage("AudioManager","hitted");
		}
		iTween.ShakePosition(Camera.main.gameObject,iTween.Hash("x",0.025f,"time",0.25f));		
		// Starts the two-second cooldown used by Push triggers, the idle delay in Update and the
		// blinking in SetColor.
		lastHit = 2.0f;
		// Damage goes to the shield object.
		shield.SendMessage("RestEnergy",hitAmount);
		StartCoroutine (SetColor());		
	}
	public virtual void OnTriggerEnter (Collider col) {
		if (col.tag=="Nature") {
			col.gameObject.SendMessage("Wave");
		} else if (col.tag=="Water") {
				// Touching water sets health to zero, and Update then starts the death sequence.
				GlobalVars.health=0;
		} else if (col.tag=="TriggerAction") {			
			string triggerName=col.name;
			if (triggerName=="Action1") {
				GlobalVars.action1=true;
			} else if (triggerName=="Action2") {
				if (GlobalVars.banali1) {				
					actionManager.SendMessage("ActionManager","Action2");
					GlobalVars.banali1=false;
				}
			} else if (triggerName=="TeleportBase") {				
				GlobalVars.teleport=true;
				actionManager.SendMessage("ActionManager","Teleport");
			} else if (triggerName=="TeleportBase2") {
				GlobalVars.teleport=true;
				actionManager.SendMessage("ActionManager","Teleport2");
			}		
		} else if (col.tag=="Banali") {
			col.gameObject.SendMessage("Action");
			GlobalVars.banali1=true;
		} else if (col.tag=="Qarer") {
			// Bringing the carried item to the matching receiver consumes it and activates that
			// receiver; a mismatch only shows help text.
			if (col.name==GlobalVars.pickedQar) {
				GlobalVars.pickedQar=string.Empty;
				col.transform.parent.SendMessage("Activate",col.gameObject);
			} else {
				if (GlobalVars.pickedQar!=string.Empty && GlobalVars.helpManager) {
					GlobalVars.helpManager.SendMessage("ShowText",new Vector2(18,100));
				} else if (GlobalVars.pickedQar==string.Empty && GlobalVars.helpManager) {
					GlobalVars.helpManager.SendMessage("ShowText",new Vector2(19,100));
				}
			}
		}
		else if	(col.name=="Door2Collider") {
			actionManager.SendMessage("ActionManager","Finish");
			
			// Turns the player a quarter turn from the door's yaw before walking out through it.
			float angle = Mathf.Abs(col.transform.rotation.eulerAngles.y)+90;
			Vector3 tempEuler=_transform.eulerAngles;
			tempEuler.y=angle;
			_transform.eulerAngles=tempEuler;
			StartCoroutine(WalkAway());			
		}
		else if (col.name=="FireBallsInitArea" && fireBalls!=null) {
			fireBalls.SendMessage("Setup",true);
		} 
		else if (col.name=="FireBallsInitArea2" && fireBalls2!=null) {
			fireBalls2.SendMessage("Setup",true);
		} 
		else if (col.name=="FireBallsArea" && fireBalls!=null) {
			fireBalls.SendMessage("Setup",true);
			// Shifts the side-scroll camera by -5 while inside this area; OnTriggerExit resets it
			// to 0.
			Sidescroll.extraX=-5;
		} else if (col.name=="FireBallsArea2" && fireBalls2!=null) {
			fireBalls2.SendMessage("Setup",true);
		} else if (col.tag=="Push") {
			if (lastHit<=0) {
				GetHitted(100);
			}
		}
	}
	public virtual void OnTriggerExit (Collider col) {
		if (col.name=="FireBallsArea" && fireBalls!=null) {
			Sidescroll.extraX=0;
			fireBalls.SendMessage("Setup",false);
		} else if (col.name=="FireBallsArea2" && fireBalls2!=null) {
			fireBalls2.SendMessage("Setup",false);
		}
	}
	public virtual void OnControllerColliderHit(ControllerColliderHit hit) {
		if (hit.collider.name=="knopka") {
			hit.gameObject.SendMessage("Action");
		}
	}

	/// <summary>
	/// Flashes the screen red, then blinks the rim colour every half second while the hit cooldown
	/// lasts, and finally restores the player's own rim colour.
	/// </summary>
	public virtual IEnumerator SetColor() {
		_camera.SendMessage("Flash",new Color(1,0,0,0.4f));
		while (lastHit>0) {
			playerMaterial.SetColor ("_RimColor",Color.red);
			yield return new WaitForSeconds(0.5f);
			playerMaterial.SetColor ("_RimColor",Color.blue);
			yield return new WaitForSeconds(0.5f);
		}
		if (GlobalVars.playerName=="Sili") {
			playerMaterial.SetColor ("_RimColor", Color.red);
		} else {
			playerMaterial.SetColor ("_RimColor", Color.blue);
		}
	}
	/// <summary>
	/// Called from outside to pause input reading for half a second.
	/// </summary>
	public virtual void SetMoveSpeed() {
		lastTriggerTime=Time.time;
	}
	
	
	/// <summary>
	/// Plays the die clip to 90 percent, drops coins outside game mode, waits a second, then either
	/// deactivates the player or reloads the scene in game mode.
	/// </summary>
	public virtual IEnumerator Died() {
		if (!isDied) {
			AnimationState animState=animation.CrossFadeQueued("die",0.3f,QueueMode.PlayNow);
			SendMessage("AudioManager","die");
			while (animState!=null && animState.normalizedTime<0.9f) {
				yield return null;
			}
			if (GlobalVars.coins>0 && !GlobalVars.gameMode) RestCoins();
			yield return new WaitForSeconds(1);
			if (!GlobalVars.gameMode) gameObject.SetActiveRecursively(false);
			else Application.LoadLevel(Application.loadedLevel);
		}
	}
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so at most 11, 7, 5, 3 and 1 coins of each
	/// kind drop, a worst case of 285 coins lost; the total is clamped at zero.
	/// </summary>
	public virtual void RestCoins() {
		int count=Random.Range(0,12);
		int coinsLost=0;
		for(; count > 0; count--,coinsLost+=5) 
			Instantiate (Resources.Load ("Kopek1"), _transform.position+new Vector3(0,1,0),Quaternion.identity);
		count=Random.Range(0,8);
		for(; count > 0; count--,coinsLost+=10) 
			Instantiate (Resources.Load ("Kopek2"), _transform.position+new Vector3(0,1,0),Quaternion.identity);
		count=Random.Range(0,6);
		for(; count > 0; count--,coinsLost+=15) 
			Instantiate (Resources.Load ("Kopek3"), _transform.position+new Vector3(0,1,0),Quaternion.identity);
		count=Random.Range(0,4);
		for(; count > 0; count--,coinsLost+=20) 
			Instantiate (Resources.Load ("Kopek4"), _transform.position+new Vector3(0,1,0),Quaternion.identity);
		count=Random.Range(0,2);
		for(; count > 0; count--,coinsLost+=25) 
			Instantiate (Resources.Load ("Kopek5"), _transform.position+new Vector3(0,1,0),Quaternion.identity);
		GlobalVars.coins-=coinsLost;
		GlobalVars.coins=Mathf.Max(0,GlobalVars.coins);
	}
	/// <summary>
	/// Puts the player back to a standing state with no speed, no facing and default rotation, and
	/// restores weapons through their Restart messages.
	/// </summary>
	public virtual void Reborn() {
		isDied=false;
		SendMessage("AudioManager","reborn");
		if (GlobalVars.playerName=="Sili") {
			playerMaterial.SetColor ("_RimColor", Color.red);
		} else {
			playerMaterial.SetColor ("_RimColor", Color.blue);
		}
		shield.SendMessage("Restart");
		hammer.SendMessage("Restart");
		moveSpeed=0;
		position=Vector2.zero;
		moveDirection=Vector3.zero;
		_transform.rotation=Quaternion.identity;
	}
	/// <summary>
	/// Saves kills and coins, then disables the controller so Translate walks the player four
	/// seconds straight ahead without collision, records level progress and loads the next scene.
	/// </summary>
	public virtual IEnumerator WalkAway() {
		int dragonsKilled=PlayerPrefs.GetInt("DragonsKilled");
		PlayerPrefs.SetInt("DragonsKilled",dragonsKilled+GlobalVars.dragonsKilled);
		PlayerPrefs.SetInt("Money",GlobalVars.coins);
		controller.enabled=false;
		float walkTime=4;
		while (walkTime>0) {		
			animation.CrossFade("run");
			_transform.Translate(Vector3.forward*Time.deltaTime*3);
			walkTime-=Time.deltaTime;
			yield return null;
		}
		string levelName=Application.loadedLevelName;	
		int lastLevelPalma=PlayerPrefs.GetInt("LastLevelPalma");
		int lastLevelLava=PlayerPrefs.GetInt("LastLevelLava");
		switch (levelName) {
			case "Level11":
				// Each case only raises the saved progress value, so replaying an earlier level
				// never lowers it.
				if (lastLevelPalma<2) PlayerPrefs.SetInt("LastLevelPalma",2);
				break;
			case "Level12":
				if (lastLevelPalma<3) PlayerPrefs.SetInt("LastLevelPalma",3);
				break;
			case "Level13":
				if (lastLevelPalma<4) PlayerPrefs.SetInt("LastLevelPalma",4);
				break;
			case "Level14":
				if (lastLevelPalma<5) PlayerPrefs.SetInt("LastLevelPalma",5);
				break;
			case "Level15":
				if (lastLevelPalma<6) PlayerPrefs.SetInt("LastLevelPalma",6);
				break;
			case "Level16":
				if (lastLevelPalma<7) PlayerPrefs.SetInt("LastLevelPalma",7);
				break;
			case "Level17":
				if (lastLevelLava==0) PlayerPrefs.SetInt("LastLevelLava",1);
				break;
			case "Level21":
				if (lastLevelLava<2) PlayerPrefs.SetInt("LastLevelLava",2);
				break;
			case "Level22":
				if (lastLevelLava<3) PlayerPrefs.SetInt("LastLevelLava",3);
				break;
			case "Level23":				
				if (lastLevelLava<4) PlayerPrefs.SetInt("LastLevelLava",4);
				break;
			case "Level24":
				if (lastLevelLava<5) PlayerPrefs.SetInt("LastLevelLava",5);
				break;
			case "Level25":
				if (lastLevelLava<6) PlayerPrefs.SetInt("LastLevelLava",6);
				break;
			case "Level26":
				if (lastLevelLava<7) PlayerPrefs.SetInt("LastLevelLava",7);
				break;		
			case "Level27":
				if (GlobalVars.playerName=="Sili") {
					PlayerPrefs.SetInt("FinishSili",1);
				} else {
					PlayerPrefs.SetInt("FinishBili",1);
				}
			break;
		}
		if (levelName=="Level17") {
			Application.LoadLevel("Planets");
		} else if (levelName=="Level27") {
			Application.LoadLevel("SiliBili");
		} else {
			Application.LoadLevel(GlobalVars.planetName);
		}
	}
	/// <summary>
	/// Spawns the effect at the target, waits half a second, then moves the transform directly,
	/// bypassing the controller.
	/// </summary>
	public virtual IEnumerator Teleport(Vector3 pos) {
		Destroy(Instantiate (Resources.Load ("HelixHealing"),pos,Quaternion.identity),1);
		yield return new WaitForSeconds(0.5f);
		movement=Vector3.zero;
		_transform.position=pos;
	}
	/// <summary>
	/// Zero-pads the coin count to six digits: 42 shows as "x 000042"; counts with six or more
	/// digits get no padding.
	/// </summary>
	public virtual void ShowGold() {
		string goldString=GlobalVars.coins+"";
		int max=6;
		goldText.text="<color='#F0A500'>";
		goldText.text+="x ";
		for (int i=0; i<(max-goldString.Length); i++) {
			goldText.text+="0";
		}
		goldText.text+=GlobalVars.coins;
		goldText.text+="</color>";
	}
	/// <summary>
	/// Compares only X and Y, so depth is ignored; when several checkpoints are within 3 units, the
	/// last one in the array wins.
	/// </summary>
	public virtual void FindCheckPoint() {
		GameObject[] checkpoints=GameObject.FindGameObjectsWithTag("CheckPoint");
		foreach (GameObject checkpoint in checkpoints) {
			if (Vector3.Distance(new Vector3(_transform.position.x,_transform.position.y,0),new Vector3(checkpoint.transform.position.x,checkpoint.transform.position.y,0))<=3) {
					GlobalVars.checkPoint=checkpoint.transform.position;
			}
		}
	}
	/// <summary>
	/// Polled every 0.2 seconds: it turns the use button off, then enables it for the first
	/// Action-tagged object within 3 units unless that object is blocked, and sets the super button
	/// from superHit.
	/// </summary>
	public virtual void FindAction() {
		actions=GameObject.FindGameObjectsWithTag("Action");
		useButton.enabled=false;
		if (superHit==true) {
			superButton.enabled=true;
			if (GlobalVars.helpManager) GlobalVars.helpManager.SendMessage("ShowText",new Vector2(23,300));
		} else superButton.enabled=false;
		foreach (GameObject action in actions) {
			if (Vector3.Distance(_transform.position,action.transform.position)<=3) {
				actionObject=action;
				useButton.enabled=true;
				// A "Qar" object can't be used while another item is carried, and "Zamok" needs
				// banali1.
				if (actionObject.name.IndexOf("Qar")!=-1 && GlobalVars.pickedQar!=string.Empty) {
					useButton.enabled=false;
				}
				if (actionObject.name=="Zamok" && !GlobalVars.banali1) {
					useButton.enabled=false;
				}
				if (GlobalVars.helpManager && actionObject.name.IndexOf("Qar")!=-1 && GlobalVars.qarCount<3) {
					if (GlobalVars.pickedQar!=string.Empty) {
						GlobalVars.helpManager.SendMessage("ShowText",new Vector2(6,100));
					} else {
						GlobalVars.helpManager.SendMessage("ShowText",new Vector2(3,100));
					}
				}
				break;
			}
		}
		// Help hints depend on enemy and item counts; several of these can be sent in the same
		// poll.
		if (useButton.enabled==false && GlobalVars.helpManager) {
			if (GlobalVars.enemiesInArea>=3 && GlobalVars.enemiesInArea<=5) {
				GlobalVars.helpManager.SendMessage("ShowText",new Vector2(10,300));
			}
			if (GlobalVars.enemiesInArea>5 && GlobalVars.enemiesInArea<=8) {
				GlobalVars.helpManager.SendMessage("ShowText",new Vector2(11,300));
			}
			if (GlobalVars.enemiesInArea>8) {
				GlobalVars.helpManager.SendMessage("ShowText",new Vector2(12,300));
			}
			if (GlobalVars.qarCount<=4) {
				GlobalVars.helpManager.SendMessage("ShowText",new Vector2(14,300));
			}
			if (GlobalVars.qarCount<=3) {
				if (GlobalVars.gameMode) {
					GlobalVars.helpManager.SendMessage("ShowText",new Vector2(15,300));
				} else {
					GlobalVars.helpManager.SendMessage("ShowText",new Vector2(22,300));
					GlobalVars.helpManager.SendMessage("ShowText",new Vector2(24,300));				
				}
			}
		}
		// In the bonus level, a help manager is created on the first poll and later polls reuse
		// it.
		if (levelName=="Level18" && bonusStatus==0) {
			if (!helpManager) {
				helpManager=Instantiate(Resources.Load ("HelpManager"),new Vector3(0.5f,0,0),Quaternion.identity) as GameObject;
				helpManager.SendMessage("ShowText",new Vector2(20,1000));	
			} else {
				helpManager.SendMessage("ShowText",new Vector2(21,1000));
			}
		}
	}
	public virtual void SetHealth(float amount) {
		shield.SendMessage("AddHealth",amount);
	}
	public virtual void SetShield(float amount) {
		shield.SendMessage("AddShield",amount);
	}
	public virtual void SetHammerEnergy(float amount) {
		hammer.SendMessage("AddEnergy",amount);
	}
	public virtual void RestHammerEnergy(int amount) {
		hammer.SendMessage("RestEnergy",amount);
	}
	public virtual void SetSuperHit() {
		superHit=true;
	}
	/// <summary>
	/// Adds one to a saved counter named after the level, saves coins, and returns to the planet
	/// scene four seconds later.
	/// </summary>
	public virtual IEnumerator FinishBonus() {
		actionManager.SendMessage("ActionManager","FinishBonus");
		int count=PlayerPrefs.GetInt(levelName);
		count++;
		PlayerPrefs.SetInt(levelName,count);
		PlayerPrefs.SetInt("Money",GlobalVars.coins);
		yield return new WaitForSeconds(4);
		Application.LoadLevel(GlobalVars.planetName);
	}
}
