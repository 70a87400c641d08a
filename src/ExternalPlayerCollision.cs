/*
 * Relays hits from a child trigger to its parent: a FireBall-tagged collider, or one whose parent
 * is tagged Marti, calls GetHitted with 300.
 */
using UnityEngine;

[System.Serializable]
public class ExternalPlayerCollision : MonoBehaviour {
  public virtual void OnTriggerEnter(Collider col) {
    if(col.tag == "FireBall") transform.parent.gameObject.SendMessage("GetHitted", 300);
    else if(col.transform.parent != null && col.transform.parent.tag == "Marti")
      transform.parent.gameObject.SendMessage("GetHitted", 300);
  }
}
