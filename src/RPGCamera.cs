using UnityEngine;

public class RPGCamera : MonoBehaviour {

	//If true the mouse no longer locks the camera
	public bool lockDisabled;
	
	//Called by the chat while the mouse is held on it
	public void disableLock(bool disable){
		lockDisabled = disable;
	}
}
