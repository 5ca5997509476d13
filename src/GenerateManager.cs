using UnityEngine;

public class GenerateManager : MonoBehaviour
{
    public GameObject managerPrefab;

    void Awake()
    {
        // Spawns the manager prefab only when no PlayerManager exists, so a reload does not
        // duplicate it.
        if (FindObjectOfType<PlayerManager>() == null)
        {
            Instantiate(managerPrefab);
        }
    }

    // Update is called once per frame
    void Update()
    {
		
	}
}
