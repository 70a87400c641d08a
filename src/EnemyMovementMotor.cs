/*
 * Flies an enemy rigidbody at the player using forces rather than direct movement. After a
 * two-second landing under gravity, FixedUpdate turns gravity off and steers along a smoothed
 * heading toward the player, plus a side-to-side zigzag. It turns the body by setting its angular
 * velocity. Update watches the distance and, once the recharge timer has run out within 1 unit,
 * sets threatRange, which makes the following physics steps halt, play the attack and apply
 * damage.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyMovementMotor : MonoBehaviour {
  public float flyingSpeed = 5.0f;
  public float zigZagness = 3.0f;
  public float zigZagSpeed = 2.5f;
  public float oriantationMultiplier = 2.5f;
  public float backtrackIntensity = 0.5f;
  public float health = 100.0f;
  private bool isDied = false;
  private Vector3 smoothedDirection = Vector3.zero;
  private Transform player;
  private Vector3 movementTarget;
  
  private bool threatRange;
  public int damage = 30;
  private Vector3 direction;
  private float rechargeTimer = 1.0f;
  private AnimationState animAttack = null;
  private float verticalSpeed = -1.0f;
  private float speed;
  private float landing;
  private Transform _transform;
  private Rigidbody _rigidbody;
  public float factor = 1.0f;

  public virtual void Awake() {
    _transform = this.transform;
    _rigidbody = this.rigidbody;
  }

  public virtual void Start() {
    player = PlayerMovementMotor._transform;
    movementTarget = player.position;
    // The Inspector values of these three are overwritten; only factor scales them, so factor 2
    // gives a flying speed between 6 and 8.
    flyingSpeed = Random.Range(3.0f, 4.0f) * factor;
    zigZagness = Random.Range(2.0f, 3.0f) * factor;
    zigZagSpeed = Random.Range(1.0f, 2.0f) * factor;
    speed = Random.Range(0.5f, 1.0f);
    var state_die = this.animation["die"];
    state_die.layer = 1;
    state_die.enabled = false;
    state_die.wrapMode = WrapMode.ClampForever;
    state_die.speed = 1.0f;
    var state_attack = this.animation["attack"];
    state_attack.layer = 1;
    state_attack.enabled = false;
    state_attack.wrapMode = WrapMode.Once;
    // Seconds of physics time spent dropping under gravity before flight begins.
    landing = 2;
  }

  public virtual void FixedUpdate() {
    if(!player.gameObject.active) return;
    if( health <= 0 || player == null || !player.gameObject.active) return;
    else if( GlobalVars.inAction || GlobalVars.isPause ) {
      // While paused or in a cutscene the body is held still, and landing does not count down.
      _rigidbody.velocity = Vector3.zero;
    }
    else if(landing > 0) {
      landing -= Time.deltaTime;
      _rigidbody.useGravity = true;
      var rotation  = Quaternion.LookRotation(movementTarget - _transform.position);
      rotation.x = 0;
      rotation.z = 0;
      _transform.rotation = Quaternion.Slerp(_transform.rotation, rotation, Time.deltaTime * 2);
    }
    else {
      if(_rigidbody.useGravity) _rigidbody.useGravity = false;
      // Built from the previous step's target; movementTarget is refreshed to the player further
      // down.
      var flyTarget = movementTarget - _transform.position;
      // PingPong sweeps 0 to 2, so the offset runs from -zigZagness to +zigZagness along the
      // enemy's right; with zigZagness 2.5 it swings 2.5 units each way.
      var flyZigzag = _transform.right * (Mathf.PingPong(Time.time * zigZagSpeed, 2.0f) - 1.0f) * zigZagness;
      flyTarget.Normalize();
      smoothedDirection = Vector3.Slerp(smoothedDirection, flyTarget, Time.deltaTime * 3.0f);
      float stoppingMultiplier = 1.0f;
      // The desired velocity minus the current one, taken before the vertical clamp below changes
      // the velocity.
      var steeringForce = smoothedDirection * flyingSpeed + flyZigzag - rigidbody.velocity;
      // Caps upward velocity at 2; downward speed is left unlimited.
      var cappedY = Mathf.Min(rigidbody.velocity.y, 2.0f);
      var velocity = _rigidbody.velocity;
      velocity.y = cappedY;
      _rigidbody.velocity = velocity;
      movementTarget = player.position;
      float distance = Vector3.Distance(_transform.position, player.transform.position);
      // threatRange is set by Update. The enemy stops, damage is checked once the attack clip
      // passes half-way, it lands only within 1 unit, and then the flag clears.
      if(threatRange) {
        _rigidbody.velocity  = Vector3.zero;
        if(animAttack == null) Attack();
        else if (animAttack != null && animAttack.normalizedTime > 0.5f) {
          if(distance <= 1) player.SendMessage("GetHitted", damage);
          threatRange = false;
        }
      }
      else {
        // flyTarget is normalised, so 0.8 is the cosine of about 37 degrees. If the body faces
        // further off than that, or recharge is still running, it brakes with a reversed force and
        // turns faster by oriantationMultiplier.
        if(Vector3.Dot(flyTarget, _transform.forward) <= 0.8f || !(rechargeTimer < 0)) {
          _rigidbody.AddForce(-steeringForce * backtrackIntensity);
          stoppingMultiplier = oriantationMultiplier;
        }
        else _rigidbody.AddForce(steeringForce);
        var direction = smoothedDirection;
        if(direction == Vector3.zero) _rigidbody.angularVelocity = Vector3.zero;
        else {
          var angle = AngleAroundAxis(_transform.forward, direction, Vector3.up);
          // The signed angle is in degrees: 30 degrees off with a multiplier of 2.5 gives an
          // angular speed of 15 about the vertical axis.
          _rigidbody.angularVelocity = Vector3.up * angle * 0.2f * stoppingMultiplier;
        }
      }
    }
  }
  
  public virtual void Update() {
    if( health <= 0 ) StartCoroutine(Die()); 
    else {
      this.animation.CrossFade("idle");
      // Returning here also freezes rechargeTimer during cutscenes.
      if( GlobalVars.inAction ) return;
      direction = movementTarget - _transform.position;
      // rechargeTimer starts at 1 and Attack resets it to 2, so a strike needs at least that long
      // after spawn or after the last strike.
      if( direction.magnitude < 1 && rechargeTimer < 0 ) {
        threatRange = true;
        // FixedUpdate copies the player position back into movementTarget on its next step.
        movementTarget = Vector3.zero;
      }
      rechargeTimer -= Time.deltaTime;
    }
  }
  
  /// <summary>
  /// Projects both directions onto the plane normal to axis, measures the unsigned angle, and signs
  /// it by the cross product: forward (0,0,1) to right (1,0,0) about up gives +90, and the reverse
  /// gives -90.
  /// </summary>
  public virtual float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis) {
    dirA = dirA - Vector3.Project(dirA, axis);
    dirB = dirB - Vector3.Project(dirB, axis);
    float angle = Vector3.Angle(dirA, dirB);
    return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) >= 0 ? 1 : -1);
  }
  
  public virtual void Attack() {
    animAttack = this.animation.CrossFadeQueued("attack", 0.3f, QueueMode.PlayNow);
    rechargeTimer = 2;
  }
  
  public virtual void AddForze(float damage) {
    health -= damage;
    if( health > 0 )
      iTween.PunchScale(this.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 1);
  }
  
  public virtual IEnumerator Die() {
    if( !isDied ) {
      isDied = true;
      // Kinematic keeps physics forces from moving the body during the death clip.
      this.rigidbody.isKinematic = true;
      this.collider.enabled = false;
      this.animation.CrossFade("die");
      // Sound plays only when the setting is not exactly 1; otherwise no audio source is added at
      // all.
      if(Mathf.Abs(GlobalVars.isSound - 1) != 0) {
        this.gameObject.AddComponent(typeof(AudioSource));
        this.audio.clip = Resources.Load("Sounds/dragondie2") as AudioClip;
        this.audio.Play();
      }
      yield return new WaitForSeconds(0.5f);
      Destroy(Instantiate(Resources.Load("Bomb"), transform.position, Quaternion.identity), 1.5f);
      Destroy(this.gameObject, 0.5f);
      int rand;
      // Integer Random.Range excludes its top, so up to 5, 3, 2 and 1 of the first four Kopek
      // prefabs appear one unit above the body.
      for(rand = Random.Range(0, 6) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek1"), transform.position + new Vector3(0, 1, 0), Quaternion.identity);
      for(rand = Random.Range(0, 4) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek2"), transform.position + new Vector3(0, 1, 0), Quaternion.identity);
      for(rand = Random.Range(0, 3) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek3"), transform.position + new Vector3(0, 1, 0), Quaternion.identity);
      for(rand = Random.Range(0, 2) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek4"), transform.position + new Vector3(0, 1, 0), Quaternion.identity);
      for(rand = Random.Range(0, 1) ; rand > 0 ; rand--)
        Instantiate(Resources.Load("Kopek5"), transform.position + new Vector3(0, 1, 0), Quaternion.identity);
    }
  }
  
  public virtual void OnTriggerEnter(Collider col) {
    // Water turns gravity off and sets the vertical speed to 5 upward.
    if(col.tag == "Water") {
      _rigidbody.useGravity = false;
      var velocity = _rigidbody.velocity;
      velocity.y = 5;
      _rigidbody.velocity = velocity;
    }
  }
  
  public virtual void OnCollisionEnter(Collision col) {
    // Touching the collider named Patalok moves the enemy 3 units below that object and puts its
    // rigidbody to sleep.
    if(col.collider.name == "Patalok") {
      var belowY = col.transform.position.y - 3;
      var position = transform.position;
      position.y = belowY;
      this.transform.position = position;
      this.rigidbody.Sleep();
    }
  }
  
  /// <summary>
  /// Runs on any destruction, including a scene unload.
  /// </summary>
  public virtual void OnDestroy() {
    GlobalVars.enemies--;
    GlobalVars.enemiesInArea--;
    GlobalVars.dragonsKilled++;
  }
}
