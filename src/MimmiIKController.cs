/*
 * Drives Animator inverse kinematics for a figure. On each IK pass, every limb whose target
 * transform is assigned is pinned to that target's position and rotation at full weight. The head
 * is aimed at lookAtTarget when one is set. Instance points to the most recently awakened copy.
 */
using UnityEngine;

public class MimmiIKController : MonoBehaviour {

    public static MimmiIKController Instance;

	public Animator animator;

	public Transform leftHandTarget;
	public Transform rightHandTarget;
	public Transform leftFootTarget;
	public Transform rightFootTarget;
	public Transform lookAtTarget;

    void Awake()
    {
        Instance = this;
    }

    void OnAnimatorIK()
	{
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
		// A limb with no target is skipped and keeps its animated pose.
		if(target == null)
			return;

		animator.SetIKPositionWeight(goal, 1f);
		animator.SetIKPosition(goal, target.position);

		animator.SetIKRotationWeight(goal, 1f);
		animator.SetIKRotation(goal, target.rotation);
	}
}
