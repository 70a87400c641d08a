/*
 * Shows the average frame rate in a GUIText, refreshed every updateInterval seconds, and disables
 * itself when no GUIText is present.
 */
using UnityEngine;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour {
  public float updateInterval = 0.5f;
  private float accum = 0;
  private int frames = 0;
  private float timeleft;
  
  public virtual void Start() {
    if(!GetComponent<GUIText>()) {
      print ("FramesPerSecond needs a GUIText component!");
      enabled = false;
    } else timeleft = updateInterval;
  }

  public virtual void Update() {
    timeleft -= Time.deltaTime;
    // Each frame adds an instantaneous rate: at 60 frames per second with timeScale 1 every sample
    // is 60, so the shown average is 60.00.
    accum += Time.timeScale/Time.deltaTime;
    ++frames;
    if( timeleft <= 0.0f ) {
      GetComponent<GUIText>().text = string.Empty + (accum / frames).ToString("f2");
      timeleft = updateInterval;
      accum = 0;
      frames = 0;
    }
  }
}
