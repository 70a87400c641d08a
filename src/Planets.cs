using System;
using UnityEngine;

public class Planets : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject jungull;
    public UnityEngine.GameObject magmull;
    public UnityEngine.GUITexture next;
    public UnityEngine.GUITexture back;
    public UnityEngine.Texture snext;
    public UnityEngine.Texture bnext;
    public UnityEngine.Texture sback;
    public UnityEngine.Texture bback;
    private string selected;
    private string planet;
    private UnityEngine.Vector3 jungullScale;
    private UnityEngine.Vector3 magmullScale;
    private UnityEngine.AudioClip knopka;
    private UnityEngine.AudioClip click;
    public Planets()
    {
    }
    public virtual void Start()
    {
        float a = ((UnityEngine.Component) this.next).transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 b = ((UnityEngine.Component) this.next).transform.localScale;
        b.y=a;
        ((UnityEngine.Component) this.next).transform.localScale=b;
        float c = ((UnityEngine.Component) this.back).transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 d = ((UnityEngine.Component) this.back).transform.localScale;
        d.y=c;
        ((UnityEngine.Component) this.back).transform.localScale=d;
        this.jungullScale = this.jungull.transform.localScale;
        this.magmullScale = this.magmull.transform.localScale;
        this.selected = UnityEngine.PlayerPrefs.GetString("silibili");
        this.planet = UnityEngine.PlayerPrefs.GetString("planet");
        if ((this.selected == "Sili"))
        {
            this.jungull.guiTexture.texture = UnityEngine.Resources.Load("Menu/s_jungull") as UnityEngine.Texture;
            if ((UnityEngine.PlayerPrefs.GetInt("LastLevelLava")>0))
            {
                this.magmull.guiTexture.texture = UnityEngine.Resources.Load("Menu/s_magmull") as UnityEngine.Texture;
            }
            else
            {
                this.magmull.guiTexture.texture = UnityEngine.Resources.Load("Menu/can_magmull") as UnityEngine.Texture;
                UnityEngine.Color e = this.magmull.guiTexture.color;
                e.a=0.2f;
                this.magmull.guiTexture.color=e;
            }
            if ((this.planet == "Jungull"))
            {
                this.next.texture = this.snext;
                UnityEngine.Color f = this.next.color;
                f.a=0.5f;
                this.next.color=f;
                this.jungull.transform.localScale=this.jungull.transform.localScale*1.13f;
            }
            else
            {
                if ((this.planet == "Magmull"))
                {
                    this.next.texture = this.snext;
                    UnityEngine.Color g = this.next.color;
                    g.a=0.5f;
                    this.next.color=g;
                    this.magmull.transform.localScale=this.magmull.transform.localScale*1.13f;
                }
                else
                {
                    UnityEngine.Color h = this.next.color;
                    h.a=0.2f;
                    this.next.color=h;
                }
            }
            this.back.texture = this.sback;
            UnityEngine.Color i = this.back.color;
            i.a=0.5f;
            this.back.color=i;
        }
        else
        {
            if ((this.selected == "Bili"))
            {
                this.jungull.guiTexture.texture = UnityEngine.Resources.Load("Menu/b_jungull") as UnityEngine.Texture;
                if ((UnityEngine.PlayerPrefs.GetInt("LastLevelLava")>0))
                {
                    this.magmull.guiTexture.texture = UnityEngine.Resources.Load("Menu/b_magmull") as UnityEngine.Texture;
                }
                else
                {
                    this.magmull.guiTexture.texture = UnityEngine.Resources.Load("Menu/can_magmull") as UnityEngine.Texture;
                    UnityEngine.Color j = this.magmull.guiTexture.color;
                    j.a=0.2f;
                    this.magmull.guiTexture.color=j;
                }
                if ((this.planet == "Jungull"))
                {
                    this.next.texture = this.bnext;
                    UnityEngine.Color k = this.next.color;
                    k.a=0.5f;
                    this.next.color=k;
                    this.jungull.transform.localScale=this.jungull.transform.localScale*1.13f;
                }
                else
                {
                    if ((this.planet == "Magmull"))
                    {
                        this.next.texture = this.bnext;
                        UnityEngine.Color l = this.next.color;
                        l.a=0.5f;
                        this.next.color=l;
                        this.magmull.transform.localScale=this.magmull.transform.localScale*1.13f;
                    }
                    else
                    {
                        UnityEngine.Color m = this.next.color;
                        m.a=0.2f;
                        this.next.color=m;
                    }
                }
                this.back.texture = this.bback;
                UnityEngine.Color n = this.back.color;
                n.a=0.5f;
                this.back.color=n;
            }
        }
        this.click = UnityEngine.Resources.Load("Sounds/click") as UnityEngine.AudioClip;
        this.knopka = UnityEngine.Resources.Load("Sounds/knopka") as UnityEngine.AudioClip;
        if ((System.Math.Abs(GlobalVars.isSound-1)!=0))
        {
            ((UnityEngine.Component) this).audio.volume = 1f;
        }
        else
        {
            if ((System.Math.Abs(GlobalVars.isSound-1)==0))
            {
                ((UnityEngine.Component) this).audio.volume = 0f;
            }
        }
    }

    public virtual void Update()
    {
        if (BannerSysVars.loadedBanner)
        {
            return;
        }
        if ((UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)))
        {
            UnityEngine.Application.LoadLevel("SiliBili");
        }
        if ((UnityEngine.Input.GetMouseButtonDown(0)))
        {
            if ((this.jungull.guiTexture.HitTest(UnityEngine.Input.mousePosition)&&this.planet != "Jungull"))
            {
                iTween.ScaleTo(this.jungull, this.jungull.transform.localScale*1.13f, 0.5f);
                iTween.ScaleTo(this.magmull, this.magmullScale, 0.5f);
                this.planet = "Jungull";
                if ((this.selected == "Sili"))
                {
                    this.next.texture = this.snext;
                }
                else
                {
                    this.next.texture = this.bnext;
                }
                UnityEngine.Color a = this.next.color;
                a.a=0.5f;
                this.next.color=a;
                ((UnityEngine.Component) this).audio.PlayOneShot(this.knopka);
                return;
            }
            if ((this.magmull.guiTexture.HitTest(UnityEngine.Input.mousePosition)&&(this.planet != "Magmull"&&!(this.magmull.guiTexture.color.a<0.5f))))
            {
                iTween.ScaleTo(this.magmull, this.magmull.transform.localScale*1.13f, 0.5f);
                iTween.ScaleTo(this.jungull, this.jungullScale, 0.5f);
                this.planet = "Magmull";
                if ((this.selected == "Sili"))
                {
                    this.next.texture = this.snext;
                }
                else
                {
                    this.next.texture = this.bnext;
                }
                UnityEngine.Color b = this.next.color;
                b.a=0.5f;
                this.next.color=b;
                ((UnityEngine.Component) this).audio.PlayOneShot(this.knopka);
                return;
            }
            if ((this.selected != string.Empty&&(this.next.HitTest(UnityEngine.Input.mousePosition)&&(!(this.next.color.a<0.5f)))))
            {
                UnityEngine.PlayerPrefs.SetString("planet", this.planet);
                GlobalVars.planetName = this.planet;
                ((UnityEngine.Component) this).audio.PlayOneShot(this.click);
                UnityEngine.Application.LoadLevel(this.planet);
                return;
            }
            if ((this.back.HitTest(UnityEngine.Input.mousePosition)))
            {
                ((UnityEngine.Component) this).audio.PlayOneShot(this.click);
                UnityEngine.Application.LoadLevel("SiliBili");
                return;
            }
            if ((this.jungull.guiTexture.HitTest(UnityEngine.Input.mousePosition)&&this.planet == "Jungull"))
            {
                GlobalVars.planetName = this.planet;
                ((UnityEngine.Component) this).audio.PlayOneShot(this.click);
                UnityEngine.Application.LoadLevel(this.planet);
            }
            else
            {
                if ((this.magmull.guiTexture.HitTest(UnityEngine.Input.mousePosition)&&(this.planet == "Magmull"&&!(this.magmull.guiTexture.color.a<0.5f))))
                {
                    GlobalVars.planetName = this.planet;
                    ((UnityEngine.Component) this).audio.PlayOneShot(this.click);
                    UnityEngine.Application.LoadLevel(this.planet);
                }
            }
        }
    }
}
