using System;

public class Pausa : UnityEngine.MonoBehaviour
{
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
        ((UnityEngine.Component) UnityEngine.Camera.main).SendMessage("WideScreen", (object) string.Empty);
    }

    public virtual void Start()
    {
        float a = ((UnityEngine.Component) this.resume).transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 b = ((UnityEngine.Component) this.resume).transform.localScale;
        b.y=a;
        ((UnityEngine.Component) this.resume).transform.localScale=b;
        float c = ((UnityEngine.Component) this.restart).transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 d = ((UnityEngine.Component) this.restart).transform.localScale;
        d.y=c;
        ((UnityEngine.Component) this.restart).transform.localScale=d;
        float e = ((UnityEngine.Component) this.home).transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 f = ((UnityEngine.Component) this.home).transform.localScale;
        f.y=e;
        ((UnityEngine.Component) this.home).transform.localScale=f;
        float g = ((UnityEngine.Component) this.music).transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 h = ((UnityEngine.Component) this.music).transform.localScale;
        h.y=g;
        ((UnityEngine.Component) this.music).transform.localScale=h;
        float i = ((UnityEngine.Component) this.sound).transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 j = ((UnityEngine.Component) this.sound).transform.localScale;
        j.y=i;
        ((UnityEngine.Component) this.sound).transform.localScale=j;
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
        int k = -1;
        UnityEngine.Vector3 l = ((UnityEngine.Component) this).transform.position;
        l.y=(float)k;
        ((UnityEngine.Component) this).transform.position=l;
        this.StartCoroutine_Auto(this.ShowButtons());
    }

    public virtual void Update()
    {
        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            if ((this.resume.HitTest(UnityEngine.Input.mousePosition)))
            {
                ((UnityEngine.Component) UnityEngine.Camera.main).SendMessage("UnWideScreen");
                UnityEngine.Object.Destroy((UnityEngine.Object) ((UnityEngine.Component) this).gameObject);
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
                        UnityEngine.Application.LoadLevel(GlobalVars.planetName);
                    }
                    else
                    {
                        if ((this.music.HitTest(UnityEngine.Input.mousePosition)))
                        {
                            if ((System.Math.Abs(GlobalVars.isMusic-1)!=0))
                            {
                                GlobalVars.isMusic = 1;
                                this.music.texture = this.musicOff;
                                UnityEngine.Camera.main.audio.volume = (float) System.Math.Abs(GlobalVars.isMusic-1);
                                UnityEngine.PlayerPrefs.SetInt("isMusic", GlobalVars.isMusic);
                            }
                            else
                            {
                                GlobalVars.isMusic = 0;
                                this.music.texture = this.musicOn;
                                UnityEngine.Camera.main.audio.volume = (float) System.Math.Abs(GlobalVars.isMusic-1);
                                UnityEngine.PlayerPrefs.SetInt("isMusic", GlobalVars.isMusic);
                            }
                        }
                        else
                        {
                            if ((this.sound.HitTest(UnityEngine.Input.mousePosition)))
                            {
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
    public virtual System.Collections.IEnumerator ShowButtons()
    {
        UnityEngine.GameObject resume = ((UnityEngine.Component) this.resume).gameObject;
        Boo.Lang.Hash resumeParams = new Boo.Lang.Hash();
        resumeParams.Add("y", (object)0.5f);
        resumeParams.Add("time", (object)1);
        iTween.MoveTo(resume, (System.Collections.Hashtable)resumeParams);
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.GameObject restart = ((UnityEngine.Component) this.restart).gameObject;
        Boo.Lang.Hash restartParams = new Boo.Lang.Hash();
        restartParams.Add("y", (object)0.5f);
        restartParams.Add("time", (object)1);
        iTween.MoveTo(restart, (System.Collections.Hashtable)restartParams);
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.GameObject home = ((UnityEngine.Component) this.home).gameObject;
        Boo.Lang.Hash homeParams = new Boo.Lang.Hash();
        homeParams.Add("y", (object)0.5f);
        homeParams.Add("time", (object)1);
        iTween.MoveTo(home, (System.Collections.Hashtable)homeParams);
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.GameObject music = ((UnityEngine.Component) this.music).gameObject;
        Boo.Lang.Hash musicParams = new Boo.Lang.Hash();
        musicParams.Add("y", (object)0.5f);
        musicParams.Add("time", (object)1);
        iTween.MoveTo(music, (System.Collections.Hashtable)musicParams);
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.GameObject sound = ((UnityEngine.Component) this.sound).gameObject;
        Boo.Lang.Hash soundParams = new Boo.Lang.Hash();
        soundParams.Add("y", (object)0.5f);
        soundParams.Add("time", (object)1);
        iTween.MoveTo(sound, (System.Collections.Hashtable)soundParams);
    }
}
