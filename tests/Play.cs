using UnityEngine;
using UnityEngine.SceneManagement;
using Windows.Kinect;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The player before the stand-in sensor, and the checks the tests share.</summary>
static class Play
{
    // 2 m before the sensor, hands low. Once recentred, a joint at (X, Y, Z) stands at
    // (10X, 10 + 10Y, 20 - 10Z): SpineBase at (0, 7, 0), the head at (0, 15, 0).
    public static void Stand()
    {
        Joint(JointType.SpineBase, 0, -0.3f, 2);
        Joint(JointType.SpineShoulder, 0, 0.3f, 2);
        Joint(JointType.Neck, 0, 0.35f, 2);
        Joint(JointType.Head, 0, 0.5f, 2);
        Joint(JointType.ElbowRight, 0.25f, -0.2f, 1.9f);
        Joint(JointType.WristRight, 0.3f, -0.3f, 1.9f);
        Joint(JointType.HandRight, 0.3f, -0.4f, 1.9f);
        Joint(JointType.WristLeft, -0.3f, 0.1f, 1.9f);
        Joint(JointType.HandLeft, -0.3f, 0, 1.9f);
        Joint(JointType.HandTipLeft, -0.3f, 0, 1.8f);
        Joint(JointType.AnkleLeft, -0.1f, -1, 2);
        Joint(JointType.AnkleRight, 0.1f, -1, 2);
    }

    public static void Joint(JointType joint, float x, float y, float z) => KinectSensor.PlaceJoint(joint, x, y, z);

    // The scoop in the start button, over the stove, or low; the bottle at the mouth or low.
    public static void HandInStartButton() => Joint(JointType.HandRight, 0.3f, 0.2f, 1.5f);
    public static void HandOverStove() => Joint(JointType.HandRight, 0.3f, -0.1f, 1.5f);
    public static void HandLow() => Joint(JointType.HandRight, 0.3f, -0.4f, 1.9f);
    public static void BottleToMouth() => Joint(JointType.HandTipLeft, 0, 0.4f, 1.9f);
    public static void BottleLow() => Joint(JointType.HandTipLeft, -0.3f, 0, 1.8f);

    /// <summary>The player standing in the sauna, half a second after it loaded.</summary>
    public static void Sauna()
    {
        Game.Setup();
        Stand();
        SceneManager.LoadScene(1);
        Engine.Run(0.5f);
    }

    public static Vector3 At(JointType joint) => GameObject.Find(joint.ToString()).transform.position;

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= within, $"expected {expected}, was {actual}");

    public static GameObject Drop(float x, float y, float z) => GameObject.Instantiate(
        GameObject.Find("Stove").GetComponent<WaterSpawner>().waterPrefab, new Vector3(x, y, z), Quaternion.identity);
}
