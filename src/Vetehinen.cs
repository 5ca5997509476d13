using UnityEngine;
using UnityEngine.AI;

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
	    Collider[] auditioners = Physics.OverlapSphere(this.transform.position, radius);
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
            // 256 is the layer mask for layer 8. The cheap CheckSphere runs first, and
            // OverlapSphere only runs on a hit.
            if (!scanning && Physics.CheckSphere(transform.position, radius, 256))
            ScanPerifer();
        }
	}

    void ScanPerifer()
    {
        scanning = true;
        Collider[] auditioners = Physics.OverlapSphere(this.transform.position, radius, 256);
        if (auditioners.Length == 1)
            SetToTarget(auditioners[0].transform);
        else if(auditioners.Length > 1 )
            SetToTarget(DistanceCheck(auditioners));                
            
        scanning = false;
    }

    void SetToTarget(Transform targ)
    {
        target = targ;
    }

    /// <summary>
    /// Returns the farthest collider, not the nearest; ties keep the earlier one.
    /// </summary>
    Transform DistanceCheck(Collider[] auditioners)
    {
        Transform farthest = auditioners[0].transform;
        float dist = Vector3.Distance(transform.position, auditioners[0].transform.position);
        for(int i = 1; i < auditioners.Length; i++)
        {
            float x = Vector3.Distance(transform.position, auditioners[i].transform.position);
            if (dist<x)
            {
                farthest = auditioners[i].transform;
                dist = x;
            }
        }
        return farthest;
    }

    void TargetCheck()
    {
        float x = Vector3.Distance(transform.position, target.position);
        // Past distanceLimit the target is dropped, and a rescan happens on the next frame.
        if (distanceLimit < x)
        {
            target = null;
        }
        else if (tooCloseDist >= x)
        {
            tooClose = true;
        }
        else if (tooCloseDist < x)
        {
            tooClose = false;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // A drop that hits the environment plays only the second particle child, unlike a stone
        // hit that plays both.
        if (other.transform.tag == "env")
        {
            GameObject water = Instantiate(SaunaManager._instance.waterPs, transform.position, Quaternion.identity);
            water.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
            Destroy(gameObject);
        }
    }

   
}
