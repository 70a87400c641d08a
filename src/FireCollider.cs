/*
 * Damages Player-tagged objects entering a box trigger that grows forward after spawn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FireCollider : MonoBehaviour {
  public int damage = 50;
  private BoxCollider col;
  
  public virtual void Start() {
    col = (BoxCollider) gameObject.GetComponent(typeof(BoxCollider));
    StartCoroutine("SetCollider");
  }
  
  /// <summary>
  /// Each second center.z rises by 1 and size.z by 2, so the back face stays put and the front
  /// advances 2 units per second until center.z reaches 0.
  /// </summary>
  public virtual IEnumerator SetCollider() {
    while(col.center.z < 0) {
      var center = col.center;
      center.z += Time.deltaTime;
      col.center = center;
      var size = col.size;
      size.z += Time.deltaTime * 2;
      col.size = size;
      yield return null;
    }
  }
  
  public virtual void OnTriggerEnter(Collider col) {
    if(col.tag == "Player") col.gameObject.SendMessage("GetHitted", damage);
  }
}
