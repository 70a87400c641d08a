/*
 * Sets the music volume to 0 when GlobalVars.isMusic is 1 and to 1 otherwise, changing it only
 * from the opposite extreme.
 */
using UnityEngine;

[System.Serializable]
public class FondMusic : MonoBehaviour {
  public virtual void Update() {
    if(Mathf.Abs(GlobalVars.isMusic - 1) != 0 && this.audio.volume == 0)
      this.audio.volume = 1;
    else if(Mathf.Abs(GlobalVars.isMusic - 1) == 0 && this.audio.volume == 1)
      this.audio.volume = 0;
  }
}
