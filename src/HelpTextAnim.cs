/*
 * When it starts, moves the object to (0.5, 0.5) over 2 s, then moves it to x = -2 while scaling
 * it by 2 in x and 0.5 in y.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HelpTextAnim : MonoBehaviour
{
    void Start(){
        StartCoroutine("Move");
    }

    IEnumerator Move(){
        iTween.MoveTo(gameObject,new Vector3(0.5f,0.5f,0),2);
        yield return new WaitForSeconds(2);
        iTween.MoveTo(gameObject,new Vector3(-2,0.5f,0),2);
        iTween.ScaleBy(gameObject, new Vector3(2f,0.5f,0), 0.3f);
    }
}
