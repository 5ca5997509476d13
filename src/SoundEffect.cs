/*
 * Shared sound player reached through se, which is set by the last copy to awaken. Drinks and
 * Steam each pick a random clip and play it only when their source is idle, so repeated calls do
 * not cut a sound short.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {

    //SoundEffects
    public static SoundEffect se;
    public AudioClip[] drinking;
    public AudioClip[] steamSounds;
    
    public AudioSource drink;
    public AudioSource steaming;

    // Use this for initialization
    void Awake() {
        se = this;
	}
	
	// Update is called once per frame
	void Update () {
        
    }
    

    public void Drinks()
    {
        if (!drink.isPlaying)
        {
            // The integer Random.Range excludes its upper bound, so only drinking[0] or
            // drinking[1] is chosen.
            drink.clip = drinking[Random.Range(0, 2)];
            drink.Play();
        }
    }
    
    #region Steam
    public void Steam()
    {
        if (!steaming.isPlaying)
        {
            // Indexes 0 to 3, so only the first four steam clips are chosen.
            steaming.clip = steamSounds[Random.Range(0,4)];
            steaming.Play();
        }
    }
    #endregion
}
