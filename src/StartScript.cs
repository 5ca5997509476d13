/*
 * A start trigger. While a collider stays inside, it adds up time. Once more than one second has
 * passed, it asks the "Skobe" SoundManager to fade, and that fade calls StartGame to load scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScript : MonoBehaviour {

    public float timePassed;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerStay(Collider kuuppa)
    {

        // timePassed is never reset, so time from separate stays adds up.
        timePassed = timePassed + Time.deltaTime;
        
        if (timePassed > 1)
        {
            GameObject.Find("Skobe").GetComponent<SoundManager>().Fading();
        }
        
    }

    public void StartGame()
    {
        
        SceneManager.LoadScene(1);
    }
}
