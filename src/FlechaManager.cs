/*
 * Once a second, starting after one second, shows or hides flecha to match GlobalVars.banali1,
 * acting only on a mismatch.
 */
using UnityEngine;

[System.Serializable]
public class FlechaManager : MonoBehaviour {
  public GameObject flecha;
  
  public virtual void Start() {
    InvokeRepeating("Manage", 1, 1);
  }
  
  public virtual void Manage() {
    if(!GlobalVars.banali1 && flecha.active) flecha.SetActiveRecursively(false);
    else if(GlobalVars.banali1 && !flecha.active) flecha.SetActiveRecursively(true);
  }
}
