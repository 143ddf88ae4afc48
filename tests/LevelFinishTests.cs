/*
 * Plays out the end of a level. The right wheel entering the finish lifts eight balloons, and
 * entering the stop halts the car. The collected gems then fly from the gem box to the truck, the
 * camera pans to x 30, the small dragon blinks, the cheer shows, the truck drives off and Level3
 * loads. Build sets the gem count, adds these pieces inside LevelScene's build and starts driving
 * right, so the car is moving when a test fires a trigger. Triggers are fired by sending
 * OnTriggerEnter2D with a car wheel's collider.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFinishTests : GameTest
{
	LevelScene l;
	GameObject finish, stop, truck, dragon, box, cheer;
	GameObject[] balloons = new GameObject[8], truckWheels = new GameObject[2];

	// The level's end: the finish with eight balloons, the stop, the truck (wheels of radius 0.5 and
	// 0.25, its small dragon) placed at x 30, the gem box with `gems` gems, and the hidden cheer.
	void Build(int gems)
	{
		GemsAnimation.gemCount = gems; // collected on the way
		l = LevelScene.Build(s =>
		{
			finish = LevelScene.Add("Finish", null, typeof(BoxCollider2D));
			for (int i = 0; i < 8; i++) balloons[i] = LevelScene.Add("Balloon", finish);
			finish.AddComponent<VioltSceneArriveFinishEvent>().G_BalloonArray = balloons;
			truck = LevelScene.Add("truck_body", null, typeof(Rigidbody2D));
			for (int i = 0; i < 2; i++)
			{
				truckWheels[i] = LevelScene.Add("TruckWheel", truck, typeof(Rigidbody2D));
				// Radii of 0.5 and 0.25 mean that when the truck drives off, its second wheel
				// turns twice as fast as the first, as checked later.
				truckWheels[i].AddComponent<CircleCollider2D>().radius = 0.5f / (i + 1);
				truckWheels[i].rigidbody2D.fixedAngle = true;
			}
			TruckEvent t = truck.AddComponent<TruckEvent>();
			t.truckWheels = truckWheels;
			t.T_TruckPos = new Vector3(30, 0, 0);
			dragon = LevelScene.Add("SmallDragon", truck, typeof(Animator));
			dragon.tag = "SmallDragon";
			box = LevelScene.Add("GemBox", null);
			box.transform.position = new Vector3(10, 0, 0);
			LevelScene.Add("Up", box, typeof(SpriteRenderer)).transform.localPosition = new Vector3(0, 1, 0);
			LevelScene.Add("Down", box, typeof(SpriteRenderer));
			for (int i = 0; i < gems; i++)
			{
				GameObject g = LevelScene.Add("Gem", box, typeof(Rigidbody2D), typeof(OnClickGemsEvent), typeof(TweenScale));
				g.AddComponent<SpriteRenderer>().enabled = false;
				g.AddComponent<CircleCollider2D>().enabled = false;
				// Gems start hidden, without collision and kinematic. A flown gem has all three
				// turned on and its click script removed.
				g.rigidbody2D.isKinematic = true;
			}
			GemsAnimation a = box.AddComponent<GemsAnimation>();
			a.speed = 5000; a.minRandomSpeed = 1000; a.maxRandomSpeed = 2000;
			cheer = LevelScene.Add("Cheer", null);
			stop = LevelScene.Add("Stop", null, typeof(BoxCollider2D));
			VioltStopPosition v = stop.AddComponent<VioltStopPosition>();
			v.CameraMoveTargetPosX = 30;
			v.LevelName = "Level3";
			v.T_PlayerCheerAniPos = cheer.transform;
			(v.T_TweenAlpha = cheer.AddComponent<TweenAlpha>()).enabled = false;
			(v.T_TweenScale = cheer.AddComponent<TweenScale>()).enabled = false;
			cheer.SetActive(false);
		});
		Host.Run(1);
		FingerGestures.FingerDown(0, new Vector2(1000, 300));
		Host.RunFrames(3);
	}

	Rigidbody2D W(int i) { return l.Car.wheels[i].rigidbody2D; }
	void Hit(GameObject trigger, int wheel) { trigger.SendMessage("OnTriggerEnter2D", l.Car.wheels[wheel].GetComponent<Collider2D>()); }

	[Fact]
	public void AtTheFinishTheCarStopsItsGemsFlyToTheTruckWhichDrivesOffAndTheNextLevelLoads()
	{
		Build(2);
		Hit(finish, 1);
		Host.Run(3);
		// After three seconds every balloon has risen to 20, while the car keeps driving right.
		Assert.All(balloons, b => Assert.Equal(20, b.transform.localPosition.y));
		Assert.True(W(1).angularVelocity < -300);
		Hit(stop, 1);
		Host.RunFrames(1);
		// The stop freezes the body, zeroes wheel spin and plays engine_stop in the same frame.
		Assert.True(l.Car.G_CarBody.rigidbody2D.isKinematic);
		Assert.Equal(0, W(0).angularVelocity);
		Assert.Equal("engine_stop", Host.PlayedSounds.Last());
		Host.Run(3);
		// Both gems are now children of the truck, and the collected count is back to 0.
		Assert.Equal(2, truck.transform.Cast<Transform>().Count(c => c.name == "Gem"));
		Assert.Equal(0, GemsAnimation.gemCount);
		Host.Run(6);
		Assert.Equal(30, l.Camera.transform.position.x);
		Host.Run(0.6f);
		Assert.True(dragon.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SmallDragon_Blink"));
		Host.Run(3.5f);
		Assert.Equal("end_cheers", Host.PlayedSounds.Last());
		Assert.True(cheer.activeSelf && cheer.GetComponent<TweenAlpha>().enabled);
		Assert.Equal(30, cheer.transform.position.x);
		Host.Run(1);
		Assert.True(truckWheels[0].rigidbody2D.angularVelocity < 0);
		Assert.Equal(truckWheels[0].rigidbody2D.angularVelocity * 0.5f, truckWheels[1].rigidbody2D.angularVelocity * 0.25f, 2);
		Host.Run(4);
		Assert.Empty(Host.LoadedLevels);
		Host.Run(0.3f);
		// Level3, the stop's LevelName, loads between 4 and 4.3 s after the truck starts turning.
		Assert.Equal(new[] { "Level3" }, Host.LoadedLevels);
	}

	[Fact]
	public void TheLeftWheelNeitherStartsTheFinishNorStopsTheCar()
	{
		Build(0);
		Hit(finish, 0);
		Hit(stop, 0);
		Host.Run(3);
		Assert.Equal(0, balloons[0].transform.localPosition.y);
		Assert.Equal(DiggerMove.ControllerStates.PlayerController, l.Car._ControllerState);
		Assert.False(l.Car.G_CarBody.rigidbody2D.isKinematic);
		Assert.DoesNotContain("engine_stop", Host.PlayedSounds);
	}

	[Fact]
	public void TheBalloonsRiseInTurnOverTwoSecondsWithSixSounds()
	{
		Build(0);
		Hit(finish, 1);
		Host.Run(1);
		// One second in, the first balloon is halfway at 10, the fifth is at 4 and the last has
		// not moved, so they start in turn.
		Assert.Equal(10, balloons[0].transform.localPosition.y, 3);
		Assert.Equal(4, balloons[4].transform.localPosition.y, 3);
		Assert.Equal(0, balloons[7].transform.localPosition.y);
		Host.Run(2);
		Assert.Equal(6, Host.PlayedSounds.Count(s => s == "balloon_fly"));
	}

	// A gem goes about every 0.2 s (12 fixed steps: the count restarts from 0 and ten steps of
	// 0.02 add up to just under 0.2); the camera waits 5 s for them.
	[Theory]
	[InlineData(0, 2f)]
	[InlineData(3, 7f)]
	public void CollectedGemsFlyOneByOneToTheTruckBeforeTheCameraPans(int gems, float pan)
	{
		Build(gems);
		Hit(stop, 1);
		// t0 is the time of the stop, so the pan check below lands one second after pan however
		// long the loop ran.
		float t0 = Time.time;
		Host.Run(2.1f);
		for (int k = 1; k <= gems; k++)
		{
			// The first gem is in the truck by 2.35 s, and each next one a further 0.25 s later.
			Host.Run(0.25f);
			Transform[] flown = truck.transform.Cast<Transform>().Where(c => c.name == "Gem").ToArray();
			Assert.Equal(k, flown.Length);
			GameObject g = flown[k - 1].gameObject;
			Assert.True(g.GetComponent<SpriteRenderer>().enabled && g.GetComponent<Collider2D>().enabled);
			Assert.False(g.rigidbody2D.isKinematic);
			Assert.True(g.rigidbody2D.velocity.x > 0 && g.rigidbody2D.velocity.y > 0);
			Assert.Null(g.GetComponent<OnClickGemsEvent>());
			Assert.Equal(k, Host.PlayedSounds.Count(s => s == "gem_collect"));
		}
		Host.RunFrames(1);
		// Child 0 is the box's Up sprite; it is hidden only when there were gems.
		Assert.Equal(gems > 0, !box.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
		Host.Run(t0 + pan + 1 - Time.time);
		// One second after the pan is due, the camera has moved into 10..20 on its way to 30.
		Assert.InRange(l.Camera.transform.position.x, 10, 20);
	}
}
