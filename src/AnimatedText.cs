/*
 * Reveals strings one character at a time in the attached GUIText; Start must first turn '|'
 * markers into line breaks.
 */
using UnityEngine;
using System.Collections;

public class AnimatedText : MonoBehaviour {

    public string[] tx;
    public float speed = 0.05f;

    public void Start () {
      if(Screen.width > 1500){
          guiText.fontSize = 60;
      }

        for ( int i = 0 ; i < tx.Length ; i++ ){
            tx[i] = tx[i].Replace("|", "\n");
        }
    }

    public IEnumerator ShowText(int index){
        int i = 0;
        int ln = tx[index].Length;
        guiText.text = "";
        // Shows every prefix up to the full string: "abc" gives "", "a", "ab", "abc", so four
        // steps.
        while(i <= ln){
            guiText.text = tx[index].Substring(0 , i);
            i++;
            yield return new WaitForSeconds(speed);
        }
    }
}
