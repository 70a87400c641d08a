using UnityEngine;

[System.Serializable]
public class PlecaDerecha : MonoBehaviour {
	
	public  Texture plecaSili;
	public  Texture plecaBili;
	public  GUIText goldText;
	
	
	
	

	
	// Use this for initialization
	public void Start () {
		
		if( GlobalVars.playerName == "Sili" ) 
			guiTexture.texture = plecaSili;
		else
			guiTexture.texture = plecaBili;
		
		
	}
	
	// Update is called once per frame
	public void Update () {
		
		
		
	}
	
	
}
