/*
 * Pours water from the scoop. When the scoop's mesh collider enters this trigger, a coroutine
 * spawns waterPrefab at spawnPoint at once and then every spawnRate seconds. Leaving the trigger
 * clears the flag, and the loop ends after its current wait without spawning again.
 */
using System.Collections;
using UnityEngine;

public class WaterSpawner : MonoBehaviour
{
    public Collider targetRB;
    public Transform spawnPoint;
    public GameObject waterPrefab;
    public float spawnRate;

    private bool spawnWater;

    void Start()
    {
        // The trigger reacts only to the MeshCollider found under the object named "scoop".
        targetRB = GameObject.Find("scoop").GetComponentInChildren<MeshCollider>();
    }

    IEnumerator SpawnWater()
    {
        spawnWater = true;
        print("Triggered, wait for a second");
        
        while (spawnWater)
        {
            Instantiate(waterPrefab, spawnPoint.position, Quaternion.identity);

            // With spawnRate 0.5, two drops are spawned per second.
            yield return new WaitForSeconds(spawnRate);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider == targetRB)
        {
            // One pour at a time: a coroutine left by an earlier enter stops first.
            StopAllCoroutines();
            StartCoroutine(SpawnWater());
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if(collider == targetRB)
        {
            // The running coroutine sees this at its next check and stops spawning.
            spawnWater = false;
        }
    }

    void Update()
    {

    }
}
