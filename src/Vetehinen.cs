/*
 * A water drop. While it has no target, it checks a sphere of the given radius on layer mask 256
 * (layer 8 only) and takes the farthest collider found as its target. With a target, it drops the
 * target once beyond distanceLimit, or otherwise sets tooClose from tooCloseDist. Kivi sets hasHit
 * when the drop cools a stone. A collision with an "env"-tagged object spawns a splash and
 * destroys the drop.
 */
using UnityEngine;

public class Vetehinen : MonoBehaviour
{

    public Rigidbody rb;

    public bool hasHit;
    public bool scanning;
    public bool tooClose;
    public float distanceLimit;
    public float radius;
    public float speed;
    public float tooCloseDist;
    public Transform target;

	// Use this for initialization

	void Start ()
	{
        rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
	    if (target != null)
	    {
            TargetCheck();
        }
        else
	    {
            // CheckSphere is a cheap yes-or-no test made before OverlapSphere builds the candidate
            // array.
            if (!scanning && Physics.CheckSphere(transform.position, radius, 256))
            ScanPeriphery();
        }
	}

    void ScanPeriphery()
    {
        scanning = true;
        // The same radius and mask as the check in Update, so at least one candidate is normally
        // present.
        Collider[] candidates = Physics.OverlapSphere(this.transform.position, radius, 256);
        if (candidates.Length == 1)
            SetToTarget(candidates[0].transform);
        else if(candidates.Length > 1 )
            SetToTarget(DistanceCheck(candidates));                
            
        scanning = false;
    }

    void SetToTarget(Transform targ)
    {
        target = targ;
    }

    /// <summary>
    /// Keeps the farthest candidate, with ties staying with the earlier one: distances 1, 3 and 2
    /// select the second.
    /// </summary>
    Transform DistanceCheck(Collider[] candidates)
    {
        Transform farthest = candidates[0].transform;
        float dist = Vector3.Distance(transform.position, candidates[0].transform.position);
        for(int i = 1; i < candidates.Length; i++)
        {
            float distance = Vector3.Distance(transform.position, candidates[i].transform.position);
            if (dist<distance)
            {
                farthest = candidates[i].transform;
                dist = distance;
            }
        }
        return farthest;
    }

    void TargetCheck()
    {
        float distance = Vector3.Distance(transform.position, target.position);
        // The order matters: a target beyond distanceLimit is cleared and tooClose keeps its
        // previous value.
        if (distanceLimit < distance)
        {
            target = null;
        }
        else if (tooCloseDist >= distance)
        {
            tooClose = true;
        }
        else if (tooCloseDist < distance)
        {
            tooClose = false;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.transform.tag == "env")
        {
            GameObject water = Instantiate(SaunaManager._instance.waterPs, transform.position, Quaternion.identity);
            // Only the second child particle system plays here, while a stone hit in Kivi plays
            // both.
            water.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
            Destroy(gameObject);
        }
    }

   
}
