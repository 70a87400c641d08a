/*
 * Spawns projectile prefabs at this object's position on a fixed delay, picking a random lane
 * along world z each time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FireBallManager : MonoBehaviour {
  public int balls = 3;
  public float lifeTime = 1.0f;
  public float margin = 2.5f;
  public float delay = 1.0f;
  public bool palma = false;
  private bool isInvoking = false;
  
  /// <summary>
  /// Setup(true) starts the loop only once, guarded by isInvoking; Setup(false) stops every
  /// coroutine on this component.
  /// </summary>
  public virtual void Setup(bool enable) {
    if(enable && !isInvoking) {
      isInvoking = true;
      StartCoroutine("Manage");
    }
    else if(!enable) {
      isInvoking = false;
      StopAllCoroutines();
    }
  }
  
  public virtual void Start() {
    // Palma spawners and spawners with zero balls start by themselves; the rest wait for Setup.
    if(palma || balls == 0)
      StartCoroutine("Manage");
  }
  
  public virtual IEnumerator Manage() {
    var rand = 0;
    for(;;) {
      // The integer range excludes balls, so 3 balls with margin 2.5 gives an offset of 0, 2.5 or
      // 5; zero balls gives 0.
      rand = Random.Range(0, balls);
      if(palma) Destroy(Instantiate(Resources.Load("Palmaball"), transform.position + new Vector3(0, 0, rand * margin), Quaternion.identity), lifeTime);
      else if(balls > 0) Destroy(Instantiate(Resources.Load("Fireball"), transform.position + new Vector3(0, 0, rand * margin), Quaternion.identity), lifeTime);
      else Destroy(Instantiate(Resources.Load("FireBallBig"), transform.position + new Vector3(0, 0, rand * margin), Quaternion.identity), lifeTime);
      yield return new WaitForSeconds(delay);
    }
  }
}
