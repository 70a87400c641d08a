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
        ((UnityEngine.Component) this).useGUILayout = false;
        float a = UnityEngine.Screen.width;
        float b = UnityEngine.Screen.height;
        float c = 0.152f;
        int d = ((int) (a/b*10));
        if ((d==16))
        {
            c = 0.134f;
        }
        else
        {
            if ((d==17))
            {
                c = 0.134f;
            }
        }
        float e = a*c;
        UnityEngine.Rect f = this.healthBar.pixelInset;
        f.width=e;
        this.healthBar.pixelInset=f;
        float g = a*c;
        UnityEngine.Rect h = this.shieldBar.pixelInset;
        h.width=g;
        this.shieldBar.pixelInset=h;
        float i = a*c;
        UnityEngine.Rect j = this.hammerBar.pixelInset;
        j.width=i;
        this.hammerBar.pixelInset=j;
        this.hammerInitWidth = this.hammerBar.pixelInset.width;
        this.healthInitWidth = this.healthBar.pixelInset.width;
        this.shieldInitWidth = this.shieldBar.pixelInset.width;
        this.damageFactor = this.hammerBar.pixelInset.width/GlobalVars.hammerEnergy*2;
        this.healthFactor = this.healthBar.pixelInset.width/GlobalVars.health;
        this.shieldFactor = this.shieldBar.pixelInset.width/GlobalVars.shield;
    }
    public virtual System.Collections.IEnumerator ManageHealth()
    {
        for (;;)
        {
            float health = this.healthFactor*GlobalVars.health;
            while (health>this.healthBar.pixelInset.width)
            {
                float a = this.healthBar.pixelInset.width + UnityEngine.Time.deltaTime*50f;
                UnityEngine.Rect b = this.healthBar.pixelInset;
                b.width=a;
                this.healthBar.pixelInset=b;
                yield return (UnityEngine.Object) null;
            }
            float c = health;
            UnityEngine.Rect d = this.healthBar.pixelInset;
            d.width=c;
            this.healthBar.pixelInset=d;
            yield return (UnityEngine.Object) null;
        }
    }

    public virtual System.Collections.IEnumerator ManageShield()
    {
        for (;;)
        {
            float shield = this.shieldFactor*GlobalVars.shield;
            while (shield>this.shieldBar.pixelInset.width)
            {
                float a = this.shieldBar.pixelInset.width + UnityEngine.Time.deltaTime*50f;
                UnityEngine.Rect b = this.shieldBar.pixelInset;
                b.width=a;
                this.shieldBar.pixelInset=b;
                yield return (UnityEngine.Object) null;
            }
            float c = shield;
            UnityEngine.Rect d = this.shieldBar.pixelInset;
            d.width=c;
            this.shieldBar.pixelInset=d;
            yield return (UnityEngine.Object) null;
        }
    }

    public virtual System.Collections.IEnumerator ManageHammer()
    {
        for (;;)
        {
            float hammer = this.damageFactor*GlobalVars.hammerEnergy - this.hammerInitWidth;
            while (hammer>this.hammerBar.pixelInset.width)
            {
                float a = this.hammerBar.pixelInset.width + UnityEngine.Time.deltaTime*50f;
                UnityEngine.Rect b = this.hammerBar.pixelInset;
                b.width=a;
                this.hammerBar.pixelInset=b;
                yield return (UnityEngine.Object) null;
            }
            float c = hammer;
            UnityEngine.Rect d = this.hammerBar.pixelInset;
            d.width=c;
            this.hammerBar.pixelInset=d;
            yield return (UnityEngine.Object) null;
        }
    }

    public virtual void OnEnable()
    {
        this.StopAllCoroutines();
        this.StartCoroutine("ManageHammer");
        this.StartCoroutine("ManageHealth");
        this.StartCoroutine("ManageShield");
    }
}
