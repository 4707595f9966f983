using UnityEngine;

public class CheckPUN : MonoBehaviour {

	private bool connectFailed;
	private bool canStart;

	
	
	// Use this for initialization
	public void Awake () {

	// The splash screen must run first to load the global values. Returning early leaves canStart
	// false.
	if (!GlobalPlayerVariables.HasLoaded) {
		Application.LoadLevel("SplashScreen");
		return;
	}

	if (!GlobalPlayerVariables.LoggedIn || GlobalPlayerVariables.username == string.Empty) { 
		// If their account state says they are not logged in or they haven't put in a name
		// send them back to the login screen
		Application.LoadLevel("Login");
		return; // break out of awake since we are loading a new level
	}
	
	canStart = true;
			
	}

	
	// Update is called once per frame
	public void Start () {
	
		if (!canStart) {
			return;
		}
	
	}
	
	public void Update(){
		
		// This is checked every frame, so losing the Photon connection sends the player to Login
		// from any scene using this script.
		if (!PhotonNetwork.connected) {
			Application.LoadLevel("Login");	
		}
		
	}
}
