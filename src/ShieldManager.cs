using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class ShieldManager : MonoBehaviour
{
	public float health;

	public float shield;

	private Material _material;

	private float initShield;

	private float initHealth;

	public virtual void Awake()
	{
		GlobalVars.health = this.health;
		GlobalVars.shield = this.shield;
		this.initShield = this.shield;
		this.initHealth = this.health;
		this._material = this.renderer.material;
		float num = 0f;
		Color color = this._material.color;
		float num2;
		color.a = num2 = num;
		Color color2;
		this._material.color = color2 = color;
	}

	public virtual void Restart()
	{
		this.shield = this.initShield;
		this.health = this.initHealth;
		GlobalVars.health = this.health;
		GlobalVars.shield = this.shield;
		float num = 1f;
		Color color = this._material.color;
		float num2;
		color.a = num2 = num;
		Color color2;
		this._material.color = color2 = color;
	}

	public virtual IEnumerator SetVisible()
	{
		while (this._material.color.a < 1f)
		{
			Color color = this._material.color;
			float num;
			color.a = num = this._material.color.a + Time.deltaTime * 3f;
			Color color2;
			this._material.color = color2 = color;
			yield return null;
		}
		float num2 = Mathf.Min(this._material.color.a, 1f);
		Color color3 = this._material.color;
		float num3;
		color3.a = num3 = num2;
		Color color4;
		this._material.color = color4 = color3;
	}

	public virtual void RestEnergy(int hitAmount)
	{
		if (this.shield == 0)
		{
			this.health -= (float) hitAmount;
		}
		else
		{
			this.health -= (float) hitAmount * Mathf.Abs(this.shield / this.initShield - 1f);
		}
		this.health = Mathf.Max(this.health, 0f);
		this.shield -= (float) hitAmount;
		this.shield = Mathf.Max(this.shield, 0f);
		float num = this.shield * 1f / this.initShield * 1f;
		float num2 = num;
		Color color = this._material.color;
		float num3;
		Color color2;
		float num4;
		color.a = num4 = num2;
		Color color5;
		this._material.color = color5 = color;
		num3 = Mathf.Max(this._material.color.a, 0.4f);
		color2 = this._material.color;
		float num5;
		color2.a = num5 = num3;
		Color color6;
		this._material.color = color6 = color2;
		GlobalVars.health = this.health;
		GlobalVars.shield = this.shield;
		if (!GlobalVars.helpManager)
		{
			return;
		}
		if (!(this.health / this.initHealth > 0.75f))
		{
			GlobalVars.helpManager.SendMessage("ShowText", new Vector2((float) 8, (float) 30));
		}
		if (!(this.shield / this.initShield > 0.75f))
		{
			GlobalVars.helpManager.SendMessage("ShowText", new Vector2((float) 9, (float) 30));
		}
	}

	public virtual void AddShield(float amount)
	{
		this.shield += this.initShield * amount;
		this.shield = Mathf.Min(this.shield, this.initShield);
		float num = this.shield / this.initShield;
		Color color = this._material.color;
		float num2;
		color.a = num2 = num;
		Color color2;
		this._material.color = color2 = color;
		GlobalVars.shield = this.shield;
	}

	public virtual void AddHealth(float amount)
	{
		this.health += this.initHealth * amount;
		this.health = Mathf.Min(this.health, this.initHealth);
		GlobalVars.health = this.health;
	}

	public virtual void Main()
	{
	}
}
