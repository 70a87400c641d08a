/*
 * Runs a level-select screen on a turnable globe. Start reads the saved game mode and the furthest
 * level for the current planet. It then starts ActiveLevels, which selects that level, reveals it
 * and hides every later one. Update handles clicks on the GUI buttons, raycasts on layer 20 for
 * level markers and the Play object, and passes touch drags on layer 19 to PlayerTouchControl,
 * which turns the pivot. While no drag is active, LateUpdate eases the globe toward the latitude
 * and longitude that LatLon stored for the selected level. The shared flags isMoving and isKnopka
 * decide whether easing or dragging wins in a frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RotateEarth : MonoBehaviour {
	/// <summary>
	/// LateUpdate moves these toward targetLat and targetLon each frame with LerpAngle.
	/// </summary>
	private float currentLat;
	private float currentLon;
	private float targetLat;
	private float targetLon;
	private RaycastHit hit;
	private LayerMask layerMask;
	private GameObject currentLevel;
	public Transform nubes;
	private GameObject play;
	/// <summary>
	/// A touch drag sets this to true, which stops the easing in LateUpdate. Picking a level or the
	/// flag sets it back to false.
	/// </summary>
	private bool isMoving = false;
	/// <summary>
	/// This stays true from a level click until the mouse is released. While it is true, Update
	/// returns before PlayerTouchControl, so the same press cannot also drag the globe.
	/// </summary>
	private bool isKnopka = false;
	public Transform pivot;
	public GameObject level1;
	public GameObject level2;
	public GameObject klevel2;
	public GameObject level3;
	public GameObject klevel3;
	public GameObject level4;
	public GameObject klevel4;
	public GameObject level5;
	public GameObject klevel5;
	public GameObject level6;
	public GameObject klevel6;
	public GameObject level7;
	public GameObject klevel7;
	public GameObject level8;
	public GameObject klevel8;
	public GameObject level9;
	public GameObject klevel9;
	private int lastLevel;
	/// <summary>
	/// SetLevel or SetBonusLevel sets this level. The flag button returns the selection to it.
	/// </summary>
	private GameObject currentLastLevel;
	private AudioClip knopka;
	private AudioClip click;
	public GUITexture drosh;
	public GUITexture back;
	public GUITexture shop;
	public GUITexture flag;
	public GUITexture mode;
	/// <summary>
	/// Holds the flag texture from Start, which a flag click restores.
	/// </summary>
	private Texture gflag;
	public Texture sdrosh;
	public Texture bdrosh;
	public Texture sback;
	public Texture bback;
	public Texture sshop;
	public Texture bshop;
	public Texture sflag;
	public Texture bflag;
	public Texture seasy;
	public Texture snormal;
	public Texture beasy;
	public Texture bnormal;

	/// <summary>
	/// The static field guard together with DontDestroyOnLoad keeps a single music object across
	/// scene reloads.
	/// </summary>
	void Awake() {
		if(!GlobalVars.fondMusic) {
			GlobalVars.fondMusic = Instantiate(Resources.Load("FondMusic"), Vector3.zero, Quaternion.identity) as GameObject;
			DontDestroyOnLoad(GlobalVars.fondMusic);
		}
	}

	void Start () {
		if (PlayerPrefs.GetInt("GameMode") == 0)
			GlobalVars.gameMode = false;
		else
			GlobalVars.gameMode = true;

		// Only the Y scale of back, shop and flag is multiplied by whFactor. X is left as it is.
		float y = back.transform.localScale.y * GlobalVars.whFactor;
		var vector = back.transform.localScale;
		vector.y = y;
		back.transform.localScale = vector;
	
		y = shop.transform.localScale.y * GlobalVars.whFactor;
		vector = shop.transform.localScale;
		vector.y = y;
		shop.transform.localScale = vector;

		y = flag.transform.localScale.y * GlobalVars.whFactor;
		vector = flag.transform.localScale;
		vector.y = y;
		flag.transform.localScale = vector;


		// For Jungull a stored 0 is replaced by 1 and saved. Other planets use the LastLevelLava
		// value as read.
		if (GlobalVars.planetName == "Jungull") {
			lastLevel = PlayerPrefs.GetInt ("LastLevelPalma");
			if (lastLevel == 0) {
				PlayerPrefs.SetInt ("LastLevelPalma", 1);
				lastLevel = 1;
			}
		} else
			lastLevel = PlayerPrefs.GetInt ("LastLevelLava");

		// StartCoroutine runs ActiveLevels, and the SetLevel it starts, up to their first yield.
		// So currentLevel and the target angles are set now. The play object is created below, but
		// SetLevel only touches it after at least a 0.2 s wait.
		StartCoroutine(ActiveLevels());
	
		click = Resources.Load("Sounds/click") as AudioClip;
		knopka = Resources.Load("Sounds/knopka") as AudioClip;

		// The volume is 0 only when isSound equals 1. For example, isSound 0 gives |−1| = 1, so
		// the volume is 1.
		if (Mathf.Abs(GlobalVars.isSound-1)!=0)
			audio.volume = 1;
		else if (Mathf.Abs(GlobalVars.isSound-1)==0)
			audio.volume = 0;
	
		// "Sili" selects the s-prefixed textures and the PlaySili prefab. Any other name selects
		// the b-prefixed ones and PlayBili. The play object stays hidden until ShowPlay runs.
		if(GlobalVars.playerName=="Sili") {
			back.texture = sback;
			shop.texture = sshop;
			play = Instantiate(Resources.Load("PlaySili"),new Vector3(1,0,-6),Quaternion.identity) as GameObject;
			play.transform.eulerAngles = new Vector3(90,180,0);
			play.active = false;
			
			if(GlobalVars.gameMode)
				mode.texture = snormal;
			else
				mode.texture = seasy;
		}
		else {
			back.texture = bback;
			shop.texture = bshop;
			play = Instantiate(Resources.Load("PlayBili"),new Vector3(1,0,-6),Quaternion.identity) as GameObject;
			play.transform.eulerAngles = new Vector3(90,180,0);
			play.active = false;

			if(GlobalVars.gameMode)
				mode.texture = bnormal;
			else
				mode.texture = beasy;
		}

		gflag = flag.texture;

		// Alpha 0.2 marks the flag as inactive. The flag click below needs alpha of at least 0.5,
		// which is set only by a drag or by picking a level other than currentLastLevel.
		var t = flag.color;
		t.a = 0.2f;
		flag.color = t;
	}

	void Update() {
		// While a banner is loaded, all input and the nubes rotation are frozen.
		if (BannerSysVars.loadedBanner) {
			return;
		}

		// Turns nubes by about 1 degree per second on each axis.
		nubes.Rotate(Vector3.one * Time.deltaTime);

		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("Planets");

		if (Input.GetMouseButtonDown(0)) {
			if(back.HitTest(Input.mousePosition)) {
				audio.PlayOneShot(click);
				Application.LoadLevel("Planets");
			}
			else if(shop.HitTest(Input.mousePosition)) {
				audio.PlayOneShot(click);
				Application.LoadLevel("Shop");
			}
			else if(flag.HitTest(Input.mousePosition) && flag.color.a >= 0.5f) {
				audio.PlayOneShot(knopka);
					
				currentLevel = currentLastLevel;
					
				isMoving = false;
				LatLon(currentLastLevel.transform.position);
				StartCoroutine(ShowPlay());
					
				var t = flag.color;
				t.a = 0.2f;
				flag.color = t;
				flag.texture = gflag;
			}
			else if (mode.HitTest (Input.mousePosition)) {
				audio.PlayOneShot(click);

				if (GlobalVars.gameMode) {
					PlayerPrefs.SetInt ("GameMode", 0);

					GlobalVars.gameMode = false;

					if (GlobalVars.playerName == "Sili")
						mode.texture = seasy;
					else
						mode.texture = beasy;
				} else {
					PlayerPrefs.SetInt ("GameMode", 1);

					GlobalVars.gameMode = true;

					if (GlobalVars.playerName == "Sili")
						mode.texture = snormal;
					else
						mode.texture = bnormal;
				}
			}


			// This raycast runs on every click, separately from the GUI button chain above. It
			// only hits layer 20, within 50 units.
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			layerMask = 1 << 20;
			
			if (Physics.Raycast(ray, out hit, 50, layerMask)) {
				// Stores the selected level's name for the Loading scene. The return skips the
				// reselection code below.
				if(hit.collider.tag == "Play") {
					audio.PlayOneShot(click);
					GlobalVars.loadingLevel = currentLevel.name;
					Application.LoadLevel("Loading");
					return;
				}


				isKnopka = true;
				isMoving = false;

				// Levels are compared by name, so clicking the level that is already selected only
				// sets the flags above.
				if (currentLevel.name != hit.transform.gameObject.name) {
					audio.PlayOneShot(knopka);
						
					currentLevel = hit.transform.gameObject;
					LatLon(hit.transform.position);
					StartCoroutine(ShowPlay());
						
					// The flag lights up only when the new selection differs from the level the
					// flag returns to.
					if (currentLevel.name != currentLastLevel.name) {
						var t = flag.color;
						t.a = 0.5f;
						flag.color = t;
						if(GlobalVars.playerName=="Sili")
							flag.texture = sflag;
						else
							flag.texture = bflag;
					}
				}
			}
		}

		// Clearing the flag here lets PlayerTouchControl run later in this same frame.
		if( Input.GetMouseButtonUp(0) ) {
			isKnopka = false;
		}

		if(isKnopka)
			return;

		PlayerTouchControl();
	}

	/// <summary>
	/// With the factor Time.deltaTime * 3 at 60 fps, each frame covers about 5% of the remaining
	/// gap. The pivot also slerps back to identity, which gradually undoes the rotation left by a
	/// drag.
	/// </summary>
	void LateUpdate() {
		if (!isMoving) {
			currentLat = Mathf.LerpAngle(currentLat, targetLat, Time.deltaTime * 3);
			currentLon = Mathf.LerpAngle(currentLon, targetLon, Time.deltaTime * 3);
			
			transform.localRotation = Quaternion.AngleAxis(-currentLat, Vector3.right) * Quaternion.AngleAxis(currentLon, Vector3.up);
			pivot.rotation = Quaternion.Slerp(pivot.rotation, Quaternion.identity, Time.deltaTime * 3);
		}
	}
	
	/// <summary>
	/// Only the first touch counts, and only in its Moved phase over a layer-19 collider. For
	/// example, a delta of (10, 0) at dt 0.016 turns the pivot 3.2 degrees about Y.
	/// </summary>
	void PlayerTouchControl () {
		if(Input.touchCount > 0) {
			var touch = Input.GetTouch (0);
			layerMask = 1 << 19;
			
			if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit, 50, layerMask) && touch.phase == TouchPhase.Moved) {
				isKnopka = false;
				isMoving = true;
				HidePlay();
				
				var t = flag.color;
				t.a = 0.5f;
				flag.color = t;
				if(GlobalVars.playerName=="Sili")
					flag.texture = sflag;
				else
					flag.texture = bflag;
				
				pivot.transform.Rotate(new Vector3(-touch.deltaPosition.y,touch.deltaPosition.x,0)*Time.deltaTime*20);
			}
		}
	}
	
	/// <summary>
	/// Converts a world point into globe-local space. Longitude is the angle between −Z and the
	/// point's horizontal projection, negated when x &lt; 0. Latitude is the arcsine of the
	/// normalized Y. For example, local (1, 0, 0) gives lon +90 and lat 0.
	/// </summary>
	void LatLon (Vector3 pos) {
		Vector3 planetVector = transform.InverseTransformPoint(pos);
		Vector3 lon = planetVector;
		lon.y = 0;
		float resultLon = Vector3.Angle(-Vector3.forward, lon);
		
		if (lon.x < 0)
			resultLon = -resultLon;			
		
		float resultLat = Mathf.Asin(planetVector.normalized.y) * Mathf.Rad2Deg;
		
		targetLat = resultLat;
		targetLon = resultLon;
	}
	
	/// <summary>
	/// Loops with no end. Each 0.2 s half-cycle reads currentLevel again, so the pulse follows
	/// whichever level is selected.
	/// </summary>
	IEnumerator ScaleAnim() {
		while(true) {
			iTween.ScaleTo(currentLevel,new Vector3(1.2f,1,1.2f),0.2f);
			yield return new WaitForSeconds(0.2f);
			iTween.ScaleTo(currentLevel,Vector3.one,0.2f);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Hides the play object, waits 1 s, then scales it from zero up to (0.18, 0.1, 0.16) over 0.3
	/// s.
	/// </summary>
	IEnumerator ShowPlay() {
		HidePlay();
		yield return new WaitForSeconds(1);
		play.active = true;
		play.transform.localScale = Vector3.zero;
		iTween.ScaleTo(play,new Vector3(0.18f,0.1f,0.16f),0.3f);
	}
	
	void HidePlay () {
		play.transform.localScale = Vector3.zero;
		play.active = false;
	}

	void SetMoving() {
		isMoving = true;
	}

	/// <summary>
	/// Example: with lastLevel 3, this calls SetLevel(level3, klevel3), then hides levels 4 through
	/// 7, one per frame. Level 4 and level 7 each bring their bonus level, 8 or 9, along with them.
	/// Levels below lastLevel are not touched.
	/// </summary>
	IEnumerator ActiveLevels() {
		var startLastLevel = lastLevel;

		switch(startLastLevel) {
		case 1:StartCoroutine(SetLevel(level1,null));break;
		case 2:StartCoroutine(SetLevel(level2,klevel2));break;
		case 3:StartCoroutine(SetLevel(level3,klevel3));break;
		case 4:StartCoroutine(SetLevel(level4,klevel4));StartCoroutine(SetBonusLevel(level8,klevel8));break;
		case 5:StartCoroutine(SetLevel(level5,klevel5));break;
		case 6:StartCoroutine(SetLevel(level6,klevel6));break;
		case 7:StartCoroutine(SetLevel(level7,klevel7));StartCoroutine(SetBonusLevel(level9,klevel9));break;
		}
	
		startLastLevel++;	
		
		while(startLastLevel>lastLevel && startLastLevel<8) {
			switch(startLastLevel) {
			case 2:level2.SetActiveRecursively(false);klevel2.SetActiveRecursively(false);break;
			case 3:level3.SetActiveRecursively(false);klevel3.SetActiveRecursively(false);break;
			case 4:level4.SetActiveRecursively(false);klevel4.SetActiveRecursively(false);level8.SetActiveRecursively(false);klevel8.SetActiveRecursively(false);break;
			case 5:level5.SetActiveRecursively(false);klevel5.SetActiveRecursively(false);break;
			case 6:level6.SetActiveRecursively(false);klevel6.SetActiveRecursively(false);break;
			case 7:level7.SetActiveRecursively(false);klevel7.SetActiveRecursively(false);level9.SetActiveRecursively(false);klevel9.SetActiveRecursively(false);break;
			}
			startLastLevel++;
			yield return null;
		}

		yield break;
	}
	
	/// <summary>
	/// The transforms are collected before the klevel tree is deactivated, because
	/// GetComponentsInChildren skips inactive objects by default. They are then switched back on
	/// one every 0.2 s, and the level appears at the end. Level 1 is passed a null klevel, so it
	/// skips this reveal.
	/// </summary>
	IEnumerator SetLevel(GameObject level, GameObject klevel) {
		currentLevel = level;
		currentLastLevel = level;
		LatLon(level.transform.position);	
		
		if(klevel) {
			level.active = false;
			var ways = klevel.GetComponentsInChildren<Transform>();
			klevel.SetActiveRecursively(false);
			for(int i=0; i<ways.Length; i++) {
				ways[i].gameObject.active = true;
				yield return new WaitForSeconds(0.2f);
			}
			level.active = true;
		}
		
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(ScaleAnim());
		StartCoroutine(ShowPlay());
	}
	
	/// <summary>
	/// A stored value of 0 under the level's own name makes the bonus level the selection. It runs
	/// after SetLevel in ActiveLevels, so it overrides SetLevel's currentLevel, currentLastLevel
	/// and target angles.
	/// </summary>
	IEnumerator SetBonusLevel(GameObject level, GameObject klevel) {
		level.active = false;
		if( PlayerPrefs.GetInt(level.name) == 0) {
			currentLevel = level;
			currentLastLevel = level;
			LatLon(level.transform.position);
		}
		var ways = klevel.GetComponentsInChildren<Transform>();
		klevel.SetActiveRecursively(false);
		for(int i=0; i<ways.Length; i++) {
			ways[i].gameObject.active = true;
			yield return new WaitForSeconds(0.2f);
		}
		level.active = true;
	}

	/// <summary>
	/// Sets alpha to 0.5, which satisfies the flag click check in Update.
	/// </summary>
	void ActiveFlag() {

		var t = flag.color;
		t.a = 0.5f;
		flag.color = t;
		if (GlobalVars.playerName == "Sili")
			flag.texture = sflag;
		else
			flag.texture = bflag;

	}
}
