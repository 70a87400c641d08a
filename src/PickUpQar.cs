using System;

public class PickUpQar : UnityEngine.MonoBehaviour
{
    public PickUpQar()
    {
    }
    public virtual System.Collections.IEnumerator Action()
    {
        if ((GlobalVars.pickedQar != string.Empty))
        {
            yield break;
        }
        ((UnityEngine.Component) this).gameObject.tag = "Untagged";
        UnityEngine.Transform player = ((UnityEngine.GameObject) UnityEngine.GameObject.FindWithTag("Player")).transform;
        ((UnityEngine.Component) this).gameObject.AddComponent(typeof(UnityEngine.AudioSource));
        GlobalVars.pickedQar = ((UnityEngine.Object) ((UnityEngine.Component) this).gameObject).name;
        ((UnityEngine.Component) this).collider.enabled = false;
        if ((System.Math.Abs(GlobalVars.isSound-1)==0))
        {
            ((UnityEngine.Component) this).audio.volume = 0f;
        }
        ((UnityEngine.Component) this).audio.PlayOneShot(UnityEngine.Resources.Load("Sounds/pickup") as UnityEngine.AudioClip);
        iTween.MoveTo(((UnityEngine.Component) this).gameObject, player.position + new UnityEngine.Vector3(0f, 0.5f, 0f), 0.75f);
        iTween.ScaleTo(((UnityEngine.Component) this).gameObject, UnityEngine.Vector3.zero, 0.75f);
        GlobalVars.qarCount--;
        if ((GlobalVars.qarCount<=0))
        {
            GlobalVars.action = "AllStonesPicked";
        }
        yield return new UnityEngine.WaitForSeconds(1f);
    }
}
