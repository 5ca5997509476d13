using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Windows.Kinect;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PosedBodyGivesJointsThatAreRecentredFollowedByTheCameraAndGoWithTheBody()
    {
        Game.Setup();
        Play.Stand();
        Engine.Run(0.5f);
        // After recentring, SpineBase at Kinect (0, -0.3, 2) is at (0, 7, 0), the head at (0, 0.5,
        // 2) is at (0, 15, 0), and the left hand at (-0.3, 0, 1.9) is at (-3, 10, 1).
        Play.Near(new Vector3(0, 7, 0), Play.At(JointType.SpineBase));
        Play.Near(new Vector3(0, 15, 0), Play.At(JointType.Head));
        Play.Near(new Vector3(-3, 10, 1), Play.At(JointType.HandLeft));
        Assert.Same(BodySourceView.Instance.transform, GameObject.Find("Head").transform.parent);
        Play.Near(Play.At(JointType.Head), Camera.main.transform.position);

        // Moving SpineBase 1 m sideways and 1 m farther away puts it at (10, 7, -20 - 10 + 20) =
        // (10, 7, -10). After Space it is back at (0, 7, 0).
        Play.Joint(JointType.SpineBase, 1, -0.3f, 3);
        Engine.Run(0.1f);
        Play.Near(new Vector3(10, 7, -10), Play.At(JointType.SpineBase));
        Engine.Press(KeyCode.Space);
        Engine.Run(0.1f);
        Play.Near(new Vector3(0, 7, 0), Play.At(JointType.SpineBase));

        KinectSensor.LoseBody();
        Engine.Run(0.1f);
        // Once the body is lost, no joint object remains under any JointType name.
        Assert.All(Enum.GetNames<JointType>(), name => Assert.Null(GameObject.Find(name)));
    }

    [Fact]
    public void ScoopHeldInTheStartButtonFadesTheMusicThenLoadsTheSauna()
    {
        Game.Setup();
        Play.Stand();
        Play.HandInStartButton();
        var music = GameObject.Find("Skobe").GetComponent<AudioSource>();
        Engine.Run(2.5f);
        // At 2.5 s the music is partway through its fade and the scene has not changed yet. By 6.5
        // s the sauna is loaded.
        Assert.InRange(music.volume, 0.06f, 0.95f);
        Assert.Equal(0, Engine.scene);
        Engine.Run(4);
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void OneManagerMakesCameraAndKinectAndStaysAcrossLoads()
    {
        Game.Setup();
        Engine.Run(0.1f);
        var manager = PlayerManager.Instance;
        Assert.Same(manager.transform, manager.cameraObject.transform.parent);
        Assert.Same(manager.transform, BodySourceView.Instance.transform.parent);
        SceneManager.LoadScene(1);
        Engine.Run(0.1f);
        Engine.Press(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.Equal(0, Engine.scene);
        Assert.True(manager.cameraObject);
        Assert.Same(manager, PlayerManager.Instance);

        // A start scene that holds a manager of its own: the reloaded one goes, with no second camera.
        var start = Engine.scenes[0];
        var prefab = GameObject.Find("GenerateManager").GetComponent<GenerateManager>().managerPrefab;
        Engine.scenes[0] = () => { start(); GameObject.Instantiate(prefab); };
        Engine.Press(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
        Assert.Same(manager, PlayerManager.Instance);
    }

    [Fact]
    public void ScoopFollowsTheRightHandAndBottleTheLeftHandTip()
    {
        Game.Setup();
        Play.Stand();
        Engine.Run(2);
        Play.Near(Play.At(JointType.HandRight), GameObject.Find("scoop").transform.position, 0.05f);
        Play.Near(Play.At(JointType.HandTipLeft), GameObject.Find("bottle").transform.position, 0.05f);
    }

    [Fact]
    public void AvatarsSetTheirGoalsFromJointsAndTargets()
    {
        Game.Setup();
        SceneManager.LoadScene(1);
        Engine.Run(0.2f);
        var player = GameObject.Find("Player").GetComponent<Animator>();
        // Without a tracked body, the player avatar gives its goals no weight.
        Assert.Equal(0f, player.GetIKPositionWeight(AvatarIKGoal.LeftHand));

        Play.Stand();
        Engine.Run(0.2f);
        foreach (var (goal, joint) in new[] { (AvatarIKGoal.LeftHand, JointType.HandLeft), (AvatarIKGoal.RightHand, JointType.HandRight),
            (AvatarIKGoal.LeftFoot, JointType.AnkleLeft), (AvatarIKGoal.RightFoot, JointType.AnkleRight) })
        {
            Play.Near(Play.At(joint), player.GetIKPosition(goal));
            Assert.Equal(1f, player.GetIKPositionWeight(goal));
        }

        var mimmi = GameObject.Find("Mimmi").GetComponent<Animator>();
        Play.Near(GameObject.Find("MimmiHand").transform.position, mimmi.GetIKPosition(AvatarIKGoal.LeftHand));
        Play.Near(GameObject.Find("MimmiLook").transform.position, mimmi.lookAtPosition);
        Assert.Equal(0f, mimmi.GetIKPositionWeight(AvatarIKGoal.RightHand));
    }

    [Fact]
    public void KinectManagerGivesHandOrientationsAndPositionsOrZeroWhenMissing()
    {
        Game.Setup();
        Engine.Run(0.1f);
        var kinect = KinectManager.Instance;
        Assert.Equal(0f, kinect.RightHandOrientation());
        Assert.Equal(Vector3.zero, kinect.LeftHandPositionWorld());

        Play.Stand();
        Play.Joint(JointType.Head, 0, 0.5f, 2.5f);
        Play.Joint(JointType.HandRight, 0.3f, 0.2f, 1.5f);
        Play.Joint(JointType.WristRight, 0.4f, 0.1f, 1.5f);
        Play.Joint(JointType.HandLeft, -0.3f, 0.2f, 1.5f);
        Play.Joint(JointType.WristLeft, -0.4f, 0.1f, 1.5f);
        Engine.Run(0.2f);
        // Each hand sits 0.1 m above its wrist and 0.1 m to one side of it, giving 45 degrees on
        // the right and -45 on the left.
        Assert.Equal(45f, kinect.RightHandOrientation(), 2);
        Assert.Equal(-45f, kinect.LeftHandOrientation(), 2);
        // The x and y values are the recentred hand's (3, 12), while the z value is 0.
        Play.Near(new Vector3(3, 12, 0), kinect.RightHandPositionWorld());
        // The camera is on the head, 5 units behind the plane that the positions are put on.
        Play.Near(new Vector3(Camera.pixelWidth / 2, Camera.pixelHeight / 2, 5), kinect.HeadPositionScreen());
        var hand = kinect.RightHandPositionScreen();
        // The right hand at (3, 12) is right of and below the head at (0, 15), so on screen it is
        // right of centre and below it.
        Assert.True(hand.x > Camera.pixelWidth / 2 && hand.y < Camera.pixelHeight / 2 && hand.z == 0, hand.ToString());
    }

    [Fact]
    public void HeadShoulderCalibrationAveragesOver120FramesEachTime()
    {
        Game.Setup();
        Play.Stand();
        Engine.Run(0.5f);
        var kinect = KinectManager.Instance;
        for (int calibration = 0; calibration < 2; calibration++)
        {
            // At 0.02 s a frame, 120 frames take 2.4 s. After 2 s the value is still 0. At 2.5 s
            // it is the head at 15 minus the SpineShoulder at 10 + 3 = 13, which is 2. The second
            // pass shows that calibration starts over.
            kinect.CalculateHeadShoulderDifference();
            Engine.Run(2);
            Assert.Equal(0f, kinect.HeadShoulderDifferenceFloat());
            Engine.Run(0.5f);
            Assert.Equal(2f, kinect.HeadShoulderDifferenceFloat(), 3);
            Assert.Equal(15f, kinect.defaultHeadHeight, 3);
        }
    }
}
