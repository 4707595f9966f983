using UnityEngine;

/// <summary>
/// Plays the attached clip once delayTime seconds have passed, and optionally repeats it. A copy
/// that finds an already loaded script of the same name stays idle.
/// </summary>
public class AudioDelayScript : MonoBehaviour {

	
	//Set default amount of time until sound is played
	public float delayTime = 30f;
	//Allow for looping of audio after each delay
	public bool loopAfterFirst;
	//If true the audio deactivates after playing once
	public bool playOnce = true;
	//Allows for the audio to be safe in between scenes
	public bool persistAfterSceneChange;
	//The attached audio file
	public AudioSource audioFile;
	//The counter for the amount of time until the audio file plays
	private float delayTimeCount;
	//If the audio is currently playing
	private bool playing;
	//How long the audio file is to determine when to allow for the next play back of that audio
	private float audioLength;
	//If the audio is the persist type this determines if the script has loaded
	private bool isLoaded;
	//Determines if the script should start... this should work with the persist function above but this was a backup just for manual control over the if the start should run
	private bool dontStart;
	
	//This initializes the audio script
	void Awake(){
		//Takes the game object the script is attached to and checks the name to compare with other game objects
		GameObject thisObject = GameObject.Find(gameObject.name);	
		//Creates a new reference to the current game object AudioDelayScript attached to the current game object
		AudioDelayScript script = (AudioDelayScript)thisObject.GetComponent("AudioDelayScript");
		
		//Check for if persist after scene change is true and if the script has already loaded
		if(persistAfterSceneChange && !(script.getIsLoaded())){
			//Tell the engine not to destroy the audio script
			DontDestroyOnLoad(this);
		}
		
		//Check if the audio has already loaded
		if(script.getIsLoaded()==true){
			//Set start to false
			dontStart = true;
			
		}
	}
	
	// Use this for initialization
	void Start () {
		//Check for if start has been set to true
		if(dontStart == true){
			//Exit the start function
			return;
		}
		
		//Set up default values for the audio
		isLoaded = true;
		// This replaces any source assigned in the inspector with the AudioSource on this object.
		audioFile = audio;
		delayTimeCount = delayTime;
		audioLength = audioFile.clip.length;
		
		//Check for if the sound has a play on awake instance... this is here to preventing playing the sound twice
		if(audioFile.playOnAwake==true){
			// Marking it as played stops Update from triggering a second play after the delay.
			playing = true;
		}
		
		//Check for loop, if it is true the sound will play ever delay time
		if(loopAfterFirst==true){
			audioFile.loop = true;
			// Forcing playOnce skips the re-arm block in Update, so the source's own loop repeats
			// and the delay applies only before the first play.
			playOnce = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		//Check for if start has been set to true
		if(dontStart == true){
			//Exit the start function
			return;
					
		}
		
		//If the sound is just set to loop from the start, do noting with the script
		if(audioFile.playOnAwake==true && audioFile.loop==true){
			// A source that is already looping from awake needs no scheduling here.
			return;
		}
		
		//Check to see if the sound has loaded and play time is yet to at 0 or play has happened
		if(delayTimeCount <= 0 && playing==false){
			//Check if the loop is on
			if(loopAfterFirst==true){
				//Play;
				audioFile.Play();
			} else {
				//Play one instance of the clip
				audioFile.PlayOneShot(audioFile.clip);	
			}
			
			//Set parameters for play to true
			playing = true;
		}
		
		//Check for if delay time is greater than 0 and not played
		if(delayTimeCount > 0 && playing==false){
			//Count down by delta time to one second
			delayTimeCount-=Time.deltaTime;	
		}
		
		//Check is play is true and play once is false
		if(playing==true && playOnce==false){
			//Count down to length of script playing
			audioLength-=Time.deltaTime;
			//When audio has ended
			if(audioLength<=0){
				//Turn playing off and set count down for loop
				playing = false;
				// Re-arm by waiting out the clip and then the delay again. With a delay of 30 and
				// a 5 second clip, the sound plays near 30, 65 and 100 seconds.
				audioLength = audioFile.clip.length;
				delayTimeCount = delayTime;
			}
		}
	}
	
	//Get time count, for audio playback
	public float getDelayTimeCount(){
		//Return the value
		return delayTimeCount;			
	}
	
	//Get playing, for looping delay
	public bool getPlaying(){
		//Return the value
		return playing;
	}
	
	//Check the audio length, for looping delay
	public float getAudioLength(){
		//Return the value
		return audioLength;
	}
	
	//Getter, for if the audio has been persisted after a scene change
	public bool getIsLoaded(){
		//Return the value
		return isLoaded;
	}
	
	//Get if the script should start
	public bool getDontStart(){
		//Return the value
		return dontStart;
	}
}
