/*
 * Plays the player's sounds from one AudioSource. A looping coroutine picks run or idle clips from
 * the CharacterController's horizontal speed, and AudioManager plays named one-shot effects. The
 * shared yieldTime field links them: both set it to the length of the clip they start, and Manager
 * starts no new run or idle clip until it has counted down to zero. Update keeps the volume in
 * step with GlobalVars.isSound, where 1 means off.
 */
using System;

public class PlayerAudioManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip run;
    public UnityEngine.AudioClip hit;
    public UnityEngine.AudioClip land;
    public UnityEngine.AudioClip jump;
    public UnityEngine.AudioClip djump;
    public UnityEngine.AudioClip die;
    public UnityEngine.AudioClip idle;
    public UnityEngine.AudioClip power;
    public UnityEngine.AudioClip superPower;
    public UnityEngine.AudioClip hitted;
    public UnityEngine.AudioClip pickup;
    public UnityEngine.AudioClip heart;
    public UnityEngine.AudioClip poison;
    public UnityEngine.AudioClip banali;
    private UnityEngine.CharacterController controller;
    private PlayerMovementMotor playerMovement;
    private float yieldTime;
    private UnityEngine.AudioClip teleportClip;
    public PlayerAudioManager()
    {
    }
    public virtual void Start()
    {
        this.controller = ((UnityEngine.CharacterController) this.GetComponent(typeof(UnityEngine.CharacterController)));
        this.playerMovement = ((PlayerMovementMotor) this.GetComponent(typeof(PlayerMovementMotor)));
        this.teleportClip = (UnityEngine.AudioClip) UnityEngine.Resources.Load("Sounds/teleport", typeof(UnityEngine.AudioClip));
        this.StartCoroutine("Manager");
    }

    public virtual void Update()
    {
        // Volume is switched only when it is exactly 0 or 1, so any other volume set elsewhere is
        // left alone.
        if ((System.Math.Abs(GlobalVars.isSound-1)!=0)&&this.audio.volume==0)
        {
            this.audio.volume = 1f;
        }
        else
        {
            if ((System.Math.Abs(GlobalVars.isSound-1)==0)&&this.audio.volume==1)
            {
                this.audio.volume = 0f;
            }
        }
    }
    public virtual System.Collections.IEnumerator Manager()
    {
        float moveSpeed = default(float);
        for (;;)
        {
            // While GlobalVars.inAction is true, no loop clip is started, but yieldTime still
            // counts down below.
            if (!(GlobalVars.inAction))
            {
                // Only horizontal speed counts, so vertical movement from falling or jumping never
                // selects the run clip.
                moveSpeed = new UnityEngine.Vector3(this.controller.velocity.x, 0f, this.controller.velocity.z).magnitude;
                if ((this.controller.isGrounded))
                {
                    // Grounded above 1 unit/s plays run, otherwise idle; airborne always plays
                    // idle. Each waits until the previous clip's time is used up.
                    if (!(moveSpeed<=1)&&(!(this.yieldTime>0)))
                    {
                        this.audio.clip = this.run;
                        this.audio.Play();
                        this.yieldTime = this.run.length;
                    }
                    else
                    {
                        if ((!(moveSpeed>1)&&!(this.yieldTime>0)))
                        {
                            this.audio.clip = this.idle;
                            this.audio.Play();
                            this.yieldTime = this.idle.length;
                        }
                    }
                }
                else
                {
                    if ((!(this.yieldTime>0)))
                    {
                        this.audio.clip = this.idle;
                        this.audio.Play();
                        this.yieldTime = this.idle.length;
                    }
                }
            }
            // Example: after a 0.5 s clip at 60 frames per second, yieldTime falls by about 0.0167
            // each frame, so the next clip starts about 30 frames later.
            this.yieldTime -= UnityEngine.Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Plays the run clip and finishes after its length without touching yieldTime.
    /// </summary>
    public virtual System.Collections.IEnumerator Run()
    {
        this.audio.clip = this.run;
        this.audio.Play();
        yield return new UnityEngine.WaitForSeconds(this.run.length);
    }

    /// <summary>
    /// Receives SendMessage calls such as PickUpBanali's pickup. Each known name plays its clip as
    /// a one-shot and sets yieldTime to the clip's length so Manager holds off the loop. heart
    /// leaves yieldTime alone, reborn uses the teleport clip loaded in Start, and unknown names do
    /// nothing.
    /// </summary>
    public virtual void AudioManager(string clip)
    {
        if ((clip == "jump"))
        {
            this.yieldTime = this.jump.length;
            this.audio.PlayOneShot(this.jump);
            return;
        }
        if ((clip == "djump"))
        {
            this.yieldTime = this.djump.length;
            this.audio.PlayOneShot(this.djump);
            return;
        }
        if ((clip == "land"))
        {
            this.yieldTime = this.land.length;
            this.audio.PlayOneShot(this.land);
            return;
        }
        if ((clip == "die"))
        {
            this.yieldTime = this.die.length;
            this.audio.PlayOneShot(this.die);
            return;
        }
        if ((clip == "hit"))
        {
            this.yieldTime = this.hit.length;
            this.audio.PlayOneShot(this.hit);
            return;
        }
        if ((clip == "power"))
        {
            this.yieldTime = this.power.length;
            this.audio.PlayOneShot(this.power);
            return;
        }
        if ((clip == "superpower"))
        {
            this.yieldTime = this.superPower.length;
            this.audio.PlayOneShot(this.superPower);
            return;
        }
        if ((clip == "hitted"))
        {
            this.yieldTime = this.hitted.length;
            this.audio.PlayOneShot(this.hitted);
            return;
        }
        if ((clip == "pickup"))
        {
            this.yieldTime = this.pickup.length;
            this.audio.PlayOneShot(this.pickup);
            return;
        }
        if ((clip == "heart"))
        {
            this.audio.PlayOneShot(this.heart);
            return;
        }
        if ((clip == "poison"))
        {
            this.yieldTime = this.poison.length;
            this.audio.PlayOneShot(this.poison);
            return;
        }
        if ((clip == "banali"))
        {
            this.yieldTime = this.banali.length;
            this.audio.PlayOneShot(this.banali);
            return;
        }
        if ((clip == "reborn"))
        {
            this.yieldTime = this.teleportClip.length;
            this.audio.PlayOneShot(this.teleportClip);
        }
    }
}
