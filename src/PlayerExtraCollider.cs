public class PlayerExtraCollider : UnityEngine.MonoBehaviour
{
    public PlayerExtraCollider()
    {
    }
    public virtual void OnTriggerEnter(UnityEngine.Collider col)
    {
        if ((((UnityEngine.Component) col).tag == "Monster"))
        {
            ((UnityEngine.Component) ((UnityEngine.Component) this).transform.parent).gameObject.SendMessage("SetMoveSpeed");
        }
    }
}
