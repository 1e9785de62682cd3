using UnityEngine;
using Xunit;

public class MotionHelperTests : EngineTest
{
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + " but was " + actual);
	}

	[Fact]
	public void MotionHelpers()
	{
		AnimationManager animation = Make<AnimationManager>();
		animation.anim = animation.gameObject.AddComponent<Animator>();
		Host.PressKey(KeyCode.Space);
		Host.Tick();
		Assert.Equal(Animator.StringToHash("flipTrigger"), animation.anim.lastTrigger);

		RotationTest rotation = Make<RotationTest>();
		rotation.spin = 45;
		Host.Tick(2);
		Near(Vector3.right, rotation.transform.forward);

		FenretecSpline spline = Make<FenretecSpline>();
		spline.transform.position = new Vector3(10, 0, 0);
		spline.transform.rotation = Quaternion.Euler(0, 90, 0);
		FenretecSplineNode node = new FenretecSplineNode();
		node.spline = spline;
		node.Position = new Vector3(10, 0, 5);
		Near(new Vector3(0, 0, 5), node.transform.localPosition);
		node.transform.localRotation = Quaternion.identity;
		Near(Vector3.right, node.Rotation * Vector3.forward);
		Near(Vector3.forward, node.transform.forward);
		node.Rotation = Quaternion.Euler(30, 0, 0);
		Near(new Vector3(0, -0.5f, Mathf.Sqrt(3) / 2), node.Rotation * Vector3.forward);
	}

	[Fact]
	public void NoFlipWithoutTheKey()
	{
		AnimationManager animation = Make<AnimationManager>();
		animation.anim = animation.gameObject.AddComponent<Animator>();
		Host.Tick(3);
		Assert.Equal(0, animation.anim.lastTrigger);
	}

	[Fact]
	public void TheFlipAngleGrowsEachStep()
	{
		RotationTest rotation = Make<RotationTest>();
		rotation.flip = 60;
		Host.frameStep = 0.5f;
		Host.Tick(2);
		// Each step starts again from the spin and invert, then flips by the total so far, 30 and
		// then 60, in radians.
		Near(Quaternion.AngleAxis(60 * Mathf.Rad2Deg, Vector3.forward) * Vector3.up, rotation.transform.up);
	}
}
