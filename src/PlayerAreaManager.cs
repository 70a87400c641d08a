/// <summary>
/// Keeps GlobalVars.enemiesInArea as a running count of colliders tagged Monster inside this
/// trigger, adding one on enter and subtracting one on exit.
/// </summary>
public class PlayerAreaManager : UnityEngine.MonoBehaviour
{
    public PlayerAreaManager()
    {
    }
    public virtual void Awake()
    {
    }

    public virtual void OnTriggerEnter(UnityEngine.Collider col)
    {
        if ((col.tag == "Monster"))
        {
            GlobalVars.enemiesInArea++;
        }
    }

    public virtual void OnTriggerExit(UnityEngine.Collider col)
    {
        if ((col.tag == "Monster"))
        {
            GlobalVars.enemiesInArea--;
        }
    }
}
