/*
 * Hammer hit handling: scores trigger contacts against monsters and chests, plays hit sounds and
 * effects, and ties the hammer's damage to its material alpha. RestEnergy lowers alpha and damage,
 * AddEnergy raises them, and both publish the current damage to GlobalVars.hammerEnergy. Alpha
 * starts at 0 and can be faded back in by SetVisible or reset to full by Restart.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HitMonster : MonoBehaviour
{
	private GameObject _camera;
	public float damage;
	public float energyFactor=1;

	AudioClip hit1,hit2,hit3;

	float initDamage;

	public Material _material;

	void Awake()
	{
		// Cached for the Flash message sent on each monster hit.
		_camera=Camera.main.gameObject;
		// Supplies the AudioSource that audio uses in Update and HitSound.
		gameObject.AddComponent(typeof(AudioSource));


		// The inspector damage value becomes the ceiling that every later energy calculation
		// scales against.
		initDamage=damage;

		GlobalVars.hammerEnergy=initDamage;
	}

	public void Restart(){
		damage=initDamage;
		GlobalVars.hammerEnergy=initDamage;
		Color c=_material.color;
		c.a=1.0f;
		_material.color=c;
	}
	void Start()
	{
		hit1=Resources.Load("Sounds/hit3") as AudioClip;
		hit2=Resources.Load("Sounds/hit4") as AudioClip;
		hit3=Resources.Load("Sounds/hit5") as AudioClip;
		Color c=_material.color;
		c.a=0;
		_material.color=c;
	}

	void Update()
	{
		// Volume becomes 1 when isSound differs from 1 and 0 when it equals 1, and changes only
		// when it is at the opposite extreme.
		if(Mathf.Abs(GlobalVars.isSound-1)!=0 && audio.volume==0)
		{
			audio.volume=1;
		}
		else if(Mathf.Abs(GlobalVars.isSound-1)==0 && audio.volume==1)
		{
			audio.volume=0;
		}
	}

	void OnTriggerEnter(Collider col)
	{

		// A hit counts only while the player's current animation is strictly between 30% and 60%
		// of its normalized time.
		if(PlayerMovementMotor.currentAnimState!=null && !(PlayerMovementMotor.currentAnimState.normalizedTime>=0.6f) && !(PlayerMovementMotor.currentAnimState.normalizedTime<=0.3f))
		{

			if(col.tag=="Monster")
			{
				col.gameObject.SendMessage("AddForze",damage);

				HitSound();

				_camera.SendMessage("Flash",new Color(1,1,1,0.1f));
				if(GlobalVars.playerName=="Bili")
				{
					// Skips the effect if one is already alive, so rapid hits never stack copies
					// within its 0.5 s lifetime.
					if(GameObject.Find("HitDragon(Clone)")==null)
					{
						Destroy(Instantiate(Resources.Load("HitDragon"), transform.position, Quaternion.identity),0.5f);
					}
				}
				else
				{
					if(GameObject.Find("HitDragonSili(Clone)")==null)
					{
						Destroy(Instantiate(Resources.Load("HitDragonSili"), transform.position, Quaternion.identity),0.5f);
					}
				}

				iTween.ShakePosition(Camera.main.gameObject,iTween.Hash("y",0.2f,"time",0.5f));
			}
			else if(col.tag=="Sunduk")
			{
				col.SendMessage("Hit",transform.position);
				HitSound();
			}
		}
	}

	void HitSound()
	{
		// Range excludes 4, giving 0 to 3; 1 picks hit1, 2 picks hit2, and both 0 and 3 pick hit3.
		int i=Random.Range(0,4);
		if(i==1)
		{
			audio.clip=hit1;
			audio.Play();
		}
		else if(i==2)
		{
			audio.clip=hit2;
			audio.Play();
		}
		else
		{
			audio.clip=hit3;
			audio.Play();
		}
	}

	IEnumerator SetVisible()
	{
		while(_material.color.a<1.0f)
		{
			// Alpha rises 3 per second, so a fade from 0 takes about a third of a second.
			float a=_material.color.a+Time.deltaTime*3;
			Color c=_material.color;
			
			c.a=a;
			

			_material.color=c;
			yield return null;
		}

		// The last frame can push alpha above 1, so it is clamped here.
		float alpha=Mathf.Min(_material.color.a,1);
		Color color=_material.color;
		color.a=alpha;
		_material.color=color;
	}

	public void RestEnergy(int amount)
	{
		// Example: alpha 1, amount 10, energyFactor 1 gives 0.9.
		float a=_material.color.a-amount*0.01f*energyFactor;
		Color c=_material.color;
		c.a=a;
		_material.color=c;
		// Alpha, and so damage, never falls below half of initDamage.
		a=Mathf.Max(_material.color.a,0.5f);
		c=_material.color;
		c.a=a;
		_material.color=c;

		damage=initDamage*_material.color.a;
		GlobalVars.hammerEnergy=damage;
		// The ratio equals the alpha, so the low-energy hint (message 7, 30 s cooldown) appears
		// only once alpha is 0.75 or less.
		if(damage/initDamage>0.75f)
		{
			return;
		}

		if(GlobalVars.helpManager){
			GlobalVars.helpManager.SendMessage("ShowText",new Vector2(7,30));
		}
	}
	
	public void AddEnergy(float amount)
	{
		// Example: damage at 0.5 of initDamage plus amount 0.25 gives 0.75, so alpha becomes 0.75.
		damage+=initDamage*amount;
		damage=Mathf.Min(damage,initDamage);
		float a=damage/initDamage;
		Color c=_material.color;
		c.a=a;
		_material.color=c;
		
		GlobalVars.hammerEnergy=damage;
	}
}
