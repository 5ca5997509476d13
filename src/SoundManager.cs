/*
 * Fades the attached audio once Fading is called. On each frame it lowers the volume by 0.3 per
 * second. When the volume is 0.05 or below, it calls StartGame on the StartScript of the object
 * named StartButton.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource s;
    bool startFade;
    public float audiovolume = 1f;

	// Use this for initialization
	void Start () {

        s = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
	
        if (startFade)
        {
            FadeSound();
        }
	}


    public void FadeSound()
    {
        // The threshold test reads the source volume, while the decrease is tracked in
        // audiovolume.
        if(s.volume > .05)
        {
            // Starting from 1, reaching 0.05 takes about (1 - 0.05) / 0.3 ≈ 3.2 seconds.
            audiovolume -= 0.3f*Time.deltaTime;
            
            s.volume = audiovolume;
        }
        else
        {
            // Clearing the flag stops Update from calling FadeSound.
            startFade = false;
            GameObject.Find("StartButton").GetComponent<StartScript>().StartGame();
        }
    }

    public void Fading()
    {
        startFade = true;
        
                    
    }
}
