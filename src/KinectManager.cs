/*
 * Reads Kinect joint data from scene objects named after JointType values, finding each by name on
 * every call, dropping z to zero and returning zero when an object is absent. The screen-position
 * methods project those world results through the main camera. CalculateHeadShoulderDifference
 * starts a coroutine that averages the head-to-spine-shoulder gap and head height over 120 frames,
 * and HeadShoulderDifferenceFloat reports 0 until that run sets isHeadShoulderCalculated. Awake
 * publishes the component through the static Instance.
 */
#region Includes // Using Sections

using System.Collections;
using UnityEngine;
using Windows.Kinect;

#endregion


public class KinectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever KinectManager awoke last.
    /// </summary>
    public static KinectManager Instance;


    #region Public Methods // Content

    // Left Hand Orientation
    public float LeftHandOrientation()
    {
        // SANITY CHECK
        bool sanity = GameObject.Find(JointType.HandLeft.ToString()) != null && GameObject.Find(JointType.WristLeft.ToString()) != null;

        // Process
        if (sanity)
        {
            Vector3 handLeft = GameObject.Find(JointType.HandLeft.ToString()).transform.position;
            handLeft.z = 0.0f;

            Vector3 wristLeft = GameObject.Find(JointType.WristLeft.ToString()).transform.position;
            wristLeft.z = 0.0f;

            // The vector runs from hand to wrist, and Vector3.Angle is unsigned, from 0 to 180: a
            // wrist straight below the hand gives 0, and a wrist straight above it gives 180.
            var tAngle = Vector3.Angle(Vector3.down, wristLeft - handLeft);
            // Negating when the wrist is left of the hand widens the range to -180..180, so tilts
            // to either side can be told apart.
            if(wristLeft.x < handLeft.x)
            {
                tAngle *= -1;
            }

            return tAngle;
        }
        // A missing hand or wrist reads as 0, the same value as a hand pointing straight down.
        return 0.0f;
    }

    // Right Hand Orientation Z
    public float RightHandOrientation()
    {
        // SANITY CHECK
        bool sanity = GameObject.Find(JointType.HandRight.ToString()) != null && GameObject.Find(JointType.WristRight.ToString()) != null;

        // Process
        if (sanity)
        {
            Vector3 handRight = GameObject.Find(JointType.HandRight.ToString()).transform.position;
            handRight.z = 0.0f;

            Vector3 wristRight = GameObject.Find(JointType.WristRight.ToString()).transform.position;
            wristRight.z = 0.0f;

            // This mirrors the left-hand calculation, so both hands share the same sign rule based
            // on screen x.
            var tAngle = Vector3.Angle(Vector3.down, wristRight - handRight);
            if (wristRight.x < handRight.x)
            {
                tAngle *= -1;
            }

            return tAngle;
        }
        return 0.0f;
    }

    // Left Hand Position in the world
    public Vector3 LeftHandPositionWorld()
    {
        // SANITY CHECK
        bool sanity = GameObject.Find(JointType.HandLeft.ToString()) != null;

        // Process
        if (sanity)
        {
            Vector3 handLeft = GameObject.Find(JointType.HandLeft.ToString()).transform.position;
            handLeft.z = 0.0f;
            return handLeft;
        }
        // A missing joint returns the origin, which callers cannot tell apart from a joint that
        // really sits at (0,0,0).
        return Vector3.zero;
    }

    // Right Hand Position in the world
    public Vector3 RightHandPositionWorld()
    {
        // SANITY CHECK
        bool sanity = GameObject.Find(JointType.HandRight.ToString()) != null;

        // Process
        if (sanity)
        {
            Vector3 handRight = GameObject.Find(JointType.HandRight.ToString()).transform.position;
            handRight.z = 0.0f;
            return handRight;
        }
        return Vector3.zero;
    }

    // Head Position in the world
    public Vector3 HeadPositionWorld()
    {
        // SANITY CHECK
        bool sanity = GameObject.Find(JointType.Head.ToString()) != null;

        // Process
        if (sanity)
        {
            Vector3 head = GameObject.Find(JointType.Head.ToString()).transform.position;
            head.z = 0.0f;
            return head;
        }
        return Vector3.zero;
    }

    public Vector3 LeftShoulderPositionWorld()
    {
        // SANITY CHECK
        bool sanity = GameObject.Find(JointType.ShoulderLeft.ToString()) != null;

        // Process
        if (sanity)
        {
            Vector3 shoulderLeft = GameObject.Find(JointType.ShoulderLeft.ToString()).transform.position;
            shoulderLeft.z = 0.0f;
            return shoulderLeft;
        }
        return Vector3.zero;
    }

    public Vector3 RightShoulderPositionWorld()
    {
        // SANITY CHECK
        bool sanity = GameObject.Find(JointType.ShoulderRight.ToString()) != null;

        // Process
        if (sanity)
        {
            Vector3 shoulderRight = GameObject.Find(JointType.ShoulderRight.ToString()).transform.position;
            shoulderRight.z = 0.0f;
            return shoulderRight;
        }
        return Vector3.zero;
    }

    public Vector3 SpineMidPositionWorld()
    {
        // SANITY CHECK
        bool sanity = GameObject.Find(JointType.SpineMid.ToString()) != null;

        // Process
        if (sanity)
        {
            Vector3 spineMid = GameObject.Find(JointType.SpineMid.ToString()).transform.position;
            spineMid.z = 0.0f;
            return spineMid;
        }
        return Vector3.zero;
    }

    // Left Hand Position in the screen
    public Vector3 LeftHandPositionScreen()
    {
        // If the hand is missing, the world origin is projected instead, and the depth from
        // WorldToScreenPoint is thrown away.
        Vector3 handLeft = Camera.main.WorldToScreenPoint(LeftHandPositionWorld());
        handLeft.z = 0.0f;
        return handLeft;
    }

    // Right Hand Position in the screen
    public Vector3 RightHandPositionScreen()
    {
        Vector3 handRight = Camera.main.WorldToScreenPoint(RightHandPositionWorld());
        handRight.z = 0.0f;
        return handRight;
    }

    // Head Position in the screen
    public Vector3 HeadPositionScreen()
    {
        // Unlike the hand variants, this keeps z, the distance from the camera.
        Vector3 head = Camera.main.WorldToScreenPoint(HeadPositionWorld());
        return head;
    }

    /// <summary>
    /// Reset to false when a calibration run starts and set true only after its averages are final.
    /// </summary>
    public bool isHeadShoulderCalculated { get; set; }
    
    public float defaultHeadHeight { get; set; }

    /// <summary>
    /// Counts frames, not seconds: each pass yields once, so the loop spans 120 frames whatever the
    /// frame rate. Both joint objects are looked up once, before the loop starts.
    /// </summary>
    IEnumerator HeadShoulderDifference()
    {
        isHeadShoulderCalculated = false;

        var timer = 0f;
        difference = 0;
        defaultHeadHeight = 0;

        var headObject = GameObject.Find(JointType.Head.ToString());
        var shoulderObject = GameObject.Find(JointType.SpineShoulder.ToString());

        //average out the distance to one value

        while (timer < 120)
        {
            timer++;
            // Each pass adds one frame's absolute vertical gap, so the sum only becomes an average
            // after the division below.
            difference += Mathf.Abs(headObject.transform.position.y - shoulderObject.transform.position.y);
            defaultHeadHeight += headObject.transform.position.y;
            yield return null;
        }

        //get head to shoulder distance
        difference = difference / timer;

        // The timer ends at exactly 120, so each sum is divided by 120. For example, a head steady
        // at y = 1.5 sums to 180, and 180 / 120 gives 1.5.
        defaultHeadHeight = defaultHeadHeight / timer;
        isHeadShoulderCalculated = true;
        print("difference median: " + difference + ", head height: " + defaultHeadHeight);
    }

    public float HeadShoulderDifferenceFloat()
    {
        if (isHeadShoulderCalculated)
        {
            // This is the 120-frame mean of the head-to-spine-shoulder distance.
            return difference;
        }
        return 0f;
    }

    public void CalculateHeadShoulderDifference()
    {
        // The coroutine resets isHeadShoulderCalculated, difference and defaultHeadHeight to zero
        // before it starts sampling.
        StartCoroutine(HeadShoulderDifference());
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// Holds the running sum during calibration and the mean afterwards, which is why it is only
    /// exposed once the flag is true.
    /// </summary>
    float difference;
}

#endregion
