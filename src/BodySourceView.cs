using System.Collections.Generic;
using UnityEngine;
using Windows.Kinect;

public class BodySourceView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static BodySourceView Instance;

    private KinectSensor _Sensor;
    private BodyFrameReader _Reader;
    private Body[] _Data;
    private Body _TrackedBody;

    private Dictionary<JointType, GameObject> _Joints = new Dictionary<JointType, GameObject>();
    private Vector3 rootOffset;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _Sensor = KinectSensor.GetDefault();

        if (_Sensor != null)
        {
            _Reader = _Sensor.BodyFrameSource.OpenReader();

            if (!_Sensor.IsOpen)
            {
                _Sensor.Open();
            }
        }
    }

    void Update()
    {
        if (_Reader == null)
        {
            return;
        }

        var frame = _Reader.AcquireLatestFrame();
        if (frame == null)
        {
            return;
        }

        if (_Data == null)
        {
            _Data = new Body[_Sensor.BodyFrameSource.BodyCount];
        }

        frame.GetAndRefreshBodyData(_Data);
        frame.Dispose();

        _TrackedBody = null;
        foreach (var body in _Data)
        {
            if (body != null && body.IsTracked)
            {
                _TrackedBody = body;
                break;
            }
        }

        // Joint objects exist only while a body is tracked.
        if (_TrackedBody == null)
        {
            foreach (GameObject jointObject in _Joints.Values)
            {
                Destroy(jointObject);
            }
            _Joints.Clear();
            return;
        }

        // One child per joint, named after its JointType, since the other scripts find joints by
        // that name.
        for (JointType jt = JointType.SpineBase; jt <= JointType.ThumbRight; jt++)
        {
            if (!_Joints.ContainsKey(jt))
            {
                GameObject jointObject = new GameObject(jt.ToString());
                jointObject.transform.parent = this.transform;
                _Joints[jt] = jointObject;
            }

            _Joints[jt].transform.position = GetVector3FromJoint(_TrackedBody.Joints[jt]) - rootOffset;
        }
    }

    /// <summary>
    /// From now on the body's SpineBase stands at this object's x and z; its height is kept.
    /// </summary>
    public void ResetRootPosition()
    {
        if (_TrackedBody == null)
        {
            return;
        }

        rootOffset = GetVector3FromJoint(_TrackedBody.Joints[JointType.SpineBase]) - transform.position;
        rootOffset.y = 0f;
    }

    /// <summary>
    /// Kinect metres become scene units at 10 a metre. Kinect space is right-handed and the scene
    /// left-handed, so z is flipped: the player facing the sensor faces +z.
    /// </summary>
    private Vector3 GetVector3FromJoint(Joint joint)
    {
        return transform.position + new Vector3(joint.Position.X * 10f, joint.Position.Y * 10f, -joint.Position.Z * 10f);
    }
}
