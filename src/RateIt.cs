/*
 * Shows a rate prompt with ok and cancel buttons, scaled up on wider screens and reskinned for the
 * Sili player. Clicking ok plays the click sound, sends ShowHide to the main camera, opens the
 * store page, saves RateIt as -1 and destroys the prompt; cancel does the same without opening the
 * page and saves 0. SetText picks the rating request or the completion message.
 */
using UnityEngine;

[System.Serializable]
public class RateIt : MonoBehaviour {
	
	public 	GUITexture ok;
	public  GUITexture cancel;
	public 	GUIText rate;
	public Texture sok;
    public Texture scancel;
	private AudioClip click;
	private GameObject _camera;
	private string txt = "Looks you are enjoying the game.\nPlease take a minute and rate it on the App Store.\nThanks!";
	
	private string txt2 = "Congratulations! You have saved both planets.\n Now you can try with different character.\n If you have not rated this game yet,\n please take a minute and do so.";
	private float scaleFactor = 1;
	
	public void Awake() {
		_camera = Camera.main.gameObject;
		
		float w = Screen.width;
		float h = Screen.height;
		// Aspect ratio times ten, truncated: 1920x1080 gives 17.77, so 17 and a scale of 1.2;
		// 1280x800 gives 16 and 1.1; other ratios keep 1.
		int resIndex = (int)((w / h) * 10);
		
		if(resIndex == 16) scaleFactor = 1.1f;
		if(resIndex == 17) scaleFactor = 1.2f;
		
		
	}
	
	public void Start () {
		
		ok.transform.localScale = ok.transform.localScale*scaleFactor;
		cancel.transform.localScale = cancel.transform.localScale*scaleFactor;
		
		click = Resources.Load("Sounds/click") as AudioClip;
		
		if(Screen.width > 1500)
			rate.fontSize = 60;
		
		if( GlobalVars.playerName == "Sili" ) { 
		ok.texture = sok;
		cancel.texture = scancel;
		}
}
	
	
	public void Update () {
		if(Input.GetMouseButtonDown(0)){
			
			
		 if(ok.HitTest(Input.mousePosition)){
			_camera.audio.PlayOneShot(click);
			_camera.SendMessage("ShowHide", true);
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game");
			PlayerPrefs.SetInt("RateIt", -1);
			Destroy(gameObject);
			
		 }else if(cancel.HitTest(Input.mousePosition)){
			_camera.audio.PlayOneShot(click);
			_camera.SendMessage("ShowHide", true);
			PlayerPrefs.SetInt("RateIt", 0);
			Destroy(gameObject);
			
			
			}
			
		
		}
		
		
	}
	
	public void SetText (bool flag){
		
		if(flag)
		rate.text = txt;
		else
		rate.text = txt2;
	}
}
