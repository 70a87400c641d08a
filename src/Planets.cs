/*
 * Drives a planet selection screen with two planet buttons, Jungull and Magmull, plus next and
 * back buttons. Start restores earlier choices from PlayerPrefs: silibili picks the Sili or Bili
 * art set, LastLevelLava decides whether Magmull is unlocked, and planet preselects and enlarges a
 * planet. A GUITexture alpha below 0.5 marks Magmull or next as disabled, and Update checks it
 * before acting. Clicking an unselected planet selects it, next or a second click on the selected
 * planet loads its scene, and back or Escape loads SiliBili.
 */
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
    /// <summary>
    /// selected holds the art set (Sili or Bili); planet holds the chosen planet name, which is
    /// also the scene name that gets loaded.
    /// </summary>
    private string selected;
    private string planet;
    /// <summary>
    /// Scales taken at Start, before any enlarging, used to shrink a planet back when the other one
    /// is chosen.
    /// </summary>
    private UnityEngine.Vector3 jungullScale;
    private UnityEngine.Vector3 magmullScale;
    private UnityEngine.AudioClip knopka;
    private UnityEngine.AudioClip click;
    public Planets()
    {
    }
    public virtual void Start()
    {
        float nextScaleY = this.next.transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 nextScale = this.next.transform.localScale;
        nextScale.y=nextScaleY;
        this.next.transform.localScale=nextScale;
        float backScaleY = this.back.transform.localScale.y*GlobalVars.whFactor;
        UnityEngine.Vector3 backScale = this.back.transform.localScale;
        backScale.y=backScaleY;
        this.back.transform.localScale=backScale;
        this.jungullScale = this.jungull.transform.localScale;
        this.magmullScale = this.magmull.transform.localScale;
        // GetString returns an empty string for a missing key; then neither art branch runs and
        // Start leaves the planet and button textures unchanged.
        this.selected = UnityEngine.PlayerPrefs.GetString("silibili");
        this.planet = UnityEngine.PlayerPrefs.GetString("planet");
        if ((this.selected == "Sili"))
        {
            this.jungull.guiTexture.texture = UnityEngine.Resources.Load("Menu/s_jungull") as UnityEngine.Texture;
            // A value above 0 unlocks Magmull. Otherwise its locked art gets alpha 0.2, and Update
            // treats it as unselectable because it requires at least 0.5.
            if ((UnityEngine.PlayerPrefs.GetInt("LastLevelLava")>0))
            {
                this.magmull.guiTexture.texture = UnityEngine.Resources.Load("Menu/s_magmull") as UnityEngine.Texture;
            }
            else
            {
                this.magmull.guiTexture.texture = UnityEngine.Resources.Load("Menu/can_magmull") as UnityEngine.Texture;
                UnityEngine.Color magmullColor = this.magmull.guiTexture.color;
                magmullColor.a=0.2f;
                this.magmull.guiTexture.color=magmullColor;
            }
            // A saved planet enables next at alpha 0.5 and enlarges that planet by 1.13, as a
            // click in Update does. With no saved planet, next gets 0.2 and cannot be pressed.
            if ((this.planet == "Jungull"))
            {
                this.next.texture = this.snext;
                UnityEngine.Color nextColor = this.next.color;
                nextColor.a=0.5f;
                this.next.color=nextColor;
                this.jungull.transform.localScale=this.jungull.transform.localScale*1.13f;
            }
            else
            {
                if ((this.planet == "Magmull"))
                {
                    this.next.texture = this.snext;
                    UnityEngine.Color nextColor = this.next.color;
                    nextColor.a=0.5f;
                    this.next.color=nextColor;
                    this.magmull.transform.localScale=this.magmull.transform.localScale*1.13f;
                }
                else
                {
                    UnityEngine.Color nextColor = this.next.color;
                    nextColor.a=0.2f;
                    this.next.color=nextColor;
                }
            }
            this.back.texture = this.sback;
            UnityEngine.Color backColor = this.back.color;
            backColor.a=0.5f;
            this.back.color=backColor;
        }
        else
        {
            // The Bili branch mirrors the Sili one with the b_ textures.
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
                    UnityEngine.Color magmullColor = this.magmull.guiTexture.color;
                    magmullColor.a=0.2f;
                    this.magmull.guiTexture.color=magmullColor;
                }
                if ((this.planet == "Jungull"))
                {
                    this.next.texture = this.bnext;
                    UnityEngine.Color nextColor = this.next.color;
                    nextColor.a=0.5f;
                    this.next.color=nextColor;
                    this.jungull.transform.localScale=this.jungull.transform.localScale*1.13f;
                }
                else
                {
                    if ((this.planet == "Magmull"))
                    {
                        this.next.texture = this.bnext;
                        UnityEngine.Color nextColor = this.next.color;
                        nextColor.a=0.5f;
                        this.next.color=nextColor;
                        this.magmull.transform.localScale=this.magmull.transform.localScale*1.13f;
                    }
                    else
                    {
                        UnityEngine.Color nextColor = this.next.color;
                        nextColor.a=0.2f;
                        this.next.color=nextColor;
                    }
                }
                this.back.texture = this.bback;
                UnityEngine.Color backColor = this.back.color;
                backColor.a=0.5f;
                this.back.color=backColor;
            }
        }
        this.click = UnityEngine.Resources.Load("Sounds/click") as UnityEngine.AudioClip;
        this.knopka = UnityEngine.Resources.Load("Sounds/knopka") as UnityEngine.AudioClip;
        // isSound 1 means sound off; this class sets the volume only here.
        if ((System.Math.Abs(GlobalVars.isSound-1)!=0))
        {
            this.audio.volume = 1f;
        }
        else
        {
            if ((System.Math.Abs(GlobalVars.isSound-1)==0))
            {
                this.audio.volume = 0f;
            }
        }
    }

    public virtual void Update()
    {
        // All input is ignored while BannerSysVars.loadedBanner is true.
        if (BannerSysVars.loadedBanner)
        {
            return;
        }
        if ((UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)))
        {
            UnityEngine.Application.LoadLevel("SiliBili");
        }
        // Checks run in order and each handled case returns, so a click does one thing: select a
        // new planet, else next, else back, else load the planet already selected.
        if ((UnityEngine.Input.GetMouseButtonDown(0)))
        {
            // Selecting Jungull: its target scale is its current scale times 1.13 (1 becomes
            // 1.13), and Magmull tweens back to its Start scale. next gets the set's texture and
            // alpha 0.5, which enables it.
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
                UnityEngine.Color nextColor = this.next.color;
                nextColor.a=0.5f;
                this.next.color=nextColor;
                this.audio.PlayOneShot(this.knopka);
                return;
            }
            // Magmull is selectable only when unlocked, meaning its alpha is 0.5 or more.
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
                UnityEngine.Color nextColor = this.next.color;
                nextColor.a=0.5f;
                this.next.color=nextColor;
                this.audio.PlayOneShot(this.knopka);
                return;
            }
            // next saves the planet to PlayerPrefs so Start can preselect it later, and stores it
            // in GlobalVars.planetName, which Pausa's home button loads.
            if ((this.selected != string.Empty&&(this.next.HitTest(UnityEngine.Input.mousePosition)&&(!(this.next.color.a<0.5f)))))
            {
                UnityEngine.PlayerPrefs.SetString("planet", this.planet);
                GlobalVars.planetName = this.planet;
                this.audio.PlayOneShot(this.click);
                UnityEngine.Application.LoadLevel(this.planet);
                return;
            }
            if ((this.back.HitTest(UnityEngine.Input.mousePosition)))
            {
                this.audio.PlayOneShot(this.click);
                UnityEngine.Application.LoadLevel("SiliBili");
                return;
            }
            // Clicking the planet already selected loads it at once without saving it to
            // PlayerPrefs.
            if ((this.jungull.guiTexture.HitTest(UnityEngine.Input.mousePosition)&&this.planet == "Jungull"))
            {
                GlobalVars.planetName = this.planet;
                this.audio.PlayOneShot(this.click);
                UnityEngine.Application.LoadLevel(this.planet);
            }
            else
            {
                if ((this.magmull.guiTexture.HitTest(UnityEngine.Input.mousePosition)&&(this.planet == "Magmull"&&!(this.magmull.guiTexture.color.a<0.5f))))
                {
                    GlobalVars.planetName = this.planet;
                    this.audio.PlayOneShot(this.click);
                    UnityEngine.Application.LoadLevel(this.planet);
                }
            }
        }
    }
}
