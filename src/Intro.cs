/*
 * Plays the intro movie on startup, loads the music and sound settings into GlobalVars, and one
 * second later loads the SiliBili scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Intro : MonoBehaviour
{
    void Awake()
    {
        // Any input cancels the movie.
        Handheld.PlayFullScreenMovie("Intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    IEnumerator Start()
    {
        // A missing key reads as 0.
        GlobalVars.isMusic=PlayerPrefs.GetInt("isMusic");
        GlobalVars.isSound=PlayerPrefs.GetInt("isSound");

        yield return new WaitForSeconds(1);

        Application.LoadLevel("SiliBili");
    }
}
