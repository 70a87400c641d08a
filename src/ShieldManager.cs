/*
 * Tracks health and shield, copies both into GlobalVars after every change, and shows shield
 * strength as the alpha of this renderer's material. RestEnergy applies hits, AddShield and
 * AddHealth restore a fraction of the starting values, and Restart resets everything. SetVisible
 * is a coroutine that fades the shield in. The values captured in Awake serve both as maximums and
 * as divisors for every ratio.
 */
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

	/// <summary>
	/// These are the inspector values captured in Awake; they cap AddShield and AddHealth and scale
	/// every ratio.
	/// </summary>
	private float initShield;

	private float initHealth;

	public virtual void Awake()
	{
		GlobalVars.health = this.health;
		GlobalVars.shield = this.shield;
		this.initShield = this.shield;
		this.initHealth = this.health;
		this._material = this.renderer.material;
		Color color = this._material.color;
		color.a = 0f;
		this._material.color = color;
	}

	public virtual void Restart()
	{
		this.shield = this.initShield;
		this.health = this.initHealth;
		GlobalVars.health = this.health;
		GlobalVars.shield = this.shield;
		Color color = this._material.color;
		color.a = 1f;
		this._material.color = color;
	}

	public virtual IEnumerator SetVisible()
	{
		while (this._material.color.a < 1f)
		{
			Color color = this._material.color;
			// Alpha rises by three per second, so a fade from zero takes about a third of a
			// second; the last step can pass 1, which the Min below trims.
			color.a = this._material.color.a + Time.deltaTime * 3f;
			this._material.color = color;
			yield return null;
		}
		float alpha = Mathf.Min(this._material.color.a, 1f);
		Color finalColor = this._material.color;
		finalColor.a = alpha;
		this._material.color = finalColor;
	}

	public virtual void RestEnergy(int hitAmount)
	{
		if (this.shield == 0)
		{
			this.health -= hitAmount;
		}
		else
		{
			// Damage reaching health grows as the shield drains: with initShield 100 and shield
			// 50, a hit of 20 costs 20 * |0.5 - 1| = 10 health, while a full shield lets none
			// through.
			this.health -= hitAmount * Mathf.Abs(this.shield / this.initShield - 1f);
		}
		this.health = Mathf.Max(this.health, 0f);
		this.shield -= hitAmount;
		this.shield = Mathf.Max(this.shield, 0f);
		float shieldRatio = this.shield * 1f / this.initShield * 1f;
		Color color = this._material.color;
		float clampedAlpha;
		Color clampedColor;
		color.a = shieldRatio;
		this._material.color = color;
		// Shield alpha follows the remaining ratio but stays at 0.4 or more after a hit, even with
		// no shield left.
		clampedAlpha = Mathf.Max(this._material.color.a, 0.4f);
		clampedColor = this._material.color;
		clampedColor.a = clampedAlpha;
		this._material.color = clampedColor;
		GlobalVars.health = this.health;
		GlobalVars.shield = this.shield;
		if (!GlobalVars.helpManager)
		{
			return;
		}
		// Hints are sent on every hit once health or shield is at or below 75% of its starting
		// value.
		if (!(this.health / this.initHealth > 0.75f))
		{
			GlobalVars.helpManager.SendMessage("ShowText", new Vector2(8, 30));
		}
		if (!(this.shield / this.initShield > 0.75f))
		{
			GlobalVars.helpManager.SendMessage("ShowText", new Vector2(9, 30));
		}
	}

	public virtual void AddShield(float amount)
	{
		// amount is a fraction of the starting shield: 0.25 with initShield 100 adds 25, capped at
		// 100.
		this.shield += this.initShield * amount;
		this.shield = Mathf.Min(this.shield, this.initShield);
		float shieldRatio = this.shield / this.initShield;
		Color color = this._material.color;
		color.a = shieldRatio;
		this._material.color = color;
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
