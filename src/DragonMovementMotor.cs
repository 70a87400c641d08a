/*
 * Drives a ground enemy on a CharacterController. Each frame it chooses to idle, pursue or bite
 * based on its distance and height relative to the player, and on the shared pause and cutscene
 * flags in GlobalVars. Update makes the decision and applies the move. FollowPlayer, Attack and
 * Idle only set the movement vector, facing and animation that the next Update uses. Two repeating
 * invokes add randomness: RandomRotation alternates a heading offset and RandomDelay re-arms the
 * countdown that gates sprinting.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DragonMovementMotor : MonoBehaviour {
  private Transform player;
  private CharacterController controller;
  private Vector3 movementTarget;
  public float hitDistance = 1.0f;
  public float maxDistance = 5.0f;
  public float runDistance = 3.0f;
  public float speed;
  public float health = 100.0f;
  public int damage = 30;
  public float delay = 2.0f;
  private float initDelay;
  private CollisionFlags flags;
  private Vector3 movement;
  private bool grounded = false;
  private bool isDied = false;
  private AnimationState animAttack = null;
  private float distance;
  private Quaternion rot;
  private Transform _transform;
  private float randrot;
  private AnimationState walk;
  private int walkSpeed = 1;
  private float verticalSpeed;
  private LayerMask layerMask;
  
  public virtual void Awake() {
    _transform = this.transform;
  }
  
  public virtual void Start() {
    // Randomised once per instance: an Inspector speed of 4 becomes a value from 4 to 5.
    speed = Random.Range(speed, speed + 1.0f);
    // Requires PlayerMovementMotor._transform to be assigned before this Start runs, or
    // player.position throws on the next line.
    player = PlayerMovementMotor._transform;
    movementTarget  = player.position;
    controller = (CharacterController) GetComponent(typeof(CharacterController));
    verticalSpeed  = -0.2f;
    layerMask  = 37888;
    initDelay = delay;
    // delay counts down in Update, and every initDelay seconds there is an even chance it is
    // reset, so the sprint check in FollowPlayer opens only in the gaps.
    InvokeRepeating("RandomDelay", 0, initDelay);
    InvokeRepeating("RandomRotation", 0, 0.5f);
    var state_idle = this.animation["idle"];
    state_idle.layer = 1;
    state_idle.enabled = false;
    state_idle.wrapMode = WrapMode.Once;
    var state_die = this.animation["die"];
    state_die.layer = 1;
    state_die.enabled = false;
    // ClampForever holds the last death frame until the object is destroyed.
    state_die.wrapMode = WrapMode.ClampForever;
    state_die.speed = 1.0f;
    walk = this.animation["walk"];
    walk.layer = 1;
    walk.enabled = false;
    walk.wrapMode = WrapMode.Loop;
    walk.speed = 1.0f;
    var state_attack = this.animation["attack"];
    state_attack.layer = 1;
    state_attack.enabled = false;
    state_attack.wrapMode = WrapMode.Once;
    state_attack.speed = 3.0f;
  }
  
  public virtual void Update() {
    if(!player.gameObject.active) return;
    // Die is started on every frame while health is not positive; the isDied flag makes every call
    // after the first do nothing.
    if( health <= 0 ) {
      StartCoroutine(Die());
    }
    else if( GlobalVars.inAction || GlobalVars.isPause ) {
      Idle();
    }
    else {
      delay -= Time.deltaTime;
      // The vertical term is not scaled by time, so the controller gets a fixed 0.2 step downward
      // on every frame.
      flags = controller.Move(movement * speed * Time.deltaTime + new Vector3(0, verticalSpeed, 0));
      grounded = ( flags & CollisionFlags.CollidedBelow ) != 0;
      movementTarget = player.position;
      distance = Vector3.Distance(movementTarget, _transform.position);
      // Branch order matters: with hitDistance 1 and maxDistance 5, a distance of 3 follows, 0.8
      // attacks, and 7 or exactly 1 idles; a player more than 1 unit above or jumping always
      // idles.
      if(player.position.y > _transform.position.y + 1 || PlayerMovementMotor.jumping) Idle();
      else if(distance > hitDistance && distance < maxDistance) FollowPlayer();
      else if(distance < hitDistance) Attack();
      else Idle();
      // Once the attack clip is past half-way within 1.5 units, damage is sent on every frame
      // these conditions hold.
      if(animAttack != null && animAttack.normalizedTime > 0.5f && distance <= 1.5f && PlayerMovementMotor.lastHit <= 0 && !PlayerMovementMotor.inMovement )
        player.SendMessage("GetHitted", damage);
    }
  }
  
  public virtual void FollowPlayer() {
    if(!(delay > 0)) {
      // walkSpeed 3 triples the forward vector and switches to the attack clip below; a positive
      // lastHit drops it back to walking.
      if(distance > runDistance && PlayerMovementMotor.inMovement) walkSpeed = 3;
      if (PlayerMovementMotor.lastHit > 0) walkSpeed = 1;
    }
    rot = Quaternion.LookRotation(player.transform.position - _transform.position);
    rot.x = 0;
    rot.z = 0;
    // With maxDistance 5, a walking dragon more than 2.5 units away has its heading skewed by
    // randrot, which alternates every half second between 1 degree and a random angle.
    if( distance > maxDistance * 0.5f && walkSpeed == 1 )
      rot *= Quaternion.Euler(0, randrot, 0);
    _transform.rotation = Quaternion.Slerp(_transform.rotation, rot, Time.deltaTime * 5);
    // An obstacle within 2 units ahead on the masked layers makes the dragon idle instead of
    // pressing into it.
    if(Physics.Raycast(_transform.position, _transform.TransformDirection(Vector3.forward), 2, layerMask)) Idle();
    else {
      movement = _transform.TransformDirection(Vector3.forward * walkSpeed);
      if(walkSpeed == 3) {
        this.animation.CrossFade("attack");
        // A charging dragon bites on contact and returns to walking, so one charge deals one hit.
        if(distance < hitDistance + 0.1f) {
          player.SendMessage("GetHitted", damage);
          walkSpeed = 1;
        }
      }
      else this.animation.CrossFade("walk");
    }
  }
  
  public virtual void Attack() {
    movement = Vector3.zero;
    rot = Quaternion.LookRotation(player.transform.position - _transform.position);
    rot.x = 0;
    rot.z = 0;
    _transform.rotation = Quaternion.Slerp(_transform.rotation, rot, Time.deltaTime * 5);
    if( animAttack == null )
      animAttack = this.animation.CrossFadeQueued("attack", 0.3f, QueueMode.PlayNow);
  }
  
  public virtual void Idle() {
    movement = Vector3.zero;
    walkSpeed = 1;
    this.animation.CrossFade("idle");
  }
  
  /// <summary>
  /// Any hit also cancels a sprint, and the punch effect plays only while the dragon survives.
  /// </summary>
  public virtual void AddForze(float damage) {
    health -= damage;
    walkSpeed = 1;
    if( health > 0 )
      iTween.PunchScale(this.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 1);
  }
  
  public virtual IEnumerator Die() {
    if( !isDied ) {
      isDied = true;
      // Disabling the collider first keeps further hits and triggers off the dying body.
      this.collider.enabled = false;
      this.animation.CrossFade("die");
      this.gameObject.AddComponent(typeof(AudioSource));
      // A sound setting of exactly 1 mutes the added source; the clip still plays, silently.
      if(Mathf.Abs(GlobalVars.isSound - 1) == 0)
        this.audio.volume = 0;
      this.audio.clip = Resources.Load("Sounds/dragondie2") as AudioClip;
      this.audio.Play();
      // After half a second the Bomb effect appears for 1.5 seconds, and the dragon itself is
      // removed 0.5 seconds later.
      yield return new WaitForSeconds(0.5f);
      Destroy(Instantiate(Resources.Load("Bomb"), _transform.position, Quaternion.identity), 1.5f);
      Destroy(this.gameObject, 0.5f);
      int rand;
      // Integer Random.Range excludes its upper bound, so these loops spawn 0–5, 0–3, 0–2 and 0–1
      // of the first four Kopek prefabs, one unit above the body.
      for(rand = Random.Range(0, 6) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek1"), _transform.position + new Vector3(0, 1, 0), Quaternion.identity);
      for(rand = Random.Range(0, 4) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek2"), _transform.position + new Vector3(0, 1, 0), Quaternion.identity);
      for(rand = Random.Range(0, 3) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek3"), _transform.position + new Vector3(0, 1, 0), Quaternion.identity);
      for(rand = Random.Range(0, 2) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek4"), _transform.position + new Vector3(0, 1, 0), Quaternion.identity);
      for(rand = Random.Range(0, 1) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek5"), _transform.position + new Vector3(0, 1, 0), Quaternion.identity);
    }
  }
  
  /// <summary>
  /// Runs on any destruction, including a scene unload, so the counters change then as well.
  /// </summary>
  public virtual void OnDestroy() {
    GlobalVars.enemies--;
    GlobalVars.enemiesInArea--;
    GlobalVars.dragonsKilled++;
  }
  
  public virtual void RandomRotation() {
    // A value of 1 is replaced by a random whole angle from -180 to 179, and anything else by 1.
    if(randrot == 1.0f ) randrot = Random.Range(-180, 180);
    else randrot = 1.0f;
  }
  
  public virtual void RandomDelay() {
    if(Random.value >= 0.5f) delay = initDelay;
  }
}
