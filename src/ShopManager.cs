/*
 * Runs the equipment shop. It loads coins and each character's owned and equipped hammer and
 * shield indices from PlayerPrefs, shows a horizontally scrolling strip of item icons, and uses
 * one shared button to buy or equip. A click on an item in Update stores the selection and sets
 * the button's texture and alpha. BuyActive reads those back to choose between buying and
 * equipping, saves the result, and calls RestructureHammer and RestructureShield to recompute each
 * slot's status and icon. Dragging moves the strip and releasing snaps it to a slot, and the
 * social buttons grant a one-time coin bonus through AddExtraCoins.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class HammerIcon
{
	public Texture locked;

	public Texture unlocked;

	public Texture owned;

	public Texture equipped;

	public int price;
}

[Serializable]
public class ShieldIcon
{
	public Texture locked;

	public Texture unlocked;

	public Texture owned;

	public Texture equipped;

	public int price;
}

[Serializable]
public class ShopManager : MonoBehaviour
{
	private float move;

	private float lastMousePos;

	/// <summary>
	/// Filled by GetComponentsInChildren on the hammer object, so index 0 is that object itself;
	/// slots start at index 1 and map to statusHammer[i - 1].
	/// </summary>
	private Transform[] hammers;

	private Transform[] shields;

	private Vector3 initScale;

	public GameObject weapon;

	public GameObject hammer;

	public GameObject shield;

	/// <summary>
	/// Owned and equip values are zero-based item indices, and ownership is progressive: every slot
	/// up to hammerOwned counts as owned.
	/// </summary>
	private int hammerOwned;

	private int hammerEquip;

	private int shieldOwned;

	private int shieldEquip;

	public GUITexture buy;

	private Texture buyIcon;

	public Texture buyIconSili;

	public Texture buyIconBili;

	public Texture equipIconSili;

	public Texture equipIconBili;

	public GUITexture escudoIcon;

	public Texture sescudoIcon;

	public Texture bescudoIcon;

	public GUITexture hammerIcon;

	public Texture shammerIcon;

	public Texture bhammerIcon;

	private GUITexture selectedHammer;

	private int selectedIndex;

	private int money;

	/// <summary>
	/// Set per slot by RestructureHammer: 3 is equipped, 2 owned, 1 the next affordable purchase
	/// and 0 not selectable. The array holds seven slots.
	/// </summary>
	private int[] statusHammer;

	private int[] statusShield;

	private GUIText goldText;

	private Vector2 startPos;

	public float marginX;

	/// <summary>
	/// Set when a click lands on a category icon, so the release of that same click skips the snap
	/// logic.
	/// </summary>
	private bool isWeaponIcon;

	private bool isHammer;

	private AudioClip knopka;

	private AudioClip click;

	public GUITexture back;

	public Texture sback;

	public Texture bback;

	public GUITexture twitter;

	public Texture stwitter;

	public GUITexture facebook;

	public Texture sfacebook;

	public GUIText likeText;

	public HammerIcon[] hammersIcon;

	public HammerIcon[] shieldsIcon;

	public ShopManager()
	{
		this.statusHammer = new int[7];
		this.statusShield = new int[7];
		this.marginX = 0.25f;
	}

	public virtual void Awake()
	{
		// PlayerPrefs.GetInt returns 0 for missing keys, so a first run starts with item 0 owned
		// and equipped and no coins.
		this.money = PlayerPrefs.GetInt("Money");
		// Each character keeps its own indices under keys prefixed with its name.
		if (GlobalVars.playerName == "Sili")
		{
			this.hammerOwned = PlayerPrefs.GetInt("SiliHammerOwned");
			this.hammerEquip = PlayerPrefs.GetInt("SiliHammerEquip");
			this.shieldOwned = PlayerPrefs.GetInt("SiliShieldOwned");
			this.shieldEquip = PlayerPrefs.GetInt("SiliShieldEquip");
		}
		else
		{
			this.hammerOwned = PlayerPrefs.GetInt("BiliHammerOwned");
			this.hammerEquip = PlayerPrefs.GetInt("BiliHammerEquip");
			this.shieldOwned = PlayerPrefs.GetInt("BiliShieldOwned");
			this.shieldEquip = PlayerPrefs.GetInt("BiliShieldEquip");
		}
	}

	public virtual void Start()
	{
		// Each button's y scale is multiplied by GlobalVars.whFactor, and x is left unchanged.
		float buyScaleY = this.buy.transform.localScale.y * GlobalVars.whFactor;
		Vector3 buyScale = this.buy.transform.localScale;
		buyScale.y = buyScaleY;
		this.buy.transform.localScale = buyScale;
		float escudoScaleY = this.escudoIcon.transform.localScale.y * GlobalVars.whFactor;
		Vector3 escudoScale = this.escudoIcon.transform.localScale;
		escudoScale.y = escudoScaleY;
		this.escudoIcon.transform.localScale = escudoScale;
		float hammerIconScaleY = this.hammerIcon.transform.localScale.y * GlobalVars.whFactor;
		Vector3 hammerIconScale = this.hammerIcon.transform.localScale;
		hammerIconScale.y = hammerIconScaleY;
		this.hammerIcon.transform.localScale = hammerIconScale;
		float twitterScaleY = this.twitter.transform.localScale.y * GlobalVars.whFactor;
		Vector3 twitterScale = this.twitter.transform.localScale;
		twitterScale.y = twitterScaleY;
		this.twitter.transform.localScale = twitterScale;
		float facebookScaleY = this.facebook.transform.localScale.y * GlobalVars.whFactor;
		Vector3 facebookScale = this.facebook.transform.localScale;
		facebookScale.y = facebookScaleY;
		this.facebook.transform.localScale = facebookScale;
		float backScaleY = this.back.transform.localScale.y * GlobalVars.whFactor;
		Vector3 backScale = this.back.transform.localScale;
		backScale.y = backScaleY;
		this.back.transform.localScale = backScale;
		this.click = (Resources.Load("Sounds/click") as AudioClip);
		this.knopka = (Resources.Load("Sounds/knopka") as AudioClip);
		this.likeText.text = "Get extra 1000 coins by liking us\non Facebook or following us on Twitter.";
		// Volume is 1 unless isSound equals exactly 1, in which case it is 0.
		if (Mathf.Abs(GlobalVars.isSound - 1) != 0f)
		{
			this.audio.volume = 1f;
		}
		else
		{
			if (Mathf.Abs(GlobalVars.isSound - 1) == 0)
			{
				this.audio.volume = 0f;
			}
		}
		// The buy button starts at alpha 0.2, below the 0.5 that Update requires before calling
		// BuyActive, so it does nothing until a buyable or equippable slot is selected.
		Color color = this.buy.color;
		color.a = 0.2f;
		this.buy.color = color;
		// The inspector texture is kept as the idle face; BuyActive tells buying from equipping by
		// comparing against the character-specific textures.
		this.buyIcon = this.buy.texture;
		this.hammers = this.hammer.GetComponentsInChildren<Transform>();
		this.shields = this.shield.GetComponentsInChildren<Transform>();
		// All slots share the first hammer's scale as their base, and each click resets to it to
		// undo the 1.1 highlight.
		this.initScale = this.hammers[1].localScale;
		this.goldText = GameObject.Find("goldText").guiText;
		if (Screen.width > 1500)
		{
			this.goldText.fontSize = 60;
			this.likeText.fontSize = 60;
		}
		this.ShowGold();
		if (GlobalVars.playerName == "Sili")
		{
			this.back.texture = this.sback;
			this.escudoIcon.texture = this.sescudoIcon;
			this.hammerIcon.texture = this.shammerIcon;
			this.twitter.texture = this.stwitter;
			this.facebook.texture = this.sfacebook;
		}
		else
		{
			this.back.texture = this.bback;
			this.escudoIcon.texture = this.bescudoIcon;
			this.hammerIcon.texture = this.bhammerIcon;
		}
		this.RestructureHammer();
		this.RestructureShield();
		// Scrolls the strip to the equipped hammer: equip index 3 with marginX 0.25 moves it to x
		// -0.75.
		iTween.MoveTo(this.weapon, new Hashtable
		{
			{ "x", this.hammerEquip * -this.marginX },
			{ "time", 0.5f }
		});
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(GlobalVars.planetName);
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Each click resets every slot's scale, and the slot that was hit sets the buy button.
			// Status 1 shows the buy face at 0.5, status 2 the equip face at 0.5, and statuses 0
			// and 3 the idle face at 0.2. The slot is remembered even when its status is 0.
			for (int i = 1; i < this.hammers.Length; i++)
			{
				this.hammers[i].localScale = this.initScale;
				if (this.hammers[i].guiTexture.HitTest(Input.mousePosition))
				{
					if (this.statusHammer[i - 1] == 1)
					{
						Color color = this.buy.color;
						color.a = 0.5f;
						this.buy.color = color;
						if (GlobalVars.playerName == "Sili")
						{
							this.buy.texture = this.buyIconSili;
						}
						else
						{
							this.buy.texture = this.buyIconBili;
						}
					}
					else
					{
						if (this.statusHammer[i - 1] == 2)
						{
							if (GlobalVars.playerName == "Sili")
							{
								this.buy.texture = this.equipIconSili;
							}
							else
							{
								this.buy.texture = this.equipIconBili;
							}
							Color color = this.buy.color;
							color.a = 0.5f;
							this.buy.color = color;
						}
						else
						{
							this.buy.texture = this.buyIcon;
							Color color = this.buy.color;
							color.a = 0.2f;
							this.buy.color = color;
						}
					}
					// Only selectable slots, those above status 0, get the 1.1 highlight and a
					// sound.
					if (this.statusHammer[i - 1] > 0)
					{
						this.hammers[i].localScale = this.hammers[i].localScale * 1.1f;
						this.audio.PlayOneShot(this.knopka);
					}
					this.isHammer = true;
					this.selectedIndex = i;
				}
			}
			// Same handling as hammers; isHammer false makes BuyActive use the shield arrays.
			for (int j = 1; j < this.shields.Length; j++)
			{
				this.shields[j].localScale = this.initScale;
				if (this.shields[j].guiTexture.HitTest(Input.mousePosition))
				{
					if (this.statusShield[j - 1] == 1)
					{
						Color color = this.buy.color;
						color.a = 0.5f;
						this.buy.color = color;
						if (GlobalVars.playerName == "Sili")
						{
							this.buy.texture = this.buyIconSili;
						}
						else
						{
							this.buy.texture = this.buyIconBili;
						}
					}
					else
					{
						if (this.statusShield[j - 1] == 2)
						{
							if (GlobalVars.playerName == "Sili")
							{
								this.buy.texture = this.equipIconSili;
							}
							else
							{
								this.buy.texture = this.equipIconBili;
							}
							Color color = this.buy.color;
							color.a = 0.5f;
							this.buy.color = color;
						}
						else
						{
							this.buy.texture = this.buyIcon;
							Color color = this.buy.color;
							color.a = 0.2f;
							this.buy.color = color;
						}
					}
					if (this.statusShield[j - 1] > 0)
					{
						this.shields[j].localScale = this.shields[j].localScale * 1.1f;
						this.audio.PlayOneShot(this.knopka);
					}
					this.isHammer = false;
					this.selectedIndex = j;
				}
			}
			if (this.buy.HitTest(Input.mousePosition))
			{
				// Alpha 0.5 marks a buy or equip face, while 0.2 and the 0.25 set after BuyActive
				// leave the button inactive.
				if (this.buy.color.a >= 0.5f)
				{
					this.audio.PlayOneShot(this.click);
					this.BuyActive();
				}
			}
			// The category icons move the strip to the shield section at -1.75 or back to the
			// hammer start at 0.
			if (this.escudoIcon.HitTest(Input.mousePosition))
			{
				this.isWeaponIcon = true;
				iTween.MoveTo(this.weapon, new Hashtable
				{
					{ "x", -1.75f },
					{ "time", 0.5f }
				});
				this.audio.PlayOneShot(this.click);
			}
			else
			{
				if (this.hammerIcon.HitTest(Input.mousePosition))
				{
					this.audio.PlayOneShot(this.click);
					iTween.MoveTo(this.weapon, new Hashtable
					{
						{ "x", 0 },
						{ "time", 0.5f }
					});
					this.isWeaponIcon = true;
				}
				else
				{
					this.isWeaponIcon = false;
				}
			}
			if (this.back.HitTest(Input.mousePosition))
			{
				Application.LoadLevel(GlobalVars.planetName);
				this.audio.PlayOneShot(this.click);
			}
			else
			{
				if (this.twitter.HitTest(Input.mousePosition))
				{
					// Each service's flag is stored after its first press, so each grants the
					// bonus only once; the link still opens every time.
					if (PlayerPrefs.GetInt("Twitter") == 0)
					{
						this.StartCoroutine_Auto(this.AddExtraCoins());
						PlayerPrefs.SetInt("Twitter", 1);
					}
					Application.OpenURL("http://twitter.com/fenterioturbo");
					this.audio.PlayOneShot(this.click);
				}
				else
				{
					if (this.facebook.HitTest(Input.mousePosition))
					{
						if (PlayerPrefs.GetInt("Facebook") == 0)
						{
							this.StartCoroutine_Auto(this.AddExtraCoins());
							PlayerPrefs.SetInt("Facebook", 1);
						}
						Application.OpenURL("http://www.facebook.com/FenterioStudio");
						this.audio.PlayOneShot(this.click);
					}
				}
			}
			// Sets the drag origin for the held-button branch below.
			this.startPos = Input.mousePosition;
		}
		if (Input.GetMouseButton(0))
		{
			float dragX = Input.mousePosition.x - this.startPos.x;
			// Movement under 10 pixels is ignored. Past that, the strip shifts by deltaTime * dx *
			// 0.05 and the origin resets, so the strip follows each increment rather than the
			// total distance.
			if (Mathf.Abs(dragX) > 10f)
			{
				Vector3 vector = this.weapon.transform.position;
				vector.x = this.weapon.transform.position.x + Time.deltaTime * dragX * 0.05f;
				this.weapon.transform.position = vector;
				this.startPos = Input.mousePosition;
			}
		}
		if (Input.GetMouseButtonUp(0) && !this.isWeaponIcon)
		{
			// On release, slot is the hammer row's x in units of marginX. Positive values snap
			// back to 0 and -10 or lower goes to -2.5; otherwise x -0.6 with marginX 0.25 gives
			// slot -2.4, which snaps to -0.5.
			float slot = this.hammer.transform.position.x / this.marginX;
			if (slot > 0f)
			{
				iTween.MoveTo(this.weapon, new Hashtable
				{
					{ "x", 0 },
					{ "time", 0.5f }
				});
			}
			else
			{
				if (slot <= -10f)
				{
					iTween.MoveTo(this.weapon, new Hashtable
					{
						{ "x", -2.5f },
						{ "time", 0.5f }
					});
				}
				else
				{
					iTween.MoveTo(this.weapon, new Hashtable
					{
						{ "x", Mathf.Round(slot) * this.marginX },
						{ "time", 0.5f }
					});
				}
			}
		}
	}

	public virtual IEnumerator AddExtraCoins()
	{
		// Coins are saved before the wait, so the bonus is kept even if the scene changes during
		// the two seconds; the display and statuses refresh only after the wait.
		this.money += 1000;
		PlayerPrefs.SetInt("Money", this.money);
		yield return new WaitForSeconds(2f);
		this.ShowGold();
		this.RestructureHammer();
		this.RestructureShield();
	}

	public virtual void RestructureHammer()
	{
		// Walks the slots in order. The equipped slot gets 3 and a 1.1 scale, and slots up to
		// hammerOwned + 1 get 2. The first later slot whose price fits the coins gets 1 at half
		// alpha, and every slot after it is locked with 0 before the loop breaks.
		int i = 1;
		while (i < this.hammers.Length)
		{
			if (i == this.hammerEquip + 1)
			{
				this.hammers[i].guiTexture.texture = this.hammersIcon[i - 1].equipped;
				this.hammers[i].localScale = this.hammers[i].localScale * 1.1f;
				this.statusHammer[i - 1] = 3;
			}
			else
			{
				if (i <= this.hammerOwned + 1)
				{
					this.hammers[i].guiTexture.texture = this.hammersIcon[i - 1].owned;
					this.statusHammer[i - 1] = 2;
				}
				else
				{
					if (this.hammersIcon[i - 1].price <= this.money)
					{
						this.statusHammer[i - 1] = 1;
						this.hammers[i].guiTexture.texture = this.hammersIcon[i - 1].unlocked;
						Color color = this.hammers[i].guiTexture.color;
						color.a = 0.5f;
						this.hammers[i].guiTexture.color = color;
						i++;
						while (i < this.hammers.Length)
						{
							this.hammers[i].guiTexture.texture = this.hammersIcon[i - 1].locked;
							this.statusHammer[i - 1] = 0;
							i++;
						}
						break;
					}
					else
					{
						// A slot that costs too much stays at 0 but shows the unlocked icon when
						// the slot before it is selectable.
						if (this.hammersIcon[i - 1].price > this.money)
						{
							if (this.statusHammer[i - 2] > 0)
							{
								this.hammers[i].guiTexture.texture = this.hammersIcon[i - 1].unlocked;
							}
							else
							{
								this.hammers[i].guiTexture.texture = this.hammersIcon[i - 1].locked;
							}
							this.statusHammer[i - 1] = 0;
						}
						else
						{
							this.statusHammer[i - 1] = 0;
						}
					}
				}
			}
			i++;
		}
	}

	public virtual void RestructureShield()
	{
		// Same walk as RestructureHammer over the shield row: with shieldOwned 1, shieldEquip 0,
		// 500 coins and a third price of 300, the slots get 3, 2 and 1, and every later slot gets
		// 0.
		int i = 1;
		while (i < this.shields.Length)
		{
			if (i == this.shieldEquip + 1)
			{
				this.shields[i].guiTexture.texture = this.shieldsIcon[i - 1].equipped;
				this.shields[i].localScale = this.shields[i].localScale * 1.1f;
				this.statusShield[i - 1] = 3;
			}
			else
			{
				if (i <= this.shieldOwned + 1)
				{
					this.shields[i].guiTexture.texture = this.shieldsIcon[i - 1].owned;
					this.statusShield[i - 1] = 2;
				}
				else
				{
					if (this.shieldsIcon[i - 1].price <= this.money)
					{
						this.statusShield[i - 1] = 1;
						this.shields[i].guiTexture.texture = this.shieldsIcon[i - 1].unlocked;
						Color color = this.shields[i].guiTexture.color;
						color.a = 0.5f;
						this.shields[i].guiTexture.color = color;
						i++;
						while (i < this.shields.Length)
						{
							this.shields[i].guiTexture.texture = this.shieldsIcon[i - 1].locked;
							this.statusShield[i - 1] = 0;
							i++;
						}
						break;
					}
					else
					{
						if (this.shieldsIcon[i - 1].price > this.money)
						{
							if (this.statusShield[i - 2] > 0)
							{
								this.shields[i].guiTexture.texture = this.shieldsIcon[i - 1].unlocked;
							}
							else
							{
								this.shields[i].guiTexture.texture = this.shieldsIcon[i - 1].locked;
							}
							this.statusShield[i - 1] = 0;
						}
						else
						{
							this.statusShield[i - 1] = 0;
						}
					}
				}
			}
			i++;
		}
	}

	public virtual void BuyActive()
	{
		// The face set in Update picks the branch: the buy face charges the selected price and
		// makes that item owned and equipped, while the equip face only changes the equipped
		// index.
		if (this.buy.texture == this.buyIconSili || this.buy.texture == this.buyIconBili)
		{
			if (this.isHammer)
			{
				this.money -= this.hammersIcon[this.selectedIndex - 1].price;
				this.hammerEquip = this.selectedIndex - 1;
				// The owned index becomes the bought one, so every earlier slot also counts as
				// owned.
				this.hammerOwned = this.selectedIndex - 1;
			}
			else
			{
				this.money -= this.shieldsIcon[this.selectedIndex - 1].price;
				this.shieldEquip = this.selectedIndex - 1;
				this.shieldOwned = this.selectedIndex - 1;
			}
			PlayerPrefs.SetInt("Money", this.money);
			this.ShowGold();
		}
		else
		{
			if (this.isHammer)
			{
				this.hammerEquip = this.selectedIndex - 1;
			}
			else
			{
				this.shieldEquip = this.selectedIndex - 1;
			}
		}
		// Saves both categories' indices for the current character, even when only one changed.
		if (GlobalVars.playerName == "Sili")
		{
			PlayerPrefs.SetInt("SiliHammerOwned", this.hammerOwned);
			PlayerPrefs.SetInt("SiliHammerEquip", this.hammerEquip);
			PlayerPrefs.SetInt("SiliShieldOwned", this.shieldOwned);
			PlayerPrefs.SetInt("SiliShieldEquip", this.shieldEquip);
		}
		else
		{
			PlayerPrefs.SetInt("BiliHammerOwned", this.hammerOwned);
			PlayerPrefs.SetInt("BiliHammerEquip", this.hammerEquip);
			PlayerPrefs.SetInt("BiliShieldOwned", this.shieldOwned);
			PlayerPrefs.SetInt("BiliShieldEquip", this.shieldEquip);
		}
		this.buy.texture = this.buyIcon;
		Color color = this.buy.color;
		color.a = 0.25f;
		this.buy.color = color;
		// Publishes the equipped indices to GlobalVars for use outside the shop.
		GlobalVars.hammerName = this.hammerEquip;
		GlobalVars.shieldName = this.shieldEquip;
		this.RestructureHammer();
		this.RestructureShield();
	}

	public virtual void ShowGold()
	{
		// Left-pads the coin count with zeros to six digits inside a rich-text color tag: 1234
		// gives "x 001234", and counts of six or more digits get no padding.
		string moneyText = RuntimeServices.op_Addition(this.money, string.Empty);
		int digits = 6;
		this.goldText.text = "<color='#F0A500'>";
		this.goldText.text = RuntimeServices.op_Addition(this.goldText.text, "x ");
		for (int i = 0; i < digits - moneyText.Length; i++)
		{
			this.goldText.text = RuntimeServices.op_Addition(this.goldText.text, "0");
		}
		this.goldText.text = RuntimeServices.op_Addition(this.goldText.text, this.money);
		this.goldText.text = RuntimeServices.op_Addition(this.goldText.text, "</color>");
	}

	public virtual void Main()
	{
	}
}
