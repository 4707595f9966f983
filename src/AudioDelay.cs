/*
 * Keeps delay settings in step with the required AudioDelayScript component. Awake copies its
 * delay, play-once and loop values onto these public fields, Start gives it this object's audio
 * source, and each Update writes the fields back and reads its elapsed count.
 */
using UnityEngine;

[RequireComponent( typeof(AudioDelayScript))]
public class AudioDelay : MonoBehaviour {

    public float delayTime = 30f;
    public bool playOnce = true;
    public bool loopAfterFirst = false;
    public float delayTimeCount;

    public bool playing;
    public float audioLength;
	//	 Component varables
	//----------------------------------
	private AudioDelayScript delayAudio = new AudioDelayScript();
	//	 Mono functions
	//----------------------------------
	void Awake(){
		delayAudio = (AudioDelayScript) gameObject.GetComponent("AudioDelayScript");
        delayTime = delayAudio.delayTime;
        playOnce = delayAudio.playOnce;
        loopAfterFirst = delayAudio.loopAfterFirst;
	}
	// Use this for initialization
	void Start () {
        delayAudio.audioFile = this.audio;     
        // With loopAfterFirst set, playOnce is forced true, and Update then passes that value to
        // the script.
        if (loopAfterFirst) 
        {
            playOnce = true;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Runs every frame, so later edits to these public fields reach the script.
        delayAudio.delayTime = delayTime;
        delayAudio.playOnce = playOnce;
        delayAudio.loopAfterFirst = loopAfterFirst;
        delayTimeCount = delayAudio.getDelayTimeCount();
	}
}
