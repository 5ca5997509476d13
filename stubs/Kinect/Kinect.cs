// Stand-in for the Kinect v2 sensor and its SDK, which are not on these machines: only the calls
// that BodySourceView makes. The sensor sees one body: PlaceJoint puts a joint of it where it is
// told (joints not placed stand at the sensor's origin), and LoseBody takes the body away.
using System.Collections.Generic;

namespace Windows.Kinect
{
    public enum JointType
    {
        SpineBase, SpineMid, Neck, Head, ShoulderLeft, ElbowLeft, WristLeft, HandLeft,
        ShoulderRight, ElbowRight, WristRight, HandRight, HipLeft, KneeLeft, AnkleLeft, FootLeft,
        HipRight, KneeRight, AnkleRight, FootRight, SpineShoulder, HandTipLeft, ThumbLeft, HandTipRight, ThumbRight
    }

    // Metres from the sensor: y up, z away from it.
    public struct CameraSpacePoint
    {
        public float X, Y, Z;
    }

    public struct Joint
    {
        public CameraSpacePoint Position;
    }

    public class Body
    {
        public bool IsTracked { get; internal set; }
        public Dictionary<JointType, Joint> Joints { get; } = new Dictionary<JointType, Joint>();
    }

    public class KinectSensor
    {
        static readonly KinectSensor sensor = new KinectSensor();
        internal static readonly Dictionary<JointType, CameraSpacePoint> seen = new Dictionary<JointType, CameraSpacePoint>();

        public bool IsOpen { get; private set; }
        public BodyFrameSource BodyFrameSource { get; } = new BodyFrameSource();

        public static KinectSensor GetDefault() => sensor;
        public void Open() => IsOpen = true;

        public static void PlaceJoint(JointType joint, float x, float y, float z) =>
            seen[joint] = new CameraSpacePoint { X = x, Y = y, Z = z };

        public static void LoseBody() => seen.Clear();
    }

    public class BodyFrameSource
    {
        public int BodyCount => 6;
        public BodyFrameReader OpenReader() => new BodyFrameReader();
    }

    public class BodyFrameReader
    {
        // No frame comes from a sensor that is not open.
        public BodyFrame AcquireLatestFrame() => KinectSensor.GetDefault().IsOpen ? new BodyFrame() : null;
    }

    public class BodyFrame
    {
        // The first body is the one the sensor sees, tracked while any joint of it is placed.
        public void GetAndRefreshBodyData(IList<Body> bodies)
        {
            for (int i = 0; i < bodies.Count; i++)
            {
                var body = bodies[i] ??= new Body();
                body.IsTracked = i == 0 && KinectSensor.seen.Count > 0;
                body.Joints.Clear();
                for (var joint = JointType.SpineBase; body.IsTracked && joint <= JointType.ThumbRight; joint++)
                    body.Joints[joint] = new Joint { Position = KinectSensor.seen.GetValueOrDefault(joint) };
            }
        }

        public void Dispose() { }
    }
}
