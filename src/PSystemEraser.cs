using UnityEngine;
using System.Collections;

public class PSystemEraser : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(WaitBeforeDeath(4));
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator WaitBeforeDeath(float s)
    {
        yield return new WaitForSeconds(s);
        Destroy(gameObject);
    }
}
