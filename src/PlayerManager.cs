/*
 * Persistent player rig. It creates the camera and Kinect objects, then polls until the Head joint
 * object exists and recenters tracking once it does. On each physics step the camera follows the
 * head, the scoop eases toward the right hand, and the bottle eases toward the left hand tip.
 * Bringing the bottle near the neck counts as drinking. Update handles Space to recenter, Escape
 * to reload scene 0, and restarts the head search while no head is known.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using Windows.Kinect;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;
    public GameObject cameraObject { get; set; }
    private GameObject HeadObject;
    public GameObject cameraPrefab;
    public GameObject kinectPrefab;
    private GameObject kinectObject;
    public GameObject scoop;
    public GameObject bottle;

    private Quaternion scoopLookRotation;
    private Vector3 scoopDirection;

    private Quaternion bottleLookRotation;
    private Vector3 bottleDirection;

    private float bottleToNeckDistance;

    private Vector3 bottleLookAtDirection;
    private Vector3 velo;

    /// <summary>
    /// Polls once per frame by joint name. On the first hit it stores the head, recenters VR
    /// tracking and the body root, and the loop ends because HeadObject is no longer null.
    /// </summary>
    IEnumerator FindHead()
    {
        GameObject head = null;

        while (HeadObject == null)
        {
            head = GameObject.Find(JointType.Head.ToString());

            if (head != null)
            {
                HeadObject = head;
                InputTracking.Recenter();
                BodySourceView.Instance.ResetRootPosition();
                print("FOUND THE HEAD");
            }

            yield return null;
        }
    }
    
    void Awake()
    {
        // The first instance takes the static reference and persists across scene loads; a later
        // one, from a reloaded scene, is destroyed.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
            return;
        }
        Destroy(gameObject);

    }

    void Start()
    {
        // Both spawned rigs are parented under this object so they move with it.
        cameraObject = Instantiate(cameraPrefab);
        cameraObject.transform.parent = this.transform;

        kinectObject = Instantiate(kinectPrefab);
        kinectObject.transform.parent = this.transform;
    
        StartCoroutine(FindHead());

    }

    void FixedUpdate()
    {
        // Only position is copied from the head joint.
        if (HeadObject != null && cameraObject != null)
        {
            cameraObject.transform.position = HeadObject.transform.position;
        }

        // The elbow test relies on the implicit bool conversion of a Unity object, which is false
        // when Find returns null.
        if (GameObject.Find(JointType.WristRight.ToString()) != null && GameObject.Find(JointType.HandRight.ToString()) != null
                && GameObject.Find(JointType.ElbowRight.ToString()))
        {
            // Pointing from the elbow through the scoop aligns the scoop with the forearm.
            scoopDirection = scoop.transform.position - GameObject.Find(JointType.ElbowRight.ToString()).transform.position;
            scoopLookRotation = Quaternion.LookRotation(scoopDirection);
            
            // Lerp with t = fixedDeltaTime*3: at a 0.02 s step, t is 0.06, so the scoop closes 6%
            // of the remaining gap each step.
            scoop.transform.position = Vector3.Lerp(scoop.transform.position, GameObject.Find(JointType.HandRight.ToString()).transform.position,
                Time.fixedDeltaTime * 3f);

            scoop.transform.rotation = Quaternion.Lerp(scoop.transform.rotation, scoopLookRotation, Time.fixedDeltaTime * 3f);
            
        }

        if (GameObject.Find(JointType.HandTipLeft.ToString()) != null)
        {
            Vector3 spineBasePositionInWorldSpace = GameObject.Find(JointType.SpineBase.ToString()).transform.position;
            
            bottleToNeckDistance = Vector3.Distance(bottle.transform.position, GameObject.Find(JointType.Neck.ToString()).transform.position);

            // Under 2 units (0.2 m) the bottle is at the mouth.
            EffectManager.Instance.isDrinking = bottleToNeckDistance < 2f;
            if (EffectManager.Instance.isDrinking)
            {
                // Drinks starts a clip only when none is playing, so calling it on every step
                // while drinking does not restart the sound.
                SoundEffect.se.Drinks();
            }

            // Within 4 units the bottle points away from the spine base.
            if ( bottleToNeckDistance < 4f)
            {
                bottleDirection = bottle.transform.position - spineBasePositionInWorldSpace;
            }
            else
            {
                // This difference reduces to Vector3.up, so away from the body the bottle takes a
                // fixed orientation.
                bottleDirection = bottle.transform.position - (bottle.transform.position + Vector3.down);
            }

            bottleLookRotation = Quaternion.LookRotation(bottleDirection);
            bottleLookRotation = Quaternion.Inverse(bottleLookRotation);
            
            // Position eases at 6× and rotation at 3×, so the bottle reaches the hand before it
            // finishes turning.
            bottle.transform.position = Vector3.Lerp(bottle.transform.position,
                GameObject.Find(JointType.HandTipLeft.ToString()).transform.position, Time.fixedDeltaTime * 6f);

            bottle.transform.rotation = Quaternion.Lerp(bottle.transform.rotation, bottleLookRotation, Time.fixedDeltaTime * 3f);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            InputTracking.Recenter();
            BodySourceView.Instance.ResetRootPosition();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Scene 0 reloads while this object persists; the new scene's PlayerManager destroys
            // itself in Awake.
            SceneManager.LoadScene(0);
        }


        // While no head is found, FindHead starts again every frame, in place of the one running.
        if (HeadObject == null)
        {
            // Only FindHead is started on this behaviour, so stopping all coroutines stops the
            // previous search.
            StopAllCoroutines();
            StartCoroutine(FindHead());
        }
    }
}
