/*
 * Collects a stone pickup when its Action coroutine runs. It records the object's name in
 * GlobalVars.pickedQar, plays a pickup sound, flies and shrinks toward the player, and decrements
 * GlobalVars.qarCount, setting AllStonesPicked at zero or below.
 */
using System;

public class PickUpQar : UnityEngine.MonoBehaviour
{
    public PickUpQar()
    {
    }
    public virtual System.Collections.IEnumerator Action()
    {
        // A non-empty pickedQar means a stone is already held, so further pickups are refused.
        if ((GlobalVars.pickedQar != string.Empty))
        {
            yield break;
        }
        this.gameObject.tag = "Untagged";
        UnityEngine.Transform player = UnityEngine.GameObject.FindWithTag("Player").transform;
        this.gameObject.AddComponent(typeof(UnityEngine.AudioSource));
        GlobalVars.pickedQar = this.gameObject.name;
        this.collider.enabled = false;
        // isSound 1 means sound off, so the new source is muted.
        if ((System.Math.Abs(GlobalVars.isSound-1)==0))
        {
            this.audio.volume = 0f;
        }
        this.audio.PlayOneShot(UnityEngine.Resources.Load("Sounds/pickup") as UnityEngine.AudioClip);
        iTween.MoveTo(this.gameObject, player.position + new UnityEngine.Vector3(0f, 0.5f, 0f), 0.75f);
        iTween.ScaleTo(this.gameObject, UnityEngine.Vector3.zero, 0.75f);
        GlobalVars.qarCount--;
        if ((GlobalVars.qarCount<=0))
        {
            GlobalVars.action = "AllStonesPicked";
        }
        yield return new UnityEngine.WaitForSeconds(1f);
    }
}
