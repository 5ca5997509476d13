/*
 * Poses the player avatar from body-joint objects. Each IK pass looks up the scene objects named
 * after the Kinect JointType values and uses them as targets. The hands follow HandLeft and
 * HandRight, and the feet follow the ankles. Each limb is pinned to its joint at full position and
 * rotation weight. Nothing happens until an object named SpineBase exists.
 */
using UnityEngine;
using Windows.Kinect;

public class PlayerIK : MonoBehaviour
{

    public static PlayerIK Instance;

    public Animator animator;

    public Transform leftHandTarget;
    public Transform rightHandTarget;
    public Transform leftFootTarget;
    public Transform rightFootTarget;
    public Transform lookAtTarget;

    public Transform hips;
    
    private Quaternion newRotation;
    
    void Awake()
    {
        Instance = this;
    }

    public void OnAnimatorIK()
    {
        // SpineBase is the readiness check; until that joint object exists the avatar keeps its
        // animation.
        if(GameObject.Find(JointType.SpineBase.ToString()) == null)
            return;

        // Targets are searched by name on every pass and overwrite the fields, so any targets
        // assigned in the inspector are replaced.
        leftHandTarget = GameObject.Find(JointType.HandLeft.ToString()).transform;
        rightHandTarget = GameObject.Find(JointType.HandRight.ToString()).transform;
        leftFootTarget = GameObject.Find(JointType.AnkleLeft.ToString()).transform;
        rightFootTarget = GameObject.Find(JointType.AnkleRight.ToString()).transform;

        SetTargetValues(AvatarIKGoal.LeftHand, leftHandTarget);
		SetTargetValues(AvatarIKGoal.RightHand, rightHandTarget);
		SetTargetValues(AvatarIKGoal.LeftFoot, leftFootTarget);
		SetTargetValues(AvatarIKGoal.RightFoot, rightFootTarget);

		if(lookAtTarget)
		{
			animator.SetLookAtWeight(1f);
			animator.SetLookAtPosition(lookAtTarget.position);
		}
	}

	void SetTargetValues(AvatarIKGoal goal, Transform target)
	{
		// A null target leaves that limb under animation control.
		if(target == null)
			return;

		animator.SetIKPositionWeight(goal, 1f);
		animator.SetIKPosition(goal, target.position);

		animator.SetIKRotationWeight(goal, 1f);
		animator.SetIKRotation(goal, target.rotation);
	}
}
