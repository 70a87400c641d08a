/*
 * Drives an enemy through a CharacterController. Update applies gravity and picks walk or idle;
 * AIManager then sets speedFactor from recent hits and distance, attacks when close, and moves the
 * enemy. Attacks send GetHitted to the player. AddForze takes damage and, on death, spawns Bomb
 * and Kopek drops; once health is zero the enemy freezes until it is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class MonsterScript : MonoBehaviour {
	private float lastTime;
	public float hitDistance = 1;
	public float maxDistance = 5;
	public float minDistance = 1.5f;
	public float upDistance = 5;
	private float distance;
	public float speedFactor;
	private float initSpeedFactor;
	private GameObject player;
	private float isAttacked;
	private float isHitted;
	private CollisionFlags flags;
	private bool grounded;
	private bool sides;
	public int health = 100;
	public GameObject shadow;
	private CharacterController controller;
	private float speed;
	private float lastAddForze;
	private float verticalSpeed;
	private Vector3 movement;
	private int angel;
	private bool isLanding = true;
	private float isFlying;
	private bool isEscape;
	private bool isAttack;
	private bool isHunt;
	private bool moveAfterHit;
	private float lastAttack;
	private AnimationState walk;
	private Quaternion lookRot;
	private AnimationState animAttack;
	private float lastDetectTime;
	
	void  Start (){
		player = GameObject.FindWithTag("Player");
		controller = (CharacterController)GetComponent (typeof(CharacterController));
		
		AnimationState die = animation["die"];

		die.layer = 1;
		die.enabled = false;
		die.wrapMode = WrapMode.Once;
		die.speed = 1.5f;
		
		walk = animation["walk"];
		
		walk.layer = 1;
		walk.enabled = false;
		walk.wrapMode = WrapMode.Loop;
		
		AnimationState attack = animation["attack"];
		
		attack.layer = 1;
		attack.enabled = false;
		attack.wrapMode = WrapMode.Once;
		
		lastAddForze = Time.time;
		
		// Set per enemy, from 1 to 2, so enemies move at different speeds.
		initSpeedFactor = Random.Range(1f, 2f);
	}
	
	void  Update (){
		if (player == null)
	    	player = GameObject.FindWithTag("Player");
	    else {
		    if (health <= 0)
		    	return;
		    
		    if (grounded && speed > 0) {
		    	animation.CrossFade("walk");
		    } else {
		   		animation.CrossFade("idle");
		   	}
	    
	    	// grounded comes from the previous Move; while airborne, vertical speed falls by 3 per
	    	// second.
	    	if (!grounded) 
				verticalSpeed -= (Time.deltaTime * 3);
			else 
				verticalSpeed = 0;
				
		    AIManager();
	    }
	}
	
	void  AIManager (){
		distance = Vector3.Distance(transform.position, player.transform.position);
		
		lookRot = Quaternion.LookRotation(player.transform.position - transform.position);
	
		lookRot.x = 0;
		lookRot.z = 0;
		
		// For two seconds after the player or this enemy was hit, the coin toss in moveAfterHit decides
		// whether it moves at all. When it moves, it keeps facing the player if an obstacle on
		// layer 12 is within 3 units ahead, or was within the last second; otherwise it turns
		// around.
		if (Time.time - PlayerMovementMotor.lastHit <= 2|| Time.time - isHitted <= 2) {
			if (moveAfterHit) {
				if (DetectObstacles()) {
				} else if (Time.time - lastDetectTime <= 1) {
				} else {
					if (Random.value < 0.5f)
						lookRot *= Quaternion.Euler(0, 180, 0);
					else 
						lookRot *= Quaternion.Euler(0, -180, 0);
				}
				
				speedFactor = 0.25f;
			} else {
				speedFactor = 0;
			}
		} else if (PlayerMovementMotor.inMovement || distance > hitDistance) {
			speedFactor = 0.25f;
			
			lastTime = Time.time;
		} else if (distance <= hitDistance && distance > minDistance) {
			// This branch is reached only when hitDistance exceeds minDistance. Speed grows with
			// time since the player stopped: after 1.5 s, speedFactor is 1.5 and walk speed is
			// 2.5. Values under 1 become 0.
			walk.speed = 1 + Time.time - lastTime;
			
			speedFactor = Time.time - lastTime;
			
			if (speedFactor < 1)
				speedFactor = 0;
		} else if (distance <= minDistance && Time.time - lastAttack > 3) {
			walk.speed = 1;
			
			// The attack lands once its animation passes halfway, which starts the three-second
			// cooldown.
			if (animAttack == null) {
				animAttack = animation.CrossFadeQueued("attack", 0.3f, QueueMode.PlayNow);
			} else {
				if (animAttack.normalizedTime > 0.5f) {
					player.SendMessage("GetHitted");
					
					lastAttack = Time.time;
					
					if (Random.value < 0.5f)
						moveAfterHit = true;
					else 
						moveAfterHit = false;
				}
			}
			
			speedFactor = 0;
		} else {
			speedFactor = 0;
		}
		
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * 2);
				
    	movement = transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
		
		float dist = Mathf.Clamp(distance, 5, 10);
			
		// Distance is clamped to 5–10. Chasing from 3 units with initSpeedFactor 1.5 gives 0.25 ×
		// 5 × 1.5 = 1.875, scaled by 0.02 per frame.
		speed = speedFactor * dist * initSpeedFactor;

	    flags = controller.Move(movement * speed * 0.02f);
		
		grounded = (flags & CollisionFlags.CollidedBelow) != 0;
    }
	
	void  AddForze (){
		// At 35 per hit, 100 health goes to 65, 30, then −5, so the third hit kills.
		health -= 35;
		
		isHitted = Time.time;
		
		if (Random.value < 0.5f)
			moveAfterHit = true;
		else 
			moveAfterHit = false;
			
		if (health <= 0) {
			animation["die"].wrapMode = WrapMode.PingPong;
			animation.CrossFade("die");
		
			Destroy(Instantiate(Resources.Load("Bomb"), transform.position, Quaternion.identity), 0.5f);
			Destroy(gameObject, 0.5f);
		
			// The integer Random.Range excludes its maximum, so death gives 4 or 5 drops.
			int cnt = Random.Range(4, 6);
			
			for (int i = 0; i < cnt; i++) 
				Instantiate(Resources.Load("Kopek"), transform.position + new Vector3(0, 1, 0), Quaternion.identity);
		} else 
			iTween.PunchScale(gameObject, new Vector3(1.2f, 1.4f, 1.2f), 1);
	}
	
	void  OnDestroy (){
		GlobalVars.enemies--;
	}
	
	void  OnTriggerEnter ( Collider  col  ){
		// Entering agua gives an upward push of 3.
		if (col.name == "agua") 
			verticalSpeed = 3;
	}
  	
 	bool  DetectObstacles (){	
    	Vector3 fwd = transform.TransformDirection(Vector3.forward);
			
		if (Physics.Raycast(transform.position, fwd, 3, 1 << 12)) {
			lastDetectTime = Time.time;
		
			return true;
		}
	
		return false;
	}
}
