/*
 * Controls a boss enemy that walks toward the player, leaps and slams down near it, shows a
 * floating health bar and drops loot when killed. Update moves the CharacterController and picks
 * idle, follow or attack from the distance to the player. Attack hands off to Jump, and Update
 * starts Land on the first grounded frame after the jump. The isAttack, isJump, isAttackTime and
 * verticalSpeed fields carry this state between Update and the coroutines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DragonBossMovementMotor : MonoBehaviour
{
	Transform player;//Player's transform
	CharacterController controller;//Dragon's controller
	Vector3 movementTarget;
	
	//Distances
	public float hitDistance = 1f;
	public float maxDistance = 5f;
	public float damageDistance = 3f;
	public float viewDistance  =15f;
	
	//Speed and Health
	public float speed;
	public float health = 100;
	
	public int damage = 30;
	public float attackTime = 10f;
	
	CollisionFlags flags;//Collision flags
	Vector3 movement;//Movement vector
	bool grounded = false;
	bool isDied;
	
	AnimationState animAttack;
	
	float isAttackTime;
	bool isAttack;//Is he attacking
	bool isJump;
	float verticalSpeed;
	
	float distance;
	
	Transform _transform;
	
	AudioClip bomb;//Sound
	
	LayerMask layerMask;
	Quaternion rot;
	
	float lookFactor;
	
	Camera _camera;
	
	//GUI variables
	Vector2 pos;
	public Vector2 size = new Vector2(60,20);
	public Texture2D progressBarEmpty;
	public Texture2D progressBarFull;
	
	float initHealth;
	Vector2 fullsize;
	float controlTime;
	int height = 160;
	
	public virtual void Awake ()
	{
		useGUILayout = false;
		_transform = transform;
		_camera = Camera.main;
		gameObject.AddComponent(typeof(AudioSource));
		
		useGUILayout = false;
	}
	
	public virtual void Start ()
	{
		player = GameObject.FindWithTag("Player").transform;
		movementTarget = player.position;
		controller = GetComponent(typeof(CharacterController)) as CharacterController;
		
		bomb = Resources.Load("Sounds/dragonbomb",typeof(AudioClip)) as AudioClip;
		
		layerMask = 37888;
		
		// Every clip goes on layer 1 and starts disabled, so CrossFade calls decide which one
		// plays.
		AnimationState idle = animation["idle"];
		idle.layer = 1;
		idle.enabled = false;
		idle.wrapMode = WrapMode.Once;
		AnimationState die = animation["die"];
		die.layer = 1;
		die.enabled = false;
		die.wrapMode = WrapMode.ClampForever;
		die.speed = 1;
		AnimationState walk = animation["walk"];
		walk.layer = 1;
		walk.enabled = false;
		walk.wrapMode = WrapMode.Loop;
		AnimationState attack = animation["attack"];
		attack.layer = 1;
		attack.enabled = false;
		attack.wrapMode = WrapMode.Once;
		attack.speed = 3;
		AnimationState jump = animation["jump"];
		jump.layer = 1;
		jump.enabled = false;
		jump.wrapMode = WrapMode.Once;
		AnimationState land = animation["land"];
		land.layer = 1;
		land.enabled = false;
		land.wrapMode = WrapMode.Once;
		land.speed = 2;
		
		// Full health is kept so OnGUI can scale the bar; on screens wider than 1500 pixels, the
		// bar and its offset double.
		initHealth = health;
		if (Screen.width > 1500)
		{
			size*=2;
			height*=2;
		}
		fullsize = size;
		controlTime = Time.time;
	}
	
	public virtual void OnGUI ()
	{
		// The bar shows only while the dragon is hurt but alive, and for 3 seconds after the last
		// hit, since AddForze resets controlTime.
		if (health < initHealth && health > 0 && Time.time - controlTime <= 3)
		{
			pos = _camera.WorldToScreenPoint(_transform.position);
            pos.x -= fullsize.x * 0.5f;
            // Screen points count y from the bottom while GUI counts from the top, so y is flipped
            // and raised by height pixels.
            pos.y = Screen.height - pos.y - height;
            // The filled width scales with remaining health: a 60-pixel bar at 50 of 100 health
            // draws 30 pixels.
            size.x = fullsize.x*health/initHealth;
            GUI.DrawTexture(new Rect(pos.x, pos.y, fullsize.x, fullsize.y), progressBarEmpty);
            GUI.DrawTexture(new Rect(pos.x, pos.y, size.x, size.y), progressBarFull);
		}
	}
	
	public virtual void Update ()
	{
		if (!player.gameObject.active)
			return;
		
		if (health <= 0)
		{
			// Die is started every frame while health is at or below zero; its isDied check makes
			// only the first start act.
			StartCoroutine ("Die");
		}
		else if (GlobalVars.inAction || GlobalVars.isPause)
		{
			Idle();
		}
		else
		{		
			// verticalSpeed is added as a per-frame offset, not scaled by deltaTime, and Update
			// lowers it by one per second to act as gravity.
			flags = controller.Move(movement * speed * Time.deltaTime + new Vector3(0,verticalSpeed,0));
			
			grounded = (flags & CollisionFlags.CollidedBelow) != 0;
			
			movementTarget = player.position;
			distance = Vector3.Distance(movementTarget, _transform.position);
			
			if (grounded)
				verticalSpeed = 0;
			if (grounded && isJump)
				StartCoroutine ("Land");
			isAttackTime -= Time.deltaTime;
			verticalSpeed-=Time.deltaTime;
	
			if (isAttackTime <= 0)
				isJump = false;
			
			// While an attack runs, no new choice is made. Between hitDistance and maxDistance it
			// walks in; closer than hitDistance, it attacks once the cooldown has run out; beyond
			// maxDistance, it stands.
			if (isAttack)
			{}
			else if (distance >= hitDistance && distance <= maxDistance)
			{
				FollowPlayer();
			}
			else if (distance < hitDistance && isAttackTime <= 0)
			{
				StartCoroutine ("Attack");
			}
			else if (distance > maxDistance)
				Idle();
			
			if (distance <= maxDistance)
			{
				rot = Quaternion.LookRotation(player.transform.position -_transform.position);
				// Zeroing x and z keeps only the turn about the vertical axis, and Slerp by
				// deltaTime eases toward it over several frames. During the cooldown, the dragon
				// keeps walking, even inside hitDistance.
				rot.x = 0;rot.z = 0;
				if (isAttackTime > 0 && !isAttack)
					FollowPlayer();
				_transform.rotation = Quaternion.Slerp ( _transform.rotation , rot , Time.deltaTime );
			}
				
			
			lookFactor -= Time.deltaTime;
			
			if (Mathf.Abs(GlobalVars.isSound-1) != 0 && audio.volume == 0)
				audio.volume = 1;
			else if (Mathf.Abs(GlobalVars.isSound-1) == 0 && audio.volume == 1)
				audio.volume = 0;
		}
	}
	
	public virtual void SetLookFactor ()
	{
		lookFactor = 1f;
	}
	
	public virtual void FollowPlayer ()
	{
		movement = _transform.TransformDirection(Vector3.forward);
		animation.CrossFade("walk");
		
	}
	
	public virtual IEnumerator Attack ()
	{
		movement = Vector3.zero;
		isAttack = true;
		isAttackTime = attackTime;
		// The land clip at 0.2 speed acts as a wind-up. Once it is past halfway, the leap starts;
		// if the state is gone, the attack is dropped.
		animAttack = animation.CrossFadeQueued("land",0.3f,QueueMode.PlayNow);
		animAttack.speed = 0.2f;
		
		while (true)
		{
			if (animAttack != null && animAttack.normalizedTime > 0.5f)
			{
				StartCoroutine(Jump());
				break;
			}
			if (animAttack == null)
			{
				isAttack = false;
				break;
			}
			yield return null;
		}
	}
	
	public virtual IEnumerator Jump ()
	{
		// Collisions between layers 9 and 10 and within layer 10 are turned off for the leap and
		// turned back on by Land or Die.
		Physics.IgnoreLayerCollision(9,10,true);
		Physics.IgnoreLayerCollision(10,10,true);
		float t = 0.25f;
		animation.CrossFade("jump");
		verticalSpeed = 0;
		// For 0.25 seconds, verticalSpeed grows by 5 per second, about 1.25 in all less Update's
		// gravity. It is then set to -2 so the dragon drops.
		while (t>0)
		{	
			verticalSpeed += Time.deltaTime*5;
			t-=Time.deltaTime;
			yield return null;
		}
		verticalSpeed = -2f;
		isJump = true;
	}
	
	public virtual IEnumerator Land ()
	{
		animation.CrossFade("land");
		isJump = false;
		isAttack = false;
		audio.PlayOneShot(bomb);
		// The flash effect removes itself after one second. HitPlayer uses the distance measured
		// in the last Update.
		Destroy(Instantiate(Resources.Load("FlashbangDragon"), _transform.position + new Vector3(0,0.2f,0), Quaternion.identity),1);
		HitPlayer();
		yield return new WaitForSeconds(0.2f);
		Physics.IgnoreLayerCollision(9,10,false);
		Physics.IgnoreLayerCollision(10,10,false);
	}
	
	public virtual void Idle ()
	{
		movement = Vector3.zero;
		animation.CrossFade("idle");
	}
	
	public virtual void AddForze (float damage)
	{
		controlTime = Time.time;
		health -= damage;
		if (health > 0)
			iTween.PunchScale(gameObject,new Vector3(1.2f,1.2f,1.2f),1);
	}
	
	public virtual void HitPlayer ()
	{
		// Within damageDistance, the player receives GetHitted with damage; farther away, only the
		// camera shakes.
		if (distance <= damageDistance)
			player.SendMessage("GetHitted",damage);
		else
			iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y",0.2f, "time",0.5f));
	}

	public virtual IEnumerator Die ()
	{
		if (!isDied)
		{
			isDied = true;
			Physics.IgnoreLayerCollision(9,10,false);
			Physics.IgnoreLayerCollision(10,10,false);
			animation.CrossFade("die");
			verticalSpeed = -3;
			audio.clip = Resources.Load("Sounds/bossdie") as AudioClip;
			audio.Play();
			yield return new WaitForSeconds(0.5f);
			Destroy(Instantiate(Resources.Load("Bomb"),_transform.position,Quaternion.identity),1.5f);
			
			// Destruction is delayed, so the loot below still spawns from this coroutine in the
			// same frame.
			Destroy(gameObject, 0.5f);
			
			// Integer Random.Range excludes its upper bound, so Kopek1 drops 0 to 5 times, Kopek2
			// 0 to 3, Kopek3 0 to 2 and Kopek4 0 or 1.
			int rand = Random.Range(0,6);
			while (rand>0)
			{
				Instantiate(Resources.Load("Kopek1"),_transform.position + new Vector3(0,1,0),Quaternion.identity);
				rand --;
			}
			
			rand = Random.Range(0,4);
			while (rand>0)
			{
				Instantiate(Resources.Load("Kopek2"),_transform.position + new Vector3(0,1,0),Quaternion.identity);
				rand --;
			}
			
			rand = Random.Range(0,3);
			while (rand>0)
			{
				Instantiate(Resources.Load("Kopek3"),_transform.position + new Vector3(0,1,0),Quaternion.identity);
				rand --;
			}
			
			rand = Random.Range(0,2);
			while (rand>0)
			{
				Instantiate(Resources.Load("Kopek4"),_transform.position + new Vector3(0,1,0),Quaternion.identity);
				rand --;
			}
			
			rand = Random.Range(0,1);
			while (rand>0)
			{
				Instantiate(Resources.Load("Kopek5"),_transform.position + new Vector3(0,1,0),Quaternion.identity);
				rand --;
			}
			
			GameObject kopek = null;
			// Each of the four pickups has about an even chance to appear 3 units up. Ignoring the
			// dragon's collider lets it be thrown clear with a force of 200 upward, 50 to 100
			// along z and up to 30 sideways.
			if (Random.value>=0.5f)
			{
				kopek = Instantiate(Resources.Load("Vida"),_transform.position + new Vector3(0,3,0),Quaternion.identity) as GameObject;
				Physics.IgnoreCollision(collider,kopek.collider);
				kopek.rigidbody.AddForce(new Vector3(Random.Range(-0.3f,0.3f),2,Random.Range(0.5f,1f))*100);
			}
			
			if (Random.value>=0.5f)
			{
				kopek = Instantiate(Resources.Load("Shield"),_transform.position + new Vector3(0,3,0),Quaternion.identity) as GameObject;
				Physics.IgnoreCollision(collider,kopek.collider);
				kopek.rigidbody.AddForce(new Vector3(Random.Range(-0.3f,0.3f),2,Random.Range(0.5f,1f))*100);
			}
			
			if (Random.value>=0.5f)
			{
				kopek = Instantiate(Resources.Load("Hammer"),_transform.position + new Vector3(0,3,0),Quaternion.identity) as GameObject;
				Physics.IgnoreCollision(collider,kopek.collider);
				kopek.rigidbody.AddForce(new Vector3(Random.Range(-0.3f,0.3f),2,Random.Range(0.5f,1f))*100);
			}
			
			
			if (Random.value>=0.5f)
			{
				kopek = Instantiate(Resources.Load("SuperHit"),transform.position + new Vector3(0,3,0),Quaternion.identity) as GameObject;
				Physics.IgnoreCollision(collider,kopek.collider);
				kopek.rigidbody.AddForce(new Vector3(Random.Range(-0.3f,0.3f),2,Random.Range(0.5f,1f))*100);
			}
		}
	}
	
	public virtual void OnDestroy()
	{	
		// Runs when the object is destroyed, which Die schedules, and updates the shared enemy and
		// kill counters.
		GlobalVars.enemies--;
		GlobalVars.enemiesInArea--;
		GlobalVars.dragonsKilled ++;
	}
}
