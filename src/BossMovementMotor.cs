/// <summary>
/// Drives a flying boss enemy with a Rigidbody. It lands for two seconds, then chases the player
/// with a weaving steering force, stops to breathe fire when close, and drops loot when its health
/// runs out. Update counts down rechargeTimer each frame and sets threatRange, and FixedUpdate
/// reads both to steer; Attack clears threatRange once the fire prefab spawns. AddForze is the
/// damage entry point, and its hit time opens the three-second window in which OnGUI draws the
/// health bar. The player transform is read from PlayerMovementMotor._transform in Start, so it
/// must be set before then.
/// </summary>
[System.Serializable()]
public class BossMovementMotor : UnityEngine.MonoBehaviour
{
    public float flyingSpeed = 5f;
    /// <summary>
    /// Peak sideways offset, in world units, added to the desired velocity while weaving.
    /// </summary>
    public float zigZagness = 3f;
    /// <summary>
    /// Rate of the weave; the PingPong in FixedUpdate repeats every 4 / zigZagSpeed seconds, 1.6 s
    /// with the default.
    /// </summary>
    public float zigZagSpeed = 2.5f;
    /// <summary>
    /// Extra turning multiplier, used only on steps where the boss is backing off.
    /// </summary>
    public float oriantationMultiplier = 2.5f;
    /// <summary>
    /// Scale of the reverse steering force applied while misaligned or recharging.
    /// </summary>
    public float backtrackIntensity = 0.5f;
    public float health = 100;
    public UnityEngine.Transform mouth;
    /// <summary>
    /// Distance to movementTarget under which Update flags the player as in range.
    /// </summary>
    public float hitDistance;
    /// <summary>
    /// Cooldown in seconds loaded into rechargeTimer each time Attack starts.
    /// </summary>
    public float hitTime;
    private bool isDied;
    private UnityEngine.Vector3 smoothedDirection = UnityEngine.Vector3.zero;
    private UnityEngine.Transform player;
    private UnityEngine.Vector3 movementTarget;
    private bool threatRange;
    private UnityEngine.Vector3 direction;
    /// <summary>
    /// Counted down in Update; forward thrust and attacks need it below zero, so the start value of
    /// 1 gives a one-second delay.
    /// </summary>
    private float rechargeTimer = 1f;
    private UnityEngine.AnimationState animAttack;
    private float verticalSpeed = -1f;
    private float speed;
    /// <summary>
    /// Seconds left in the landing phase; set to 2 in Start.
    /// </summary>
    private float landing;
    private float initYPos;
    private UnityEngine.Transform _transform;
    private UnityEngine.Rigidbody _rigidbody;
    private UnityEngine.GameObject bossFire;
    /// <summary>
    /// Resources path of the fire prefab that Attack spawns.
    /// </summary>
    public string _bossFire;
    private UnityEngine.AudioClip fireClip;
    private UnityEngine.Camera _camera;
    private UnityEngine.Vector2 pos;
    public UnityEngine.Vector2 size = new UnityEngine.Vector2(60, 20);
    public UnityEngine.Texture2D progressBarEmpty;
    public UnityEngine.Texture2D progressBarFull;
    private float initHealth;
    private UnityEngine.Vector2 fullsize;
    /// <summary>
    /// Time of the last hit, or of Start; the health bar shows only within three seconds of it.
    /// </summary>
    private float controlTime;
    /// <summary>
    /// Pixels the health bar sits above the boss's screen position; doubled on wide screens.
    /// </summary>
    private int height = 180;
    public virtual void Awake()
    {
        this.useGUILayout = false;
        this._transform = this.transform;
        this._rigidbody = this.rigidbody;
        this._camera = UnityEngine.Camera.main;
        // Adds the AudioSource that the later volume, clip and Play calls act on.
        this.gameObject.AddComponent(typeof(UnityEngine.AudioSource));
        this.useGUILayout = false;
    }
    public virtual void Start()
    {
        // The next line dereferences this transform, so the player's motor must have assigned it
        // before this Start runs.
        this.player = PlayerMovementMotor._transform;
        this.movementTarget = this.player.position;
        this.fireClip = UnityEngine.Resources.Load("Sounds/fire") as UnityEngine.AudioClip;
        this.speed = UnityEngine.Random.Range(0.5f, 1f);
        UnityEngine.AnimationState anim_die = this.animation["die"];
        anim_die.layer = 1;
        anim_die.enabled = false;
        // ClampForever holds the last death frame instead of returning to idle.
        anim_die.wrapMode = UnityEngine.WrapMode.ClampForever;
        anim_die.speed = 1f;
        UnityEngine.AnimationState anim_attack = this.animation["attack"];
        // Layer 1 sits above the idle crossfade that Update starts every frame.
        anim_attack.layer = 1;
        anim_attack.enabled = false;
        anim_attack.wrapMode = UnityEngine.WrapMode.Once;
        this.landing = 2f;
        this.initYPos = this.player.position.y;
        this.initHealth = this.health;
        // On screens wider than 1500 px the bar and its offset double: 60x20 becomes 120x40 and
        // 180 becomes 360.
        if (UnityEngine.Screen.width > 1500)
        {
            this.size *= 2;
            this.height *= 2;
        }
        // fullsize keeps the full-width bar; size.x is later shrunk in proportion to health.
        this.fullsize = this.size;
        this.controlTime = UnityEngine.Time.time;
    }
    public virtual void OnGUI()
    {
        // Shown only while damaged, still alive, and within three seconds of the last AddForze
        // call.
        if (this.health < this.initHealth && this.health > 0 && UnityEngine.Time.time - this.controlTime <= 3)
        {
            this.pos = this._camera.WorldToScreenPoint(this._transform.position); //Location of the health bar 
            // WorldToScreenPoint measures y from the bottom but GUI from the top, so y is flipped
            // and raised by height; x is shifted by half the bar to center it over the boss.
            this.pos.x -= this.fullsize.x * 0.5f;
            this.pos.y = UnityEngine.Screen.height - this.pos.y - this.height;
            // Example: health 40 of 100 with a 60 px bar fills 24 px.
            this.size.x = this.fullsize.x * this.health / this.initHealth;
            // The empty texture is drawn at full width first so the full texture overlays it from
            // the left.
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(this.pos.x, this.pos.y, this.fullsize.x, this.fullsize.y), this.progressBarEmpty);
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(this.pos.x, this.pos.y, this.size.x, this.size.y), this.progressBarFull);
        }
    }
    public virtual void FixedUpdate()
    {
        if (this.player == null || !this.player.gameObject.active)
        {
            return;
        }
        if (this.health <= 0 || this.player == null)
        {
            return;
        }
        // While paused or during a scripted action, velocity is zeroed every step so the boss
        // holds still.
        if (GlobalVars.inAction || GlobalVars.isPause)
        {
            this.rigidbody.velocity = UnityEngine.Vector3.zero;
        }
        else if (this.landing > 0)
        {
            // Landing phase: for two seconds gravity pulls the boss down while it only turns
            // toward the target.
            this.landing -= UnityEngine.Time.deltaTime;
            this._rigidbody.useGravity = true;
            UnityEngine.Quaternion rot = UnityEngine.Quaternion.LookRotation(this.movementTarget - this._transform.position);
            // Zeroing x and z of the look rotation keeps only its yaw part, so the boss does not
            // pitch or roll.
            rot.x = 0;
            rot.z = 0;
            this.transform.rotation = UnityEngine.Quaternion.Slerp(this._transform.rotation, rot, UnityEngine.Time.deltaTime * 2);
        }
        else
        {
            if (!this._rigidbody.useGravity && this.bossFire)
                this._rigidbody.useGravity = true;
            else if (this._rigidbody.useGravity)
                this._rigidbody.useGravity = false;
            // Uses the previous step's movementTarget; it is refreshed to the player's position
            // only further down.
            UnityEngine.Vector3 direction = this.movementTarget - this._transform.position;
            // PingPong(t, 2) - 1 sweeps between -1 and 1, so the boss weaves along its right axis
            // by up to zigZagness; Time.time * zigZagSpeed = 2.5 gives 0.5, an offset of 1.5 with
            // the defaults.
            UnityEngine.Vector3 sideWayMotion = (this._transform.right * (UnityEngine.Mathf.PingPong(UnityEngine.Time.time * this.zigZagSpeed, 2) - 1)) * this.zigZagness;
            direction.Normalize();
            // Smoothing the heading keeps turns gradual; at a 0.02 s step each step moves about 6%
            // of the way.
            this.smoothedDirection = UnityEngine.Vector3.Slerp(this.smoothedDirection, direction, UnityEngine.Time.deltaTime * 3);
            float oriantationMul = 1;
            // Steering force: desired velocity (smoothed heading times flyingSpeed plus weave)
            // minus current velocity, so the push fades as the boss reaches the desired velocity.
            UnityEngine.Vector3 motion = this.smoothedDirection * this.flyingSpeed + sideWayMotion - this.rigidbody.velocity;
            float distance;
            // Caps upward speed at 2 and leaves downward speed alone.
            float magicYdamper = UnityEngine.Mathf.Min(this.rigidbody.velocity.y, 2);
            UnityEngine.Vector3 yfix = this.rigidbody.velocity;
            yfix.y = magicYdamper;
            this.rigidbody.velocity = yfix;
            this.movementTarget = this.player.position;
            distance = UnityEngine.Vector3.Distance(this._transform.position, this.player.transform.position);
            // Once Update flags the player in range, the boss stops and starts Attack; a set
            // animAttack blocks a second start.
            if (this.threatRange)
            {
                this._rigidbody.velocity = UnityEngine.Vector3.zero;
                if (this.animAttack == null)
                    this.StartCoroutine(this.Attack());
            }
            else
            {
                // Both vectors are unit length, so the dot is a cosine and 0.8 means about 37
                // degrees off. While misaligned or still recharging, the boss is pushed backwards
                // and turns faster; only when facing the target with the cooldown over does it
                // thrust forward.
                if (UnityEngine.Vector3.Dot(direction, this._transform.forward) <= 0.8f || this.rechargeTimer >= 0)
                {
                    this._rigidbody.AddForce(-motion * this.backtrackIntensity);
                    oriantationMul = this.oriantationMultiplier;
                }
                else
                {
                    this._rigidbody.AddForce(motion);
                }
                UnityEngine.Vector3 targetDir = this.smoothedDirection;
                // With no heading yet, spin is cancelled instead of turned.
                if (targetDir == UnityEngine.Vector3.zero)
                {
                    this._rigidbody.angularVelocity = UnityEngine.Vector3.zero;
                }
                else if (this.rechargeTimer <= 0)
                {
                    // Signed yaw error in degrees; 30 with the backing-off multiplier of 2.5 gives
                    // an angular velocity of 15 about up, and -30 turns the other way.
                    float angle = this.AngleAroundAxis(this._transform.forward, targetDir, UnityEngine.Vector3.up);
                    this._rigidbody.angularVelocity = UnityEngine.Vector3.up * angle * 0.2f * oriantationMul;
                }
            }
        }
    }
    public virtual void Update()
    {
        // Die is started every frame once dead; its isDied guard makes the later calls do nothing.
        if (this.health <= 0)
        {
            this.StartCoroutine(this.Die());
        }
        else
        {
            this.animation.CrossFade("idle");
            if (GlobalVars.inAction)
                return;
            this.direction = this.movementTarget - this._transform.position;
            // Entering range needs the cooldown to have passed; the zeroed movementTarget is reset
            // to the player's position on the next FixedUpdate.
            if ((this.direction.magnitude < this.hitDistance) && this.rechargeTimer < 0)
            {
                this.threatRange = true;
                this.movementTarget = UnityEngine.Vector3.zero;
            }
            this.rechargeTimer -= UnityEngine.Time.deltaTime;
            // A GlobalVars.isSound of 1 mutes the source and any other value unmutes it; only the
            // exact volumes 0 and 1 are switched.
            if (UnityEngine.Mathf.Abs(GlobalVars.isSound - 1) != 0 && this.audio.volume == 0) this.audio.volume = 1;
            else if (UnityEngine.Mathf.Abs(GlobalVars.isSound - 1) == 0 && this.audio.volume == 1) this.audio.volume = 0;
        }
    }
    /// <summary>
    /// Returns the signed angle in degrees from dirA to dirB around axis; forward (0,0,1) to
    /// (1,0,0) around up gives +90, and to (-1,0,0) gives -90.
    /// </summary>
    public virtual float AngleAroundAxis(UnityEngine.Vector3 dirA, UnityEngine.Vector3 dirB, UnityEngine.Vector3 axis)
    {
        //Project A and B onto the plane orthogonal target axis
        dirA = dirA - UnityEngine.Vector3.Project(dirA, axis);
        dirB = dirB - UnityEngine.Vector3.Project(dirB, axis);

        //find (positive) angle between A and B
        float angle = UnityEngine.Vector3.Angle(dirA, dirB);

        //return angle multiplied with 1 or -1
        return angle * (UnityEngine.Vector3.Dot(axis, UnityEngine.Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
    }
    /// <summary>
    /// Plays the attack clip, starts the cooldown, then polls each frame until the clip passes its
    /// midpoint before releasing the fire.
    /// </summary>
    public virtual System.Collections.IEnumerator Attack()
    {
        this.animAttack = this.animation.CrossFadeQueued("attack", 0.3f, UnityEngine.QueueMode.PlayNow);
        this.rechargeTimer = this.hitTime;
        while (true)
        {
            if (this.animAttack != null && this.animAttack.normalizedTime > 0.5f)
            {
                this.bossFire = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(this._bossFire), this.mouth.position, this.mouth.rotation) as UnityEngine.GameObject;
                // Parenting keeps the fire at the mouth as the boss moves; Die destroys it if it
                // still exists.
                this.bossFire.transform.parent = this._transform;
                // Clearing threatRange lets FixedUpdate resume the chase.
                this.threatRange = false;
                UnityEngine.Object.Destroy(this.bossFire, 3);
                this.audio.clip = this.fireClip;
                this.audio.Play();
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Damage entry point; the hit time restarts the health bar window, and the punch-scale effect
    /// plays only if the boss survives.
    /// </summary>
    public virtual void AddForze(float damage)
    {
        this.controlTime = UnityEngine.Time.time;
        this.health -= damage;
        if (this.health > 0)
            iTween.PunchScale(this.gameObject, new UnityEngine.Vector3(1.2f, 1.2f, 1.2f), 1);
    }
    /// <summary>
    /// Runs its body once; the 0.5 s wait lets the death animation and sound begin before the
    /// explosion and loot appear.
    /// </summary>
    public virtual System.Collections.IEnumerator Die()
    {
        if (!this.isDied)
        {
            this.isDied = true;
            if (this.bossFire)
                UnityEngine.Object.Destroy(this.bossFire);
            // A kinematic body and disabled collider stop physics and further hits during the
            // death animation.
            this.rigidbody.isKinematic = true;
            this.collider.enabled = false;
            this.animation.CrossFade("die");
            this.audio.clip = UnityEngine.Resources.Load("Sounds/bossdie") as UnityEngine.AudioClip;
            this.audio.Play();
            yield return new UnityEngine.WaitForSeconds(0.5f);
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Bomb"), this.transform.position, UnityEngine.Quaternion.identity), 1.5f);
            // The object goes half a second later, and the rest of this coroutine runs without
            // yielding, so all loot spawns first.
            UnityEngine.Object.Destroy(this.gameObject, 0.5f);
            // Integer Random.Range excludes its maximum, so 0 to 5 Kopek1 drop; the next loops
            // give 0 to 3 Kopek2, 0 to 2 Kopek3 and 0 to 1 Kopek4.
            int rand = UnityEngine.Random.Range(0, 6);
            while (rand > 0)
            {
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Kopek1"), this.transform.position + new UnityEngine.Vector3(0, 1, 0), UnityEngine.Quaternion.identity);
                rand--;
            }
            rand = UnityEngine.Random.Range(0, 4);
            while (rand > 0)
            {
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Kopek2"), this.transform.position + new UnityEngine.Vector3(0, 1, 0), UnityEngine.Quaternion.identity);
                rand--;
            }
            rand = UnityEngine.Random.Range(0, 3);
            while (rand > 0)
            {
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Kopek3"), this.transform.position + new UnityEngine.Vector3(0, 1, 0), UnityEngine.Quaternion.identity);
                rand--;
            }
            rand = UnityEngine.Random.Range(0, 2);
            while (rand > 0)
            {
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Kopek4"), this.transform.position + new UnityEngine.Vector3(0, 1, 0), UnityEngine.Quaternion.identity);
                rand--;
            }
            rand = UnityEngine.Random.Range(0, 1);
            while (rand > 0)
            {
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Kopek5"), this.transform.position + new UnityEngine.Vector3(0, 1, 0), UnityEngine.Quaternion.identity);
                rand--;
            }
            UnityEngine.GameObject kopek = null;
            // Each of the four pickups below drops independently with a 50% chance and is tossed
            // upward with a small random sideways push.
            if (UnityEngine.Random.value >= 0.5f)
            {
                kopek = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Vida"), this.transform.position + new UnityEngine.Vector3(0, 3, 0), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                kopek.rigidbody.AddForce(new UnityEngine.Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 2, UnityEngine.Random.Range(0.5f, 1)) * 100);
            }
            if (UnityEngine.Random.value >= 0.5f)
            {
                kopek = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Shield"), this.transform.position + new UnityEngine.Vector3(0, 3, 0), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                kopek.rigidbody.AddForce(new UnityEngine.Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 2, UnityEngine.Random.Range(0.5f, 1)) * 100);
            }
            if (UnityEngine.Random.value >= 0.5f)
            {
                kopek = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Hammer"), this.transform.position + new UnityEngine.Vector3(0, 3, 0), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                kopek.rigidbody.AddForce(new UnityEngine.Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 2, UnityEngine.Random.Range(0.5f, 1)) * 100);
            }
            if (UnityEngine.Random.value >= 0.5f)
            {
                kopek = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("SuperHit"), this.transform.position + new UnityEngine.Vector3(0, 3, 0), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                kopek.rigidbody.AddForce(new UnityEngine.Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 2, UnityEngine.Random.Range(0.5f, 1)) * 100);
            }
        }
    }
    public virtual void OnCollisionEnter(UnityEngine.Collision col)
    {
        // Touching the object named Patalok drops the boss to three units below that object's y
        // and puts its body to sleep.
        if (col.collider.name == "Patalok")
        {
            UnityEngine.Vector3 position = this.transform.position;
            position.y = col.transform.position.y - 3;
            this.transform.position = position;
            this.rigidbody.Sleep();
        }
    }
    /// <summary>
    /// Runs on any destruction of this object, including the delayed Destroy in Die, and updates
    /// the shared enemy counters.
    /// </summary>
    public virtual void OnDestroy()
    {
        GlobalVars.enemies--;
        GlobalVars.enemiesInArea--;
        GlobalVars.dragonsKilled++;
    }
}
