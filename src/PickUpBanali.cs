/*
 * Spins a pickup, lets it fall under physics for a short time, then freezes it in place. Action
 * flies it into the player, sets GlobalVars.banali1, plays the player's pickup sound and then
 * destroys it.
 */
using System;

public class PickUpBanali : UnityEngine.MonoBehaviour
{
    public float fallingTime;
    public PickUpBanali()
    {
    }
    public virtual void Update()
    {
        // Turns 200 degrees per second around the up axis, independent of frame rate.
        this.transform.Rotate(UnityEngine.Vector3.up*UnityEngine.Time.deltaTime*200f);
        this.fallingTime -= UnityEngine.Time.deltaTime;
        // Once fallingTime drops below zero, the body is frozen and made a trigger; the useGravity
        // check limits this to once per SetFalling.
        if (!(this.fallingTime>=0))
        {
            if ((this.rigidbody.useGravity))
            {
                this.rigidbody.useGravity = false;
                this.rigidbody.isKinematic = true;
                this.collider.isTrigger = true;
            }
        }
    }

    public virtual System.Collections.IEnumerator Action()
    {
        this.gameObject.tag = "Untagged";
        UnityEngine.Transform player = PlayerMovementMotor._transform;
        GlobalVars.banali1 = true;
        this.collider.enabled = false;
        iTween.MoveTo(this.gameObject, player.position + new UnityEngine.Vector3(0f, 0.5f, 0f), 0.75f);
        iTween.ScaleTo(this.gameObject, UnityEngine.Vector3.zero, 0.75f);
        // Handled by PlayerAudioManager.AudioManager on the player, which plays its pickup clip.
        player.SendMessage("AudioManager", "pickup");
        // Waits past the 0.75 s tweens before destroying.
        yield return new UnityEngine.WaitForSeconds(1f);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void SetFalling()
    {
        this.rigidbody.useGravity = true;
        this.rigidbody.isKinematic = false;
        this.collider.isTrigger = false;
        this.fallingTime = 2f;
    }
}
