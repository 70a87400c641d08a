/*
 * Drives a side-scrolling camera that follows the spawned player and, when a named action is set,
 * swings to scene points for a set time before returning. Awake tunes quality to device memory,
 * spawns the player at PlayerBornPos and resets shared GlobalVars state. Start hides the control
 * pad and runs WideScreen, which slides the up and down bars inward and stores the action only
 * after the slide ends. LateUpdate either runs the current action's scripted path or does a plain
 * follow clamped by checkPoints. UnWideScreen slides the bars back, clears the action and brings
 * the pad back, while bonus scenes add a countdown that LastSeconds draws and blinks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sidescroll : MonoBehaviour
{
	
	
	/// <summary>
	/// The camera sits this far behind its target on z (target z minus cameraDistance).
	/// </summary>
	public float cameraDistance;
	/// <summary>
	/// Smooth time for x and y; z uses twice this value, so depth lags behind sideways motion.
	/// </summary>
	public float damping;
	public float maxCameraSpeed;
	/// <summary>
	/// When false, Start sets maxSpeed to infinity and maxCameraSpeed is ignored.
	/// </summary>
	public bool limitCameraSpeed;
	/// <summary>
	/// Per-axis SmoothDamp velocity kept across frames and shared by every action branch and the
	/// plain follow, so a change of target continues from the current motion.
	/// </summary>
	Vector3 velocity;
	
	Transform t;
	/// <summary>
	/// The player in plain follow; action branches swap in scene points and later restore the
	/// player.
	/// </summary>
	Transform target;
	GameObject player;
	public Material flash;
	Transform[] waypoints;
	
	/// <summary>
	/// Set while RestartPlayer runs, so the call LateUpdate makes on every frame the player is
	/// inactive returns at once instead of restarting again.
	/// </summary>
	bool isRestart;
	
	public Transform up, down;
	/// <summary>
	/// Index 0 is the largest x, 1 the smallest x, 2 the largest z and 3 the smallest y; the plain
	/// follow needs at least four entries.
	/// </summary>
	public float[] checkPoints;
	public bool yMotion;
	public float yHeight;
	/// <summary>
	/// Starting height; when yMotion is off the camera eases back to it.
	/// </summary>
	float orgYpos;
	
	/// <summary>
	/// Name of the scripted camera move; null or empty means plain follow.
	/// </summary>
	string action;
	
	float plecaYPos;
	
	GameObject controlPad;
	
	[System.NonSerialized]
	public static float extraX;
	
	//Bonus first scene
	public bool isBonus;
	/// <summary>
	/// Seconds on the bonus clock before BonusTimer applies its per-level reduction.
	/// </summary>
	public float bonusTime=120;
	GameObject timer;
	/// <summary>
	/// Written by BonusTimer and shown by LastSeconds.
	/// </summary>
	string timerText;
	
	/// <summary>
	/// GetComponentsInChildren puts the Qarer root itself at index 0, so ShowObjective uses indices
	/// 1 to 5 and needs at least five children.
	/// </summary>
	Transform[] qarer;
	GameObject flecha;
	GameObject help;
	Material[] mats;
	float distance;
	Transform flag;
	/// <summary>
	/// Countdown in seconds for the current action; branches switch target when it crosses set
	/// thresholds.
	/// </summary>
	float lastTime=4;
	float maxSpeed;
	/// <summary>
	/// Cleared by WideScreen, so the first frame of the next action finds its point and resets
	/// lastTime.
	/// </summary>
	Transform camPoint;
	
	void Awake()
	{
		float width=Screen.width;
		float height=Screen.height;
	    int ratio=(int)(width/height * 10);
		
		// Combined graphics and system memory above 1000 gets 2x antialiasing; otherwise, at 250
		// or less graphics memory, "Getin" objects get optimized meshes and reloaded materials.
		if(SystemInfo.graphicsMemorySize+SystemInfo.systemMemorySize > 1000) 
			QualitySettings.antiAliasing=2;
		
		else if(SystemInfo.graphicsMemorySize<=250)
		{
			GameObject[] go=GameObject.FindGameObjectsWithTag("Getin");
			foreach(GameObject gg in go)(gg.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh.Optimize();
			for(int i=0;i<go.Length;i++)
			{
				mats=new Material[go[i].renderer.sharedMaterials.Length];
				for(int j=0;j<mats.Length;j++)
				{
					// The resource name is the current material name with its last character
					// dropped, loaded from Resources/Materials.
					string name=go[i].renderer.sharedMaterials[j].name.Substring(0,go[i].renderer.sharedMaterials[j].name.Length-1);
					mats[j]=Resources.Load("Materials/"+name, typeof(Material)) as Material;
				}
				go[i].renderer.materials=mats;
			}
		}
		
		// Run after the swap so materials no longer referenced can be freed.
		Resources.UnloadUnusedAssets();
		t = transform;
		//Player stuff initialization
		orgYpos=t.position.y;
		plecaYPos=up.transform.position.y;
		// Alpha 0 keeps the flash overlay invisible until Flash runs.
		flash.SetColor("_TintColor",new Color(1,1,1,0));
		Transform playerPos=GameObject.Find("PlayerBornPos").transform;
		// The player prefab is chosen by GlobalVars.playerName; the marker object is destroyed
		// once its pose is used.
		player = Instantiate(Resources.Load("Player/"+GlobalVars.playerName),playerPos.position,playerPos.rotation) as GameObject;
		Destroy(playerPos.gameObject);
		// An isMusic of 0 gives volume 1 and 1 gives volume 0.
		audio.volume=Mathf.Abs(GlobalVars.isMusic-1);
		// Shared level state is reset here so nothing from a previous play carries into this
		// scene.
		GlobalVars.pickedQar=string.Empty;
		GlobalVars.qarCount=0;
		GlobalVars.banali1=false;
		GlobalVars.finish=false;
		GlobalVars.isDoorOpen=false;
		GlobalVars.dragonsKilled=0;
		GlobalVars.action1=false;
		
		if(GlobalVars.fondMusic)Destroy(GlobalVars.fondMusic);
	}
	
	// Use this for initialization
	void Start ()
	{
		// The RateIt counter grows by one per scene start unless LevelLoad.first2 is set; a
		// negative stored value stops counting.
		int rateIt=PlayerPrefs.GetInt("RateIt");
		if (rateIt>=0)
		{
			if(LevelLoad.first2==false)
			{
			rateIt=rateIt+1;
			PlayerPrefs.SetInt("RateIt", rateIt);
			}
		}
		
		//Pad
		controlPad=GameObject.FindWithTag("ControlPad");
		// The pad stays hidden until UnWideScreen turns it back on.
		controlPad.SetActiveRecursively(false);
		//Bonus timer
		if(isBonus){
		// Placed in viewport units near the top centre; it stays inactive until UnWideScreen
		// activates it, and BonusTimer counts only while it is active.
		timer=Instantiate(Resources.Load("Timer"),new Vector3(0.44f,0.97f,0),Quaternion.identity) as GameObject;
		timer.active=false;
		if(Screen.width>1500)timer.guiText.font=Resources.Load("Fonts/BRLNSDB",typeof(Font)) as Font;
		}
		target=player.transform;
		maxSpeed = limitCameraSpeed ? maxCameraSpeed : Mathf.Infinity;
		// With an empty action the bars close in and plain follow continues; GlobalVars.inAction
		// stays true until UnWideScreen runs.
		StartCoroutine(WideScreen(string.Empty));
		if(isBonus){StartCoroutine("BonusTimer");StartCoroutine("LastSeconds");}
	}
	
	void  LateUpdate (){
	// Nothing moves while the player is being set up or is missing.
	if(PlayerMovementMotor.setupPlayer || player==null)return;
	if(Time.frameCount%30==0)System.GC.Collect();//очистка памяти
	//restart
	if(!player.active)StartCoroutine(RestartPlayer());
	float newX, newY, newZ;
	//do what action is required
	switch(action)
	{
		case "Action1":
			
			// Action1 frames CamPoint1 for 3 of its 4 seconds, then follows the player; the branch
			// never clears action, so it keeps running without the checkPoints clamps until action
			// changes.
			if(camPoint==null){camPoint=GameObject.Find("CamPoint1").transform;target=camPoint;lastTime=4;}
			
			if(lastTime<1)target=player.transform;
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			if(yMotion)
			{
				newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}else{
				newY = Mathf.Lerp (t.position.y, orgYpos, Time.deltaTime*5);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}
			newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
			
		break;
		
		// Same timing as Action1 with CamPoint2, but y always eases back to orgYpos.
		case "ExtraQar":
			
			if(camPoint==null){camPoint=GameObject.Find("CamPoint2").transform;target=camPoint;lastTime=4;}
			
			if(lastTime<1)target=player.transform;
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			newY = Mathf.Lerp (t.position.y, orgYpos, Time.deltaTime*5);
			t.position=new Vector3(t.position.x, newY, t.position.z);
			newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
			
		break;
		
		case "Action2":
			
			// Keeps the current target on x, rises toward height 8 and pulls 5 units further back;
			// lastTime is decremented but not read here.
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);

			newY = Mathf.Lerp (t.position.y, 8, Time.deltaTime*5);
			t.position=new Vector3(t.position.x, newY, t.position.z);
			newZ = Mathf.Lerp (t.position.z, target.position.z-cameraDistance-5, Time.deltaTime*5);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
		break;
		
		case "Action3":
			// Only z moves, to 5 units nearer than cameraDistance.
			newZ = Mathf.Lerp (t.position.z, target.position.z-cameraDistance+5, Time.deltaTime*5);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
		break;
		
		case "Action4":
			
			// lastTime starts at 9 without a new target, so the previous target is kept until 6,
			// CamPoint3 is framed from 6 to 2, and the player after that.
			if(camPoint==null){camPoint=GameObject.Find("CamPoint3").transform;lastTime=9;}
			
			if(lastTime<6 && lastTime >= 2)target=camPoint;
			if(lastTime<2)target=player.transform;
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			if(yMotion)
			{
				newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}else{
				newY = Mathf.Lerp (t.position.y, orgYpos, Time.deltaTime*5);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}
			newZ = Mathf.Lerp (t.position.z, target.position.z-cameraDistance, Time.deltaTime*5);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
		break;
		
		case "Teleport":
			// The camera glides toward the Teleport point for 1 second, then moves the player
			// there, spawns a 1-second HelixHealing effect and clears action so plain follow
			// resumes next frame.
			if(camPoint==null){camPoint=GameObject.Find("Teleport").transform;lastTime=1;target=camPoint;}
			if(lastTime<=0)
			{
				player.transform.position=target.position;
				Destroy(Instantiate(Resources.Load("HelixHealing"),target.position,Quaternion.identity),1);
				target=player.transform;
				action=string.Empty;
				
			}else{
				newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
				t.position=new Vector3(newX, t.position.y, t.position.z);
				newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
				t.position=new Vector3(t.position.x, newY, t.position.z);
				newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
				t.position=new Vector3(t.position.x, t.position.y, newZ);
				lastTime-=Time.deltaTime;
			}
		break;
		
		case "Teleport2":
			// Same as Teleport, using the Teleport2 point.
			if(camPoint==null){camPoint=GameObject.Find("Teleport2").transform;lastTime=1;target=camPoint;}
			if(lastTime<=0)
			{
				player.transform.position=target.position;
				Destroy(Instantiate(Resources.Load("HelixHealing"),target.position,Quaternion.identity),1);
				target=player.transform;
				action=string.Empty;
				
			}else{
				newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
				t.position=new Vector3(newX, t.position.y, t.position.z);
				newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
				t.position=new Vector3(t.position.x, newY, t.position.z);
				newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
				t.position=new Vector3(t.position.x, t.position.y, newZ);
				lastTime-=Time.deltaTime;
			}
		break;
		
		case "Action5":
			
			// 6 seconds in all: 4 on CamPoint1, then 2 on the player, with y always following.
			if(camPoint==null){camPoint=GameObject.Find("CamPoint1").transform;target=camPoint;lastTime=6;}
			
			if(lastTime<2)target=player.transform;
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
			t.position=new Vector3(t.position.x, newY, t.position.z);
			newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
			
		break;
		
		case "Action5a":
			
			// Same as Action5 but framing CamPoint1a.
			if(camPoint==null){camPoint=GameObject.Find("CamPoint1a").transform;target=camPoint;lastTime=6;}
			
			if(lastTime<2)target=player.transform;
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
			t.position=new Vector3(t.position.x, newY, t.position.z);
			newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
			
		break;
		
		case "Zamok":
			
			// ZamokPoint is framed for 2 of 4 seconds, then the player.
			if(camPoint==null){camPoint=GameObject.Find("ZamokPoint").transform;target=camPoint;lastTime=4;}
			
			if(lastTime<2)target=player.transform;
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			if(yMotion)
			{
				newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}else{
				newY = Mathf.Lerp (t.position.y, orgYpos, Time.deltaTime*5);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}
			newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
			
		break;
		
		
		case "PalmaMost":
			
			// Same timing as Zamok, framing ComodinPoint.
			if(camPoint==null){
				camPoint=GameObject.Find("ComodinPoint").transform;
				target=camPoint;
				lastTime=4;
			}
			
			if(lastTime<2) 
				target=player.transform;
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			if(yMotion)
			{
				newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}else{
				newY = Mathf.Lerp (t.position.y, orgYpos, Time.deltaTime*5);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}
			newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
			
		break;
		
		case "PalmaMost2":
			if(camPoint==null){
				// Same as PalmaMost, framing ComodinPoint2.
				camPoint=GameObject.Find("ComodinPoint2").transform;
				target=camPoint;
				lastTime=4;
			}
			
			if(lastTime<2) 
				target=player.transform;
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			if(yMotion)
			{
				newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}else{
				newY = Mathf.Lerp (t.position.y, orgYpos, Time.deltaTime*5);
				t.position=new Vector3(t.position.x, newY, t.position.z);
			}
			newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
			
		break;
		//ProposeObjective
		case "ShowObjective":
			
			// A 16-second tour: qarer[1] until 14, then [5], [2], [3] and [4] for 2 seconds each,
			// HolyFireCenter from 6 to 2 with help text 1, then the player. The inequalities are
			// strict, so the old target holds for the frame where lastTime equals a bound.
			if(qarer==null)
			{
				qarer=GameObject.Find("Qarer").GetComponentsInChildren<Transform>();
				help=Instantiate(Resources.Load("HelpText"),new Vector3(0.5f,0.15f,0),Quaternion.identity) as GameObject;
				help.SendMessage("ShowText",0);
				target=qarer[1];
				lastTime=16;
			}
			if(lastTime<14 && lastTime >12) target=qarer[5];
			if(lastTime<12 && lastTime >10) target=qarer[2];
			if(lastTime<10 && lastTime >8 ) target=qarer[3];
			if(lastTime<8 && lastTime >6 ) target=qarer[4];
			// The name check keeps the Find and the ShowText message to the first frame of that
			// phase.
			if(lastTime<6 && lastTime >2 && target.name!="HolyFireCenter"){
				target=GameObject.Find("HolyFireCenter").transform;help.SendMessage("ShowText",1);}
			if(lastTime<2)
				{
					target=player.transform;
					Destroy(help);
				}
			newX = Mathf.SmoothDamp (t.position.x, target.position.x, ref velocity.x, damping, maxSpeed);
			t.position=new Vector3(newX, t.position.y, t.position.z);
			newY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
			t.position=new Vector3(t.position.x, newY, t.position.z);
			newZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
			t.position=new Vector3(t.position.x, t.position.y, newZ);
			lastTime-=Time.deltaTime;
			
		break;
	}
	
	//Motion
	if(action!=null && action!=string.Empty) return;
	
	float newXX = Mathf.SmoothDamp (t.position.x, target.position.x+extraX, ref velocity.x, damping, maxSpeed);
	t.position=new Vector3(newXX, t.position.y, t.position.z);
	// Clamps x between checkPoints[1] and checkPoints[0]: with 40 and -5, x of 45 becomes 40 and x
	// of -10 becomes -5.
	newX = Mathf.Min (t.position.x, checkPoints[0]);
	t.position=new Vector3(newX, t.position.y, t.position.z);
	newX = Mathf.Max (t.position.x, checkPoints[1]);
	t.position=new Vector3(newX, t.position.y, t.position.z);
	
	if(yMotion)
	{
		// Height is held, not tracked, while the player is jumping.
		if(!PlayerMovementMotor.jumping)
		{
		float newYY = Mathf.SmoothDamp (t.position.y, target.position.y+yHeight, ref velocity.y, damping, maxSpeed);
		t.position=new Vector3(t.position.x, newYY, t.position.z);
		}
	}
	else
	{
		float newYY = Mathf.Lerp (t.position.y, orgYpos, Time.deltaTime*5);
		t.position=new Vector3(t.position.x, newYY, t.position.z);
	}
	// Height never drops below checkPoints[3], whichever y branch ran.
	newY = Mathf.Max (t.position.y, checkPoints[3]);
	t.position=new Vector3(t.position.x, newY, t.position.z);
	
	float newZZ = Mathf.SmoothDamp (t.position.z, target.position.z-cameraDistance, ref velocity.z, damping*2, maxSpeed);
	t.position=new Vector3(t.position.x, t.position.y, newZZ);
	
	// Depth never passes checkPoints[2].
	newZ = Mathf.Min (t.position.z, checkPoints[2]);
	t.position=new Vector3(t.position.x, t.position.y, newZ);
	
	}
	
	/// <summary>
	/// Moves the inactive player to GlobalVars.checkPoint and clears the flash at once, then after
	/// 1 second reactivates the player, refocuses the camera and sends Reborn.
	/// </summary>
	public IEnumerator RestartPlayer()
	{
		if(isRestart)yield break;
		GlobalVars.enemiesInArea=0;
		flash.SetColor("_TintColor",new Color(1,1,1,0));
		isRestart=true;
		Destroy(Instantiate(Resources.Load("HelixHealing"),GlobalVars.checkPoint,Quaternion.identity),2);
		player.transform.position=GlobalVars.checkPoint;
		
		yield return new WaitForSeconds(1);


		player.SetActiveRecursively(true);
		target=player.transform;
		player.SendMessage("Reborn");
		
		isRestart=false;
	}
	
	/// <summary>
	/// Sets the action at once with no bar slide; camPoint is not cleared, so a branch that looks
	/// up its point only when camPoint is null keeps the point already stored.
	/// </summary>
	public void SetAction(string newAction){action=newAction;}
	
	/// <summary>
	/// The local t shadows the Transform field. For 0.6 seconds the up bar drops 0.4 units per
	/// second and the down bar rises 0.5, about 0.24 and 0.3 in all; the action starts only after
	/// that.
	/// </summary>
	public IEnumerator WideScreen(string newAction)
	{
		controlPad.SetActiveRecursively(false);
		camPoint=null;
		GlobalVars.inAction=true;
		float t=0.6f;
		while(t>0)
		{
			up.transform.position = new Vector3
				(
					up.transform.position.x,
					up.transform.position.y-Time.deltaTime*0.4f,
					up.transform.position.z
				);

			down.transform.position = new Vector3
				(
					down.transform.position.x,
					down.transform.position.y+Time.deltaTime*0.5f,
					down.transform.position.z
				);

			t-=Time.deltaTime;
			yield return null;
		}
		
		action=newAction;
	}
	
	/// <summary>
	/// Reverses WideScreen over the same 0.6 seconds, then clears action, turns the pad back on and
	/// shows the bonus timer if there is one.
	/// </summary>
	public IEnumerator UnWideScreen()
	{
		float t=0.6f;
		while(t>0)
		{
			up.transform.position = new Vector3
				(
					up.transform.position.x,
					up.transform.position.y+Time.deltaTime*0.4f,
					up.transform.position.z
				);

			down.transform.position = new Vector3
				(
					down.transform.position.x,
					down.transform.position.y-Time.deltaTime*0.5f,
					down.transform.position.z
				);
			
			t-=Time.deltaTime;
			yield return null;
		}
		
		GlobalVars.inAction=false;
		action=string.Empty;
		controlPad.SetActiveRecursively(true);
		if(timer)timer.active=true;
	}
	
	/// <summary>
	/// Alpha falls by 1 per second, so an alpha of 0.8 fades in about 0.8 seconds, after which the
	/// tint is reset to transparent white.
	/// </summary>
	public IEnumerator Flash(Color c)
	{
		flash.SetColor("_TintColor",c);
		while(c.a>=0)
		{
			flash.SetColor("_TintColor",new Color(c.r,c.g,c.b,c.a));
			c.a-=Time.deltaTime;
			yield return null;
		}
		flash.SetColor("_TintColor",new Color(1,1,1,0));
	}
	
	//BonusTimer
	public IEnumerator BonusTimer()
	{
		int minutes;
		int seconds;
		int fraction;
		// A per-level count stored under the level name takes 30 seconds each off bonusTime, with
		// a floor of 60: 120 with a count of 2 gives 60, and a count of 3 also gives 60.
		int count=PlayerPrefs.GetInt(Application.loadedLevelName);
		bonusTime-=count *30;
		bonusTime=Mathf.Max(60,bonusTime);
		while(bonusTime>0)
			{
			if(timer.active)
			{
			// The clock freezes while a camera action is running.
			if(!GlobalVars.inAction)bonusTime -= Time.deltaTime;
			bonusTime=Mathf.Max(bonusTime,0);
            // The cast binds before the division, so 75.25 seconds formats as 01:15:250.
            minutes = (int) bonusTime / 60;
            seconds = (int) bonusTime % 60;
            fraction = (int) (bonusTime * 1000) % 1000;
            timerText = string.Format ("{0:00}:{1:00}:{2:000}", minutes, seconds, fraction);
			}
        	yield return null;
			}
		// At zero the timer is hidden and the player gets FinishBonus.
		timer.active=false;
		player.SendMessage("FinishBonus");
	}
	
	/// <summary>
	/// Above 10 seconds the text updates every frame; at 10 or less it alternates between the time
	/// and blank each half second, so it blinks. The loop never ends.
	/// </summary>
	public IEnumerator LastSeconds()
	{
	while(true)
	{
		if(bonusTime>10)
		{
		timer.guiText.text=timerText;
		yield return null;}
		else
		{
		if(timer.guiText.text==string.Empty)timer.guiText.text=timerText;
		else timer.guiText.text=string.Empty;
		yield return new WaitForSeconds(.5f);
		}
	}
	}
	
}
