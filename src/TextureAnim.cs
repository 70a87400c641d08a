using UnityEngine;

[System.Serializable]
public class TextureAnim : MonoBehaviour {

	public float iSpeed;
	private Material mMaterial;
	private float mTime;
	
	public virtual void Start() {
		// set up our material / shader
		mMaterial = renderer.material;
		mTime = 0;
	}
 
	public virtual void Update() {
		// decrement our time counter
		mTime -= Time.deltaTime * iSpeed;
	 
		// shift our texture down
		mMaterial.SetTextureOffset("_MainTex", new Vector2(0,mTime));
		
		if (audio)
		{
			if (Mathf.Abs(GlobalVars.isSound-1) != 0 && audio.volume == 0) // off
			{
				audio.volume = 1;
			}
			else if (Mathf.Abs(GlobalVars.isSound-1) == 0 && audio.volume == 1) // on
			{
				audio.volume = 0;
			}
		}
	}
}
