/// <summary>
/// Runs a ground boss moved by a CharacterController. It walks toward the player and heads for a
/// pivot when near. When within hitDistance it spins in place breathing fire for two seconds, then
/// waits three seconds before it can do so again. Update drives everything each frame: it applies
/// movement through the controller and picks CompleteRotate or CircleWalk, and isAttack and
/// lastAttack keep the two from overlapping. Each AddForze call removes a fixed amount of health,
/// and Die spawns coins and an optional inner object.
/// </summary>
[System.Serializable()]
public class BossScript : UnityEngine.MonoBehaviour
{
    public float hitDistance = 1f;
    public float maxDistance = 5f;
    public float speed;
    public int health = 100;
    public UnityEngine.GameObject shadow;
    public UnityEngine.Transform pivot;
    public UnityEngine.Transform mouth;
    public float circleWalkTime = 3f;
    public float flyAttackTime;
    public float attackTime = 3f;
    public UnityEngine.GameObject innerObject;
    public UnityEngine.ParticleEmitter fire;
    private float distance;
    private UnityEngine.GameObject player;
    private float isAttacked;
    private bool isHitted;
    private UnityEngine.CollisionFlags flags;
    private bool grounded;
    private UnityEngine.CharacterController controller;
    private float lastAddForze;
    private float verticalSpeed;
    private UnityEngine.Vector3 movement;
    private float isCircleWalk;
    private float isFlying;
    private bool isLanding = true;
    private bool isDied;
    private bool firstAttack = true;
    private bool isAttack;
    private float lastAttack;
    private int layerMask;
    private float initPosY;
    private UnityEngine.AnimationState animState;
    private UnityEngine.Vector2 pos = new UnityEngine.Vector2(20, 40);
    private UnityEngine.Vector2 fullsize;
    public UnityEngine.Vector2 size = new UnityEngine.Vector2(60, 20);
    public UnityEngine.Texture2D progressBarEmpty;
    public UnityEngine.Texture2D progressBarFull;
    public bool isBoss;
    public virtual void Start()
    {
        this.player = UnityEngine.GameObject.FindWithTag("Player");
        // Update moves the boss only through this controller and reads its collision flags to
        // decide grounding.
        this.controller = (UnityEngine.CharacterController)this.GetComponent(typeof(UnityEngine.CharacterController));
        UnityEngine.AnimationState anim_walk = this.animation["walk"];
        anim_walk.layer = 1;
        anim_walk.enabled = false;
        anim_walk.wrapMode = UnityEngine.WrapMode.Loop;
        anim_walk.speed = 1.5f;
        UnityEngine.AnimationState anim_fly_attack = this.animation["attack"];
        anim_fly_attack.layer = 1;
        anim_fly_attack.enabled = false;
        anim_fly_attack.wrapMode = UnityEngine.WrapMode.Once;
        anim_fly_attack.speed = 1;
        UnityEngine.AnimationState anim_idle = this.animation["idle"];
        anim_idle.layer = 1;
        anim_idle.enabled = false;
        anim_idle.wrapMode = UnityEngine.WrapMode.Once;
        this.lastAddForze = UnityEngine.Time.time;
        this.fullsize = this.size;
        this.layerMask = -1024;
        // Starting height, used by FlyAttack as the altitude to aim at.
        this.initPosY = this.transform.position.y;
    }
    public virtual void Update()
    {
        if (this.health <= 0)
        {
            this.StartCoroutine(this.Die());
        }
        else
        {
            if (this.player == null)
                this.player = UnityEngine.GameObject.FindWithTag("Player");
            this.distance = UnityEngine.Vector3.Distance(this.transform.position, this.player.transform.position);
            // movement is a direction vector set by CircleWalk or CompleteRotate; speed scales it
            // to units per second.
            this.flags = this.controller.Move(this.movement * this.speed * UnityEngine.Time.deltaTime);
            this.grounded = ((int)this.flags & (int)UnityEngine.CollisionFlags.Below) != 0;
            // While animState is set, the idle and walk crossfades are skipped.
            if (this.animState)
            {
            }
            else if (!this.grounded || this.verticalSpeed == 0)
                this.animation.CrossFade("idle");
            else
                this.animation.CrossFade("walk");
            // A spin attack needs the player within hitDistance, the boss grounded, no attack
            // running and the cooldown expired; lastAttack only counts down in the else branch.
            if (this.distance <= this.hitDistance && this.grounded && !this.isAttack && this.lastAttack <= 0)
            {
                this.StartCoroutine(this.CompleteRotate());
            }
            else
            {
                if (!this.isAttack)
                    this.CircleWalk();
                this.lastAttack -= UnityEngine.Time.deltaTime;
            }
        }
    }
    public virtual void CircleWalk()
    {
        UnityEngine.Quaternion rot;
        UnityEngine.Debug.Log("Walk");
        // Within maxDistance on the ground the boss heads for the pivot instead of the player.
        if (this.distance < this.maxDistance && this.grounded)
            rot = UnityEngine.Quaternion.LookRotation(this.pivot.transform.position - this.transform.position);
        else
            rot = UnityEngine.Quaternion.LookRotation(this.player.transform.position - this.transform.position);
        this.LookAtPlayer(rot, 2f);
        this.movement = this.transform.TransformDirection(UnityEngine.Vector3.forward) + new UnityEngine.Vector3(0, this.verticalSpeed, 0);
        // verticalSpeed acts as gravity: it drops 2 per second down to -2, so from 0 it is -1
        // after 0.5 s and stays at -2 from 1 s on.
        this.verticalSpeed -= UnityEngine.Time.deltaTime * 2;
        this.verticalSpeed = UnityEngine.Mathf.Max(this.verticalSpeed, -2);
    }
    /// <summary>
    /// Spin attack: stands still, starts the attack clip and fire, waits 2 s, then turns 300
    /// degrees per second for 2 s, about 600 degrees, before stopping the fire and setting a 3 s
    /// cooldown.
    /// </summary>
    public virtual System.Collections.IEnumerator CompleteRotate()
    {
        this.isAttack = true;
        this.movement = UnityEngine.Vector3.zero;
        float rotateTime = 2f;
        this.animState = this.animation.CrossFadeQueued("attack", 0.3f, UnityEngine.QueueMode.PlayNow);
        this.fire.emit = true;
        yield return new UnityEngine.WaitForSeconds(2);
        while (rotateTime > 0)
        {
            this.transform.Rotate(UnityEngine.Vector3.up * UnityEngine.Time.deltaTime * 300);
            rotateTime -= UnityEngine.Time.deltaTime;
            yield return null;
        }
        this.isAttack = false;
        this.fire.emit = false;
        this.lastAttack = 3;
    }
    public virtual void LookAtPlayer(UnityEngine.Quaternion rot, float speed)
    {
        // Zeroing x and z keeps only the yaw part, so the turn stays around the vertical axis.
        rot.x = 0;
        rot.z = 0;
        this.transform.rotation = UnityEngine.Quaternion.Slerp(this.transform.rotation, rot, UnityEngine.Time.deltaTime * speed);
    }
    public virtual void FlyAttack()
    {
        // Negative vertical speed is cleared first, so after the reset to -1 below, the climb
        // restarts from 0 on the next call.
        if (this.verticalSpeed < 0)
            this.verticalSpeed = 0;
        UnityEngine.Quaternion rot;
        // Aims at the player's horizontal position at the starting height, keeping the flight
        // level.
        rot = UnityEngine.Quaternion.LookRotation(new UnityEngine.Vector3(this.player.transform.position.x, this.initPosY, this.player.transform.position.z) - this.transform.position);
        rot.x = UnityEngine.Mathf.Max(rot.x, 0);
        rot.z = 0;
        this.transform.rotation = UnityEngine.Quaternion.Slerp(this.transform.rotation, rot, UnityEngine.Time.deltaTime * 5);
        UnityEngine.Quaternion rotation = this.transform.rotation;
        rotation.z = 0;
        this.transform.rotation = rotation;
        this.verticalSpeed += UnityEngine.Time.deltaTime;
        // verticalSpeed grows 1 per second; each time it passes 1.5, about every 1.5 s, it resets
        // and an Attack starts unless one is running.
        if (this.verticalSpeed > 1.5f)
        {
            this.verticalSpeed = -1;
            if (!this.isAttack)
                this.StartCoroutine(this.Attack());
        }
        // Within hitDistance the boss only moves vertically instead of closing in.
        if (this.distance > this.hitDistance)
            this.movement = this.transform.TransformDirection(UnityEngine.Vector3.forward) + new UnityEngine.Vector3(0, this.verticalSpeed, 0);
        else
            this.movement = new UnityEngine.Vector3(0, this.verticalSpeed, 0);
        this.flyAttackTime -= UnityEngine.Time.deltaTime;
    }
    /// <summary>
    /// Waits each frame for the attack clip to pass its midpoint, then spawns the Sphere at the
    /// mouth; attackTime doubles as a timeout, so 3 s without reaching the midpoint ends the attack
    /// without firing, and it is reset to 3 afterwards.
    /// </summary>
    public virtual System.Collections.IEnumerator Attack()
    {
        this.isAttacked = UnityEngine.Time.time;
        this.isAttack = true;
        var animState = this.animation.CrossFadeQueued("attack", 0.3f, UnityEngine.QueueMode.PlayNow);
        while (this.attackTime > 0)
        {
            if (animState != null && animState.normalizedTime > 0.5f)
            {
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Sphere"), this.mouth.position, this.transform.rotation);
                break;
            }
            this.attackTime -= UnityEngine.Time.deltaTime;
            yield return null;
        }
        this.attackTime = 3;
        this.isAttack = false;
    }
    public virtual void AddForze()
    {
        // Each call removes a fixed 35: 100 becomes 65, then 30, then -5, so the third hit kills.
        this.health -= 35;
        if (this.health > 0)
            iTween.PunchScale(this.gameObject, new UnityEngine.Vector3(1.2f, 1.2f, 1.2f), 1);
    }
    public virtual void OnTriggerEnter(UnityEngine.Collider col)
    {
        // Entering the trigger named agua launches the boss upward; CircleWalk then takes
        // verticalSpeed from 2 back to -2 over two seconds.
        if (col.name == "agua")
            this.verticalSpeed = 2;
    }
    public virtual System.Collections.IEnumerator Die()
    {
        // Runs its body once, though Update starts it every frame while health is at or below
        // zero.
        if (!this.isDied)
        {
            this.isDied = true;
            this.controller.enabled = false;
            this.animation.CrossFade("die");
            yield return new UnityEngine.WaitForSeconds(0.5f);
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Bomb"), this.transform.position, UnityEngine.Quaternion.identity), 1);
            UnityEngine.Object.Destroy(this.gameObject, 0.5f);
            // Integer Range excludes 10, so 4 to 9 coins drop, at the player's height plus 1 and
            // offset by up to 0.5 sideways.
            int coinCount = UnityEngine.Random.Range(4, 10);
            for (int i = 0; i < coinCount; i++)
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Kopek1"), new UnityEngine.Vector3(this.transform.position.x, this.player.transform.position.y, this.transform.position.z) + new UnityEngine.Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 1, UnityEngine.Random.Range(-0.5f, 0.5f)), UnityEngine.Quaternion.identity);
            // The inner object spawns six units above the boss unless GlobalVars.action is
            // DoorOpen.
            if (this.innerObject != null && GlobalVars.action != "DoorOpen")
                UnityEngine.Object.Instantiate(this.innerObject, this.transform.position + new UnityEngine.Vector3(0, 6, 0), UnityEngine.Quaternion.identity);
        }
    }
    public virtual void Idle()
    {
        this.movement = new UnityEngine.Vector3(0, -2, 0);
        this.animation.CrossFade("idle");
    }
}
