/*
 * Drives a two-character selection menu. Awake picks a shared height factor from the screen
 * aspect. Start stretches the next and story buttons by that factor, restores the saved choice
 * from PlayerPrefs, loads the click sounds and may open a RateIt prompt that hides the menu.
 * Update turns clicks into one of three actions: highlighting a character, opening the story
 * overlay, or saving the choice with its equipped hammer and shield ids and loading the Planets
 * scene. The `selected` string carries the state between these steps.
 */
using UnityEngine;

[System.Serializable]
public class SiliBili : MonoBehaviour {

	public GameObject sili, bili;
	
	public GUITexture next;
	public Texture snext, bnext;
	/// <summary>
	/// Holds "Sili", "Bili" or whatever PlayerPrefs returned. An empty string means nothing has
	/// been chosen yet, and Update's next-button branch then ignores clicks.
	/// </summary>
	private string selected;
	/// <summary>
	/// Base scales are captured before Start enlarges the saved character by 1.13, so every later
	/// tween grows from or returns to the original size.
	/// </summary>
	private Vector3 siliScale, biliScale;
	private AudioClip knopka, click;
	public GUITexture story;
	public Texture sstory, bstory;
	private GameObject rateit;
	private GameObject storyManager;
	
	float f = 1;
	
	public virtual void Awake () 
	{
		float fakeWidth = Screen.width;
		float fakeHeight = Screen.height;
		// The aspect ratio times ten is truncated to an int. For example, 1920x1080 gives 17.7,
		// which becomes 17 and sets the factor to 1.2. Ratios that land outside 16 and 17 leave
		// whFactor at whatever value it already held.
		int resIndex = (int)(fakeWidth/fakeHeight *10);
		if (resIndex == 16)
			GlobalVars.whFactor = 1.1f;
		else if (resIndex == 17)
			GlobalVars.whFactor = 1.2f;
	}

	// Use this for initialization.
	public virtual void  Start () 
	{
		// Spawn the fond music object if it's not already in the scene.
		if (!GlobalVars.fondMusic) 
		{
			// Instantiate the object.
			GlobalVars.fondMusic = Instantiate(Resources.Load("FondMusic"), Vector3.zero, Quaternion.identity) as GameObject;
			// Dont destroy on load and set it in the Scene gameobject.
			DontDestroyOnLoad(GlobalVars.fondMusic);
		}
		siliScale = sili.transform.localScale;
		biliScale = bili.transform.localScale;
		
		// GetString returns an empty string when the key was never saved. That falls through to
		// the else branch below and leaves the next button dimmed at alpha 0.2.
		selected = PlayerPrefs.GetString("silibili");
		
		// Only the vertical scale is multiplied. With factor 1.2, a button height of 0.1 becomes
		// 0.12, while the width is unchanged.
		Vector3 scale = story.transform.localScale;
		scale.y = scale.y * GlobalVars.whFactor;
		story.transform.localScale = scale;
		scale = next.transform.localScale;
		scale.y = scale.y * GlobalVars.whFactor;
		next.transform.localScale = scale;
		// Restores the saved character: its textures on both buttons, alpha 0.5, a 1.13
		// enlargement, and that character's own equipped hammer and shield ids.
		if (selected == "Sili")
		{
			next.texture = snext;
			Color tmp;
			tmp = next.color;
			tmp.a = 0.5f;
			next.color = tmp;
			
			sili.transform.localScale = sili.transform.localScale*1.13f;
			
			story.texture = sstory;
			tmp = story.color;
			tmp.a = 0.5f;
			story.color = tmp;
			
			GlobalVars.hammerName = PlayerPrefs.GetInt("SiliHammerEquip");
			GlobalVars.shieldName = PlayerPrefs.GetInt("SiliShieldEquip");
		}
		else if (selected == "Bili")
		{
			next.texture = bnext;
			Color tmp;
			tmp = next.color;
			tmp.a = 0.5f;
			next.color = tmp;
			
			bili.transform.localScale = bili.transform.localScale*1.13f;
			
			story.texture = bstory;
			tmp = story.color;
			tmp.a = 0.5f;
			story.color = tmp;
			
			GlobalVars.hammerName = PlayerPrefs.GetInt("BiliHammerEquip");
			GlobalVars.shieldName = PlayerPrefs.GetInt("BiliShieldEquip");
		}
		else
		{
			Color tmp;
			tmp = next.color;
			tmp.a = 0.2f;
			next.color = tmp;
		}
		// Assigned even when empty, so GlobalVars holds no valid player until one is chosen.
		GlobalVars.playerName = selected;
		
		click = Resources.Load("Sounds/click") as AudioClip;
		knopka = Resources.Load("Sounds/knopka") as AudioClip;
		
		// Volume is 1 whenever isSound differs from 1, and 0 when it equals 1.
		if (Mathf.Abs(GlobalVars.isSound-1) != 0) // on
		{
			audio.volume = 1;
		}
		else if (Mathf.Abs(GlobalVars.isSound-1) == 0) // off
		{
			audio.volume = 0;
		}
		
		

		// The first time either finish flag equals 1, the prompt opens with SetText(false) and the
		// Once flag makes this a one-time event. The early return skips the counter check below on
		// that run.
		if ((PlayerPrefs.GetInt("FinishSili") == 1 || PlayerPrefs.GetInt("FinishBili") == 1))
		{
			if (PlayerPrefs.GetInt("Once") == 0)
			{
				rateit = Instantiate(Resources.Load("RateIt"), Vector3.zero, Quaternion.identity) as GameObject;
				rateit.SendMessage("SetText", false);
				PlayerPrefs.SetInt("Once", 1);
				// Hide the rest of the menu.
				ShowHide(false);
				return;
			}
		}
			
		// Otherwise, a RateIt count of 3 or more opens the prompt with SetText(true) on every
		// start for as long as the count stays there.
		if (PlayerPrefs.GetInt("RateIt") >= 3)
		{
			rateit = Instantiate(Resources.Load("RateIt"), Vector3.zero, Quaternion.identity) as GameObject;
			ShowHide(false);
			rateit.SendMessage("SetText", true);
		}
	}
	
	// Update is called once per frame.
	public virtual void  Update () 
	{
		// While a banner is loaded, all input is ignored, including Escape.
		if (BannerSysVars.loadedBanner == true)
			return;
		
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		
		// On click manage logos.
		if (Input.GetMouseButtonDown(0))
		{
			// Clicks are ignored while the rate prompt or the story overlay exists. Unity's object
			// comparison makes these tests false once those objects are destroyed.
			if (rateit != null)
				return;
			
			if (storyManager)
				return;
			
			// Branch order matters here. The first two branches only switch to a character that is
			// not already selected, so a click on the current character falls through to the
			// direct-start branches further down. The chosen character tweens to 1.13 of its base
			// scale over 0.5 s while the other tweens back to base.
			if (sili.guiTexture.HitTest(Input.mousePosition) && selected != "Sili")
			{
				iTween.ScaleTo(sili, siliScale*1.13f, 0.5f);
				iTween.ScaleTo(bili, biliScale, 0.5f);
				
				selected = "Sili";
				next.texture = snext;
				Color tmp;
				tmp = next.color;
				tmp.a = 0.5f;
				next.color = tmp;
				
				story.texture = sstory;
				tmp = story.color;
				tmp.a = 0.5f;
				story.color = tmp;
				
				audio.PlayOneShot(knopka);
			}
			
			else if (bili.guiTexture.HitTest(Input.mousePosition) && selected != "Bili")
			{
				iTween.ScaleTo(bili, biliScale*1.13f, 0.5f);
				iTween.ScaleTo(sili, siliScale, 0.5f);
				
				selected = "Bili";
				next.texture = bnext;
				Color tmp;
				tmp = next.color;
				tmp.a = 0.5f;
				next.color = tmp;
				
				story.texture = bstory;
				tmp = story.color;
				tmp.a = 0.5f;
				story.color = tmp;
				
				audio.PlayOneShot(knopka);
			}
			
			else if (selected != "" && next.HitTest(Input.mousePosition))
			{
				// Set selected as silibinka in the select scene.
				PlayerPrefs.SetString("silibili", selected);
				GlobalVars.playerName = selected;
				audio.PlayOneShot(click);
				// Any non-empty choice other than "Sili" loads the Bili equipment.
				if (selected == "Sili")
				{
					GlobalVars.hammerName = PlayerPrefs.GetInt("SiliHammerEquip");
					GlobalVars.shieldName = PlayerPrefs.GetInt("SiliShieldEquip");
				}
				else
				{
					GlobalVars.hammerName = PlayerPrefs.GetInt("BiliHammerEquip");
					GlobalVars.shieldName = PlayerPrefs.GetInt("BiliShieldEquip");
				}
				// Move to the next lvl - Planets.
				Application.LoadLevel("Planets");
			}

			else if (story.HitTest(Input.mousePosition))
			{
				// The menu is hidden before the overlay spawns. StoryText's close button shows it
				// again through Camera.main.SendMessage, which reaches this component only if it
				// sits on the main camera's object.
				ShowHide(false);
				audio.PlayOneShot(click);
				storyManager = Instantiate(Resources.Load("StoryManager"), Vector3.zero, Quaternion.identity) as GameObject;
			}
			
			// Go directly to the game by touching the already selected character.
			else if (bili.guiTexture.HitTest(Input.mousePosition) && selected == "Bili")
			{
				audio.PlayOneShot(click);
				// Set selected as silibinka in the select scene.
				GlobalVars.playerName = selected;
				GlobalVars.hammerName = PlayerPrefs.GetInt("BiliHammerEquip");
				GlobalVars.shieldName = PlayerPrefs.GetInt("BiliShieldEquip");
				PlayerPrefs.SetString("silibili", selected);

				// Move to the next lvl - Planets.
				Application.LoadLevel("Planets");			
			}
			
			else if (sili.guiTexture.HitTest(Input.mousePosition) && selected == "Sili")
			{
				audio.PlayOneShot(click);
				// Set selected as silibinka in the select scene.
				GlobalVars.playerName = selected;
				GlobalVars.hammerName = PlayerPrefs.GetInt("SiliHammerEquip");
				GlobalVars.shieldName = PlayerPrefs.GetInt("SiliShieldEquip");
				PlayerPrefs.SetString("silibili", selected);
				
				// Move to the next lvl - Planets.
				Application.LoadLevel("Planets");			
			}
		}
	}
	
	/// <summary>
	/// Toggles the four menu objects together; ShowHideAll below does exactly the same. The RateIt
	/// and story paths rely on this to hide the whole menu.
	/// </summary>
	public virtual void ShowHide(bool show)
	{
		if (show)
		{
			sili.active = true;
			bili.active = true;
			next.gameObject.active = true;
			story.gameObject.active = true;
		}
		else
		{
			sili.active = false;
			bili.active = false;
			next.gameObject.active = false;
			story.gameObject.active = false;
		}
	}
	
	public virtual void ShowHideAll(bool show)
	{
		if (show)
		{
			sili.active = true;
			bili.active = true;
			next.gameObject.active = true;
			story.gameObject.active = true;
		}
		else
		{
			sili.active = false;
			bili.active = false;
			next.gameObject.active = false;
			story.gameObject.active = false;
		}
	}
}
