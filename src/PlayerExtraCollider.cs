/// <summary>
/// When a collider tagged Monster enters this trigger, asks the parent object's components to run
/// SetMoveSpeed.
/// </summary>
public class PlayerExtraCollider : UnityEngine.MonoBehaviour
{
    public PlayerExtraCollider()
    {
    }
    public virtual void OnTriggerEnter(UnityEngine.Collider col)
    {
        if ((col.tag == "Monster"))
        {
            this.transform.parent.gameObject.SendMessage("SetMoveSpeed");
        }
    }
}
