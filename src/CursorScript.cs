using UnityEngine;


public class CursorScript : MonoBehaviour {

	// Image of the new cursor to use
	public Texture NewCursor;
	
	
	// Use this for initialization
	void Awake () {
	
	
		
	}
	
	// Called to initailize object for game
	void Start () {
		
		//Hide the default cursor
		Screen.showCursor = false;
	
	}
	
	// Called once per frame
	void Update () {
	
	}
 

	void OnGUI() {
		
		// Get the location of the mouse cursor
		Vector3 destination = Input.mousePosition;
			
		// Create a rectangle to place the new cursor in
		Rect pos = new Rect(destination.x, Screen.height - destination.y,NewCursor.width, NewCursor.height);
		
		// Send the holding rectangle to the new cursor placement.
		GUI.Label(pos, NewCursor);
			
		}// End Void On Gui
}
