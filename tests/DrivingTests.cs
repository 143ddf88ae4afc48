/*
 * Drives the level's digger car with simulated finger presses and frame steps. It checks engine
 * start, steering, coasting, the reverse skid, engine volume, exhaust smoke, the tilt limit, the
 * lift after long ground contact and the two camera scripts. The constructor builds the level
 * after GameTest has reset the host, so each test starts at time zero with the car just built;
 * wheel 0 has radius 0.5 and wheel 1 radius 0.4.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using C = DiggerMove.ControllerStates;
using S = DiggerMove.PlayerStates;

public class DrivingTests : GameTest
{
	readonly LevelScene l;
	public DrivingTests() { l = LevelScene.Build(); }

	Rigidbody2D W(int i) { return l.Car.wheels[i].rigidbody2D; }
	void Spin(float v) { W(0).angularVelocity = W(1).angularVelocity = v; }
	// The car is at x 358 on screen: a finger at 1000 is right of it, at 10 left.
	void Press(float x) { FingerGestures.FingerDown(0, new Vector2(x, 300)); Host.RunFrames(3); }
	void DriveRight() { Host.Run(1); Press(1000); }

	[Fact]
	public void EngineStartHandsTheCarToTheFingerThatDrivesItRightLeftAndCoasts()
	{
		Host.Run(0.5f);
		Press(1000);
		Assert.Equal(0, W(0).angularVelocity);
		Assert.True(l.Car.G_CarBody.rigidbody2D.isKinematic);
		Assert.Contains("engine_start", Host.PlayedSounds);
		Host.Run(0.4f);
		Assert.False(l.Car.G_CarBody.rigidbody2D.isKinematic);
		Assert.True(W(0).angularVelocity < 0);
		// While driving, both wheels turn at the same rim speed. With radius 0.5 against 0.4, a
		// left wheel at -400 puts the right wheel at -500.
		Assert.Equal(W(0).angularVelocity * 0.5f, W(1).angularVelocity * 0.4f, 2);
		FingerGestures.FingerUp(0, new Vector2(1000, 300));
		Host.RunFrames(1);
		Assert.Equal(C.InertiaController, l.Car._ControllerState);
		Assert.Equal(2, W(0).drag);
		Spin(0);
		Press(10);
		Assert.True(W(0).angularVelocity > 0);
	}

	[Theory]
	[InlineData(-400f, true)]
	[InlineData(-200f, false)]
	public void ReversingWhileTheWheelsSpinFastSkidsForPointEightSeconds(float spin, bool skids)
	{
		DriveRight();
		// The wheels are set as if driving right fast, then the finger lifts and presses left. A
		// spin of -400 skids into Handbrake and -200 does not.
		Spin(spin);
		FingerGestures.FingerUp(0, new Vector2(1000, 300));
		Press(10);
		Assert.Equal(skids, l.Car._state == S.Handbrake);
		if (!skids) return;
		Assert.Equal("digger_brakes", Host.PlayedSounds.Last());
		Assert.True(l.Car.G_HandbrakeSmoke_Big.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SmokeAni"));
		// The skid still holds at 0.7 s and has ended by 0.8 s.
		Host.Run(0.7f);
		Assert.Equal(S.Handbrake, l.Car._state);
		Host.Run(0.1f);
		Assert.NotEqual(S.Handbrake, l.Car._state);
	}

	[Theory]
	[InlineData(60f, 0.4f)]
	[InlineData(150f, 0.5f)]
	[InlineData(-600f, 1f)]
	public void EngineVolumeFollowsWheelSpinWithAFloor(float spin, float volume)
	{
		Host.Run(1);
		Spin(spin);
		Host.RunFrames(1);
		// The rows pin the engine loop volume: 60 gets the 0.4 floor, 150 gives 0.5 and -600 gives
		// the full 1, so a negative spin does not lower it.
		Assert.Equal(volume, App.MgrAudio.GetComponents<AudioSource>().First(s => s.clip.name == "engine_loop_low").volume, 3);
	}

	[Theory]
	[InlineData(2f, 2f, 5f)]
	[InlineData(5f, 3f, 10f)]
	[InlineData(-1f, 3f, 5f)]
	public void SmokeFollowsSpeed(float speed, float size, float rate)
	{
		DriveRight();
		l.Car.G_CarBody.rigidbody2D.velocity = new Vector2(speed, 0);
		Host.RunFrames(1);
		Assert.Equal(size, l.Car.PS_Smoke[0].startSize);
		Assert.Equal(rate, l.Car.PS_Smoke[0].emissionRate);
	}

	[Theory]
	[InlineData(80f, 60f)]
	[InlineData(-80f, 300f)]
	[InlineData(30f, 30f)]
	public void TheBodyNeverTipsPastSixtyDegrees(float tilt, float kept)
	{
		Host.RunFrames(1);
		l.Car.G_CarBody.transform.localRotation = Quaternion.Euler(0, 0, tilt);
		Host.RunFrames(1);
		// eulerAngles reports z in 0..360, so a tilt held at -60 reads back as 300.
		Assert.Equal(kept, l.Car.G_CarBody.transform.localRotation.eulerAngles.z, 2);
	}

	[Fact]
	public void FiveSecondsOfUnbrokenContactLiftTheBodyByTwo()
	{
		Host.Run(1);
		GameObject body = l.Car.G_CarBody;
		Collision2D ground = new Collision2D(l.Ground, Vector2.zero);
		// touch sends one stay message per frame of 0.02 s for s seconds. Stopping at 0.01 rather
		// than 0 keeps float drift from adding a step, so 0.2 gives ten frames.
		System.Action<float> touch = s => { for (; s > 0.01f; s -= 0.02f) { body.SendMessage("OnCollisionStay2D", ground); Host.RunFrames(1); } };
		touch(4);
		// The exit restarts the contact clock, so the 4.9 s that follow stay short of five seconds
		// and only the extra 0.2 s lift the body.
		body.SendMessage("OnCollisionExit2D", ground);
		touch(4.9f);
		Assert.Equal(0, body.transform.position.y, 3);
		touch(0.2f);
		Assert.Equal(2, body.transform.position.y, 3);
	}

	[Theory]
	[InlineData(10f, 12f, 12f)]
	[InlineData(60f, 50f, 2f)]
	[InlineData(-60f, -50f, 2f)]
	public void TheCameraFollowsTheCarWithinLeftAndRightPos(float x, float camX, float camY)
	{
		Host.RunFrames(1);
		l.Car.G_CarBody.transform.position = new Vector3(x, 10, 0);
		Host.RunFrames(1);
		// With the car at (10, 10) the camera stands at (12, 12); past the ±50 bounds, x stops at
		// the bound and y is 2.
		Assert.Equal(new Vector3(camX, camY, -10), l.Camera.transform.position);
	}

	[Theory]
	[InlineData(5f, 5f)]
	[InlineData(30f, 20f)]
	[InlineData(-30f, -20f)]
	public void CameraFollowKeepsWithinItsLimits(float x, float camX)
	{
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(x, 0, 0);
		GameObject cam = null;
		Host.Build(() =>
		{
			cam = LevelScene.Add("Camera", null, typeof(Camera));
			CameraFollow f = cam.AddComponent<CameraFollow>();
			f.m_Target = target.transform;
			f.m_MaxXAndY = new Vector2(20, 10);
			f.m_MinXAndY = new Vector2(-20, -10);
		});
		Host.Run(10);
		Assert.Equal(camX, cam.transform.position.x, 3);
	}

	[Fact]
	public void CameraFollowEasesTowardTheTargetAndSettlesAtItsOffset()
	{
		GameObject target = new GameObject("Target");
		CameraFollow f = null;
		Host.Build(() =>
		{
			f = LevelScene.Add("Camera", null, typeof(Camera)).AddComponent<CameraFollow>();
			f.m_Target = target.transform;
			f.m_XOffset = 1;
		});
		Host.Run(0.5f);
		// The camera closes 2% of the gap to target plus offset each frame, so after 25 frames the
		// gap left is 0.98^25. When the target jumps to 10, one frame moves it by 0.02 × (11 - 1)
		// = 0.2.
		Assert.Equal(1 - Mathf.Pow(0.98f, 25), f.transform.position.x, 3);
		Host.Run(10);
		Assert.Equal(1, f.transform.position.x, 3);
		target.transform.position = new Vector3(10, 0, 0);
		Host.RunFrames(1);
		Assert.Equal(1.2f, f.transform.position.x, 3);
	}
}
