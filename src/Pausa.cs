/*
 * Runs a pause overlay with five GUITexture buttons: resume, restart, home, music and sound. Awake
 * asks the main camera to switch to its WideScreen view. Start stretches each button vertically,
 * shows the music and sound icons that match the global flags, and starts ShowButtons, which
 * slides the buttons in one after another. Update handles one click per frame and acts on the
 * first button hit: resume undoes the camera change and destroys the overlay, and restart and home
 * load a level. The music and sound toggles flip shared GlobalVars flags and save them to
 * PlayerPrefs, where 1 means off.
 */
using System;

public class Pausa : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// resume through sound are the clickable buttons; the four Texture fields below are the on and
    /// off icons swapped into music and sound.
    /// </summary>
    public UnityEngine.GUITexture resume;
    public UnityEngine.GUITexture restart;
    public UnityEngine.GUITexture home;
    public UnityEngine.GUITexture music;
    public UnityEngine.GUITexture sound;
    public UnityEngine.Texture musicOn;
    public UnityEngine.Texture musicOff;
    public UnityEngine.Texture soundOn;
    public UnityEngine.Texture soundOff;
    public Pausa()
    {
    }
    public virtual void Awake()
    {
        // Paired with the UnWideScreen message sent when resume is clicked; a component on the
        // main camera with a WideScreen method receives it.
        UnityEngine.Camera.main.SendMessage("WideScreen", string.Empty);
    }

    public virtual void Start()
    {
        // Only the Y scale is multiplied by GlobalVars.whFactor, so a factor of 1.2 turns a height
        // of 0.1 into 0.12 and leaves the width as it is. Each button needs the read, change and
        // write back because localScale returns a Vector3 copy.
        float resumeScaleY = this.resume.transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 resumeScale = this.resume.transform.localScale;
        resumeScale.y=resumeScaleY;
        this.resume.transform.localScale=resumeScale;
        float restartScaleY = this.restart.transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 restartScale = this.restart.transform.localScale;
        restartScale.y=restartScaleY;
        this.restart.transform.localScale=restartScale;
        float homeScaleY = this.home.transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 homeScale = this.home.transform.localScale;
        homeScale.y=homeScaleY;
        this.home.transform.localScale=homeScale;
        float musicScaleY = this.music.transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 musicScale = this.music.transform.localScale;
        musicScale.y=musicScaleY;
        this.music.transform.localScale=musicScale;
        float soundScaleY = this.sound.transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 soundScale = this.sound.transform.localScale;
        soundScale.y=soundScaleY;
        this.sound.transform.localScale=soundScale;
        // isMusic is 1 when music is off, so any other value shows the on icon; the same rule
        // holds for isSound below.
        if ((System.Math.Abs(GlobalVars.isMusic-1)!=0))
        {
            this.music.texture = this.musicOn;
        }
        else
        {
            this.music.texture = this.musicOff;
        }
        if ((System.Math.Abs(GlobalVars.isSound-1)!=0))
        {
            this.sound.texture = this.soundOn;
        }
        else
        {
            this.sound.texture = this.soundOff;
        }
        // The overlay's own object is set to y = -1 before ShowButtons slides the buttons to 0.5.
        UnityEngine.Vector3 position = this.transform.position;
        position.y=-1;
        this.transform.position=position;
        this.StartCoroutine_Auto(this.ShowButtons());
    }

    public virtual void Update()
    {
        // The if/else chain handles at most one button per click, checked in the order resume,
        // restart, home, music, sound, so overlapping buttons resolve to the earliest.
        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            if ((this.resume.HitTest(UnityEngine.Input.mousePosition)))
            {
                UnityEngine.Camera.main.SendMessage("UnWideScreen");
                // Destroying the overlay's object also ends its running ShowButtons coroutine.
                UnityEngine.Object.Destroy(this.gameObject);
            }
            else
            {
                if ((this.restart.HitTest(UnityEngine.Input.mousePosition)))
                {
                    UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
                }
                else
                {
                    if ((this.home.HitTest(UnityEngine.Input.mousePosition)))
                    {
                        // Loads the scene named by GlobalVars.planetName, which Planets sets
                        // before it loads a planet.
                        UnityEngine.Application.LoadLevel(GlobalVars.planetName);
                    }
                    else
                    {
                        if ((this.music.HitTest(UnityEngine.Input.mousePosition)))
                        {
                            // Toggle: volume is |isMusic - 1|, so muting (isMusic 1) sets the
                            // camera's audio to 0 and unmuting (isMusic 0) sets it to 1. The new
                            // value is saved under the isMusic key.
                            if ((System.Math.Abs(GlobalVars.isMusic-1)!=0))
                            {
                                GlobalVars.isMusic = 1;
                                this.music.texture = this.musicOff;
                                UnityEngine.Camera.main.audio.volume = System.Math.Abs(GlobalVars.isMusic-1);
                                UnityEngine.PlayerPrefs.SetInt("isMusic", GlobalVars.isMusic);
                            }
                            else
                            {
                                GlobalVars.isMusic = 0;
                                this.music.texture = this.musicOn;
                                UnityEngine.Camera.main.audio.volume = System.Math.Abs(GlobalVars.isMusic-1);
                                UnityEngine.PlayerPrefs.SetInt("isMusic", GlobalVars.isMusic);
                            }
                        }
                        else
                        {
                            if ((this.sound.HitTest(UnityEngine.Input.mousePosition)))
                            {
                                // Only the flag, icon and saved key change here. Other components
                                // read isSound to decide whether to mute, such as
                                // PlayerAudioManager.Update and PickUpQar.
                                if ((System.Math.Abs(GlobalVars.isSound-1)!=0))
                                {
                                    GlobalVars.isSound = 1;
                                    this.sound.texture = this.soundOff;
                                    UnityEngine.PlayerPrefs.SetInt("isSound", GlobalVars.isSound);
                                }
                                else
                                {
                                    GlobalVars.isSound = 0;
                                    this.sound.texture = this.soundOn;
                                    UnityEngine.PlayerPrefs.SetInt("isSound", GlobalVars.isSound);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts a one-second iTween move of each button's y to 0.5 with 0.2 s between starts. The
    /// five begin at 0, 0.2, 0.4, 0.6 and 0.8 s, and the last settles at about 1.8 s.
    /// </summary>
    public virtual System.Collections.IEnumerator ShowButtons()
    {
        UnityEngine.GameObject resume = this.resume.gameObject;
        Boo.Lang.Hash resumeParams = new Boo.Lang.Hash();
        resumeParams.Add("y", 0.5f);
        resumeParams.Add("time", 1);
        iTween.MoveTo(resume, resumeParams);
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.GameObject restart = this.restart.gameObject;
        Boo.Lang.Hash restartParams = new Boo.Lang.Hash();
        restartParams.Add("y", 0.5f);
        restartParams.Add("time", 1);
        iTween.MoveTo(restart, restartParams);
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.GameObject home = this.home.gameObject;
        Boo.Lang.Hash homeParams = new Boo.Lang.Hash();
        homeParams.Add("y", 0.5f);
        homeParams.Add("time", 1);
        iTween.MoveTo(home, homeParams);
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.GameObject music = this.music.gameObject;
        Boo.Lang.Hash musicParams = new Boo.Lang.Hash();
        musicParams.Add("y", 0.5f);
        musicParams.Add("time", 1);
        iTween.MoveTo(music, musicParams);
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.GameObject sound = this.sound.gameObject;
        Boo.Lang.Hash soundParams = new Boo.Lang.Hash();
        soundParams.Add("y", 0.5f);
        soundParams.Add("time", 1);
        iTween.MoveTo(sound, soundParams);
    }
}
