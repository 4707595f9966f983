using UnityEngine;

public class DefaultSkin : MonoBehaviour {

	//Set Default Skin
	public GUISkin MyGUISkin2;
	//Load Skin
	public static GUISkin MyGUISkin;
	//Determine if Skin is Global
	private bool isLoaded;
	
	//Called at the start of game
	void Awake(){
			
			//Take the game object the script is attached to and check the name to compare with other game objectss	
			GameObject thisObject = GameObject.Find(gameObject.name);
			
			//Acting as a game in a scene or not
			DefaultSkin script = (DefaultSkin)thisObject.GetComponent("DefaultSkin");
			// Find returns the first object with this name, which may be a copy kept from an
			// earlier scene. If that copy has already loaded, this one neither replaces the static
			// skin nor persists.
			if (script.isLoaded == false) 
			{
				//Loads the new skin into the globally accessible static skin
				MyGUISkin = MyGUISkin2;
				
				//if you set this false your object will not live to level swapping		
				DontDestroyOnLoad(this);
				isLoaded = true;
			}
		
	}//END AWAKE
	
}//END SCRIPT
