using System;

public class PickUpBanali : UnityEngine.MonoBehaviour
{
    public float fallingTime;
    public PickUpBanali()
    {
    }
    public virtual void Update()
    {
        ((UnityEngine.Component) this).transform.Rotate(UnityEngine.Vector3.up*UnityEngine.Time.deltaTime*200f);
        this.fallingTime -= UnityEngine.Time.deltaTime;
        if (!(this.fallingTime>=0))
        {
            if ((((UnityEngine.Component) this).rigidbody.useGravity))
            {
                ((UnityEngine.Component) this).rigidbody.useGravity = false;
                ((UnityEngine.Component) this).rigidbody.isKinematic = true;
                ((UnityEngine.Component) this).collider.isTrigger = true;
            }
        }
    }

    public virtual System.Collections.IEnumerator Action()
    {
        ((UnityEngine.Component) this).gameObject.tag = "Untagged";
        UnityEngine.Transform player = PlayerMovementMotor._transform;
        GlobalVars.banali1 = true;
        ((UnityEngine.Component) this).collider.enabled = false;
        iTween.MoveTo(((UnityEngine.Component) this).gameObject, player.position + new UnityEngine.Vector3(0f, 0.5f, 0f), 0.75f);
        iTween.ScaleTo(((UnityEngine.Component) this).gameObject, UnityEngine.Vector3.zero, 0.75f);
        ((UnityEngine.Component) player).SendMessage("AudioManager", (object) "pickup");
        yield return new UnityEngine.WaitForSeconds(1f);
        UnityEngine.Object.Destroy((UnityEngine.Object) ((UnityEngine.Component) this).gameObject);
    }

    public virtual void SetFalling()
    {
        ((UnityEngine.Component) this).rigidbody.useGravity = true;
        ((UnityEngine.Component) this).rigidbody.isKinematic = false;
        ((UnityEngine.Component) this).collider.isTrigger = false;
        this.fallingTime = 2f;
    }
}
