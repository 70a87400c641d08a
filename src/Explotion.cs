/*
 * Sends AddForze, carrying this object's position, to colliders named Monster entering its
 * trigger.
 */
using UnityEngine;

[System.Serializable]
public class Explotion : MonoBehaviour {
  public virtual void OnTriggerEnter(Collider col) {
    if(col.name == "Monster") col.gameObject.SendMessage("AddForze", transform.position);
  }
}
