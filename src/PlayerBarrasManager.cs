/*
 * Sizes and animates three HUD bars, health, shield and hammer, as GUITexture pixel insets. Awake
 * sets each bar's width from the screen width and records pixels-per-unit factors from the
 * GlobalVars values at that moment, so those values fill a bar. OnEnable runs after Awake and
 * restarts three endless coroutines. Each frame they compute a target width from GlobalVars; a bar
 * grows toward it at 50 pixels per second and shrinks to it at once.
 */
using System;
using UnityEngine;

public class PlayerBarrasManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUITexture healthBar;
    public UnityEngine.GUITexture shieldBar;
    public UnityEngine.GUITexture hammerBar;
    private float maxWidth;
    private float healthFactor;
    private float shieldFactor;
    private float damageFactor;
    private float hammerInitWidth;
    private float healthInitWidth;
    private float shieldInitWidth;
    public PlayerBarrasManager()
    {
    }
    public virtual void Awake()
    {
        this.useGUILayout = false;
        float screenWidth = UnityEngine.Screen.width;
        float screenHeight = UnityEngine.Screen.height;
        float widthFactor = 0.152f;
        // Width-to-height ratio times ten, truncated: 1920x1080 gives 17 and 1280x800 gives 16,
        // both using 0.134, while 1024x768 gives 13 and keeps 0.152.
        int aspect = ((int) (screenWidth/screenHeight*10));
        if ((aspect==16))
        {
            widthFactor = 0.134f;
        }
        else
        {
            if ((aspect==17))
            {
                widthFactor = 0.134f;
            }
        }
        UnityEngine.Rect healthInset = this.healthBar.pixelInset;
        healthInset.width=screenWidth*widthFactor;
        this.healthBar.pixelInset=healthInset;
        UnityEngine.Rect shieldInset = this.shieldBar.pixelInset;
        shieldInset.width=screenWidth*widthFactor;
        this.shieldBar.pixelInset=shieldInset;
        UnityEngine.Rect hammerInset = this.hammerBar.pixelInset;
        hammerInset.width=screenWidth*widthFactor;
        this.hammerBar.pixelInset=hammerInset;
        this.hammerInitWidth = this.hammerBar.pixelInset.width;
        this.healthInitWidth = this.healthBar.pixelInset.width;
        this.shieldInitWidth = this.shieldBar.pixelInset.width;
        // Evaluated as (width / hammerEnergy) * 2. ManageHammer subtracts the initial width, so
        // with W 150 and starting energy 100, energy 100 fills 150 px, 75 gives 75 px and 50 gives
        // 0.
        this.damageFactor = this.hammerBar.pixelInset.width/GlobalVars.hammerEnergy*2;
        this.healthFactor = this.healthBar.pixelInset.width/GlobalVars.health;
        this.shieldFactor = this.shieldBar.pixelInset.width/GlobalVars.shield;
    }
    public virtual System.Collections.IEnumerator ManageHealth()
    {
        for (;;)
        {
            float health = this.healthFactor*GlobalVars.health;
            // Growth is animated at about 0.83 px per frame at 60 frames per second, so 100 to 130
            // px takes about 36 frames. The assignment after the loop snaps to the exact target
            // and also applies any decrease at once.
            while (health>this.healthBar.pixelInset.width)
            {
                float width = this.healthBar.pixelInset.width + UnityEngine.Time.deltaTime*50f;
                UnityEngine.Rect inset = this.healthBar.pixelInset;
                inset.width=width;
                this.healthBar.pixelInset=inset;
                yield return null;
            }
            UnityEngine.Rect endInset = this.healthBar.pixelInset;
            endInset.width=health;
            this.healthBar.pixelInset=endInset;
            yield return null;
        }
    }

    public virtual System.Collections.IEnumerator ManageShield()
    {
        for (;;)
        {
            float shield = this.shieldFactor*GlobalVars.shield;
            while (shield>this.shieldBar.pixelInset.width)
            {
                float width = this.shieldBar.pixelInset.width + UnityEngine.Time.deltaTime*50f;
                UnityEngine.Rect inset = this.shieldBar.pixelInset;
                inset.width=width;
                this.shieldBar.pixelInset=inset;
                yield return null;
            }
            UnityEngine.Rect endInset = this.shieldBar.pixelInset;
            endInset.width=shield;
            this.shieldBar.pixelInset=endInset;
            yield return null;
        }
    }

    public virtual System.Collections.IEnumerator ManageHammer()
    {
        for (;;)
        {
            float hammer = this.damageFactor*GlobalVars.hammerEnergy - this.hammerInitWidth;
            while (hammer>this.hammerBar.pixelInset.width)
            {
                float width = this.hammerBar.pixelInset.width + UnityEngine.Time.deltaTime*50f;
                UnityEngine.Rect inset = this.hammerBar.pixelInset;
                inset.width=width;
                this.hammerBar.pixelInset=inset;
                yield return null;
            }
            UnityEngine.Rect endInset = this.hammerBar.pixelInset;
            endInset.width=hammer;
            this.hammerBar.pixelInset=endInset;
            yield return null;
        }
    }

    public virtual void OnEnable()
    {
        // Disabling a component does not stop its coroutines, so stopping first keeps re-enabling
        // from running two copies of each loop.
        this.StopAllCoroutines();
        this.StartCoroutine("ManageHammer");
        this.StartCoroutine("ManageHealth");
        this.StartCoroutine("ManageShield");
    }
}
