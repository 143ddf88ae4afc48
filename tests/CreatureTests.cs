/*
 * Places one creature in a LevelScene with the car and checks it against the clock. Each creature
 * stays still and unanimated until its renderer is visible, then paces between targets at x -1 and
 * 1. It reacts to a car wheel entering its trigger area, to a tap, to the driving direction and to
 * clip events, with the expected animator states and sounds. Build wires the creature's script by
 * kind and records its walking state name in walk, which later steps replay to resume walking.
 * Time passes only through Host.Run and Host.RunFrames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CreatureTests : GameTest
{
	LevelScene l;
	GameObject body, area; // body walks (renderer, animator); area takes the wheels' triggers
	string walk = "Walk";  // the animator controller's default state
	Animator Ani { get { return body.GetComponent<Animator>(); } }
	float X { get { return body.transform.position.x; } }
	/// <summary>
	/// Runs s seconds and reports whether x is unchanged, so true means the creature did not move
	/// in that span.
	/// </summary>
	bool Stopped(float s) { float x = X; Host.Run(s); return x == X; }
	/// <summary>
	/// Sends the trigger-enter message to the object holding the script, as if car wheel 0 or 1 had
	/// entered it.
	/// </summary>
	void Hit(int wheel) { area.SendMessage("OnTriggerEnter2D", l.Car.wheels[wheel].GetComponent<Collider2D>()); }
	/// <summary>
	/// Waits one second for the level to start, then puts a finger at screen x. In the wake tests,
	/// x 1000 makes wheel 1 the leading wheel and x 10 makes it wheel 0.
	/// </summary>
	void Drive(float x) { Host.Run(1); FingerGestures.FingerDown(0, new Vector2(x, 300)); Host.RunFrames(3); }
	void Show() { body.renderer.isVisible = true; }

	static Transform At(float x) { GameObject g = new GameObject("Target"); g.transform.position = new Vector3(x, 0, 0); return g.transform; }

	// The creature in a level with the car; it paces between x -1 and 1 and starts at 0.
	void Build(string kind)
	{
		l = LevelScene.Build(s =>
		{
			// body and area are the same object unless the kind below puts its script on a
			// separate Area object that points back at body.
			body = area = LevelScene.Add(kind, null, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D));
			Transform a = At(-1), b = At(1);
			switch (kind)
			{
				case "Crocodile": { CrocodileEvent c = body.AddComponent<CrocodileEvent>(); c.T_Target01 = a; c.T_Target02 = b; walk = "CrocodileAni_walk"; break; }
				case "Diplodocus": { DiplodocusEvent c = body.AddComponent<DiplodocusEvent>(); c.T_Target01 = a; c.T_Target02 = b; break; }
				case "JingDigger": { JingDiggerEvent c = body.AddComponent<JingDiggerEvent>(); c.T_Target01 = a; c.T_Target02 = b; walk = "JingDragon_Walk"; break; }
				case "ZiDragon": { ZiDragonAnimation c = body.AddComponent<ZiDragonAnimation>(); c.target01 = a.gameObject; c.target02 = b.gameObject; walk = "ZiDragon_Walk"; break; }
				case "BigZiDragon": body.AddComponent<BigZiDragonAniEvent>(); break;
				case "Grass": body.AddComponent<GrassAniController>(); walk = "idle"; break;
				case "Dragonfly": { DragonflyEvent c = body.AddComponent<DragonflyEvent>(); c.F_FlyAroundMinX = c.F_FlyAroundMinY = -10; c.F_FlyAroundMaxX = c.F_FlyAroundMaxY = 10; break; }
				case "Triceratops": { TriceratopsEvent c = (area = LevelScene.Add("Area", null)).AddComponent<TriceratopsEvent>(); c.G_Digger = body; c.F_Speed = 1; c.T_Target01 = a; c.T_Target02 = b; break; }
				case "Steposaurus": { SteposaurusEvent c = (area = LevelScene.Add("Area", null)).AddComponent<SteposaurusEvent>(); c.G_Steposaurus = body; c.T_LeftPoint = a; c.T_RightPoint = b; break; }
				// JingDragon starts with speed -1 and its targets swapped, and its first step goes
				// toward negative x.
				case "JingDragon": { JingDragonAnimatorController c = (area = LevelScene.Add("Area", null)).AddComponent<JingDragonAnimatorController>(); c.G_Digger = body; c.speed = -1; c.target01 = b; c.target02 = a; break; }
				case "Mouse": (area = LevelScene.Add("Area", null)).AddComponent<EnterMouseArea>().G_mouse = body; break;
			}
			// Starting in the walk state lets the tests tell a reaction from walking by state
			// name.
			body.GetComponent<Animator>().Play(walk);
		});
		Host.RunFrames(1);
	}

	[Fact]
	public void ATriceratopsPacesOnScreenAndOpensItsMouthAtTheCarsWheel()
	{
		Build("Triceratops");
		Assert.True(Stopped(0.5f));
		Show();
		Assert.True(Ani.enabled);
		Host.Run(1.5f);
		Assert.Equal(0.54f, X, 2); // out to x 1.02, turned, and back
		Hit(1);
		Assert.True(Ani.GetCurrentAnimatorStateInfo(0).IsName("Blue_TriceratopsOpenMouth"));
		Host.Run(0.3f);
		Assert.Equal("therizinosaurus_voice", Host.PlayedSounds.Last());
		// With 0.3 s already run, the creature stays put for 1.7 more seconds and then moves
		// within 0.2 s.
		Assert.True(Stopped(1.7f));
		Assert.False(Stopped(0.2f));
		body.renderer.isVisible = false;
		Assert.False(Ani.enabled);
		Assert.True(Stopped(1));
	}

	[Theory]
	[InlineData("Crocodile", 1)]
	[InlineData("Diplodocus", -1)]
	[InlineData("JingDigger", -1)]
	[InlineData("JingDragon", -1)]
	[InlineData("Steposaurus", 1)]
	[InlineData("ZiDragon", 1)]
	public void WalkersPaceBetweenTheirTargetsOnlyWhileVisibleAndAnimateOnlyThen(string kind, int dir)
	{
		Build(kind);
		Assert.True(Stopped(0.5f));
		Assert.False(Ani.enabled);
		Show();
		Assert.True(Ani.enabled);
		Host.Run(0.2f);
		// The sign of x after 0.2 s gives the first direction: 1 toward the target at x 1, -1
		// toward the one at x -1.
		Assert.Equal(dir, Mathf.Sign(X));
		float min = 0, max = 0;
		for (int i = 0; i < 300; i++) { Host.RunFrames(1); min = Mathf.Min(min, X); max = Mathf.Max(max, X); }
		// Over 300 frames the walker reaches each target, overshooting by at most 0.1 before
		// turning.
		Assert.InRange(max, 1, 1.1f);
		Assert.InRange(min, -1.1f, -1);
		Assert.False(Stopped(0.1f));
		body.renderer.isVisible = false;
		Assert.False(Ani.enabled);
		Assert.True(Stopped(0.5f));
	}

	// JingDigger has no timer: it walks again when its clip has ended (here after 1 s).
	[Theory]
	[InlineData("Diplodocus", "Violet_DiplodocusOpenMouth", null, null, 2.2f)]
	[InlineData("Triceratops", "Blue_TriceratopsOpenMouth", null, "therizinosaurus_voice", 2.1f)]
	[InlineData("Steposaurus", "Green_StegosaurusOpenMouth", "Green_StegosaurusWagTail", "rhamphorhynchus_voice", 1.9f)]
	[InlineData("JingDragon", "JingDragon_OpenMouth", "JingDragon_WagTail", "tyrannosaurus_voice", 2.1f)]
	[InlineData("JingDigger", "JingDragon_OpenMouth", "JingDragon_WagTail", "tyrannosaurus_voice", 1f)]
	public void AWheelMakesAWalkerPlayItsClipAndSoundAndPause(string kind, string clip, string other, string sound, float pause)
	{
		// A fixed seed makes the random choice between clip and other repeat, so the six hits see
		// both wherever other is set.
		Random.seed = 3;
		Build(kind);
		Show();
		Drive(1000);
		HashSet<string> seen = new HashSet<string>();
		for (int i = 0; i < 6; i++)
		{
			int n = Host.PlayedSounds.Count;
			Hit(1);
			Host.Run(0.3f);
			string state = new[] { clip, other }.First(c => c != null && Ani.GetCurrentAnimatorStateInfo(0).IsName(c));
			seen.Add(state);
			Assert.Equal(state == clip && sound != null, Host.PlayedSounds.Skip(n).Contains(sound));
			// Since 0.3 s have passed, the creature must stay still until pause - 0.1 s after the
			// hit; playing walk then lets it move within 0.2 s.
			Assert.True(Stopped(pause - 0.4f));
			Ani.Play(walk);
			Assert.False(Stopped(0.2f));
		}
		Assert.Equal(other == null ? 1 : 2, seen.Count);
	}

	[Theory]
	[InlineData("JingDragon", 1000f, 1, true)]
	[InlineData("JingDragon", 1000f, 0, false)]
	[InlineData("JingDragon", 10f, 0, true)]
	[InlineData("JingDragon", 10f, 1, false)]
	[InlineData("Mouse", 1000f, 1, true)]
	[InlineData("Mouse", 1000f, 0, false)]
	[InlineData("Mouse", 10f, 0, true)]
	[InlineData("Mouse", 10f, 1, false)]
	public void JingDragonAndTheMouseWakeOnlyForTheWheelLeadingTheDrive(string kind, float finger, int wheel, bool wakes)
	{
		Build(kind);
		Drive(finger);
		Show();
		Hit(wheel);
		// Woken means the animator has left walk; only the wheel leading in the drive direction
		// counts.
		Assert.Equal(wakes, !Ani.GetCurrentAnimatorStateInfo(0).IsName(walk));
		if (kind == "JingDragon") return;
		Assert.Equal(wakes, Host.PlayedSounds.Contains("mouse_up"));
		// The mouse turns 180 degrees about y when wheel 0 wakes it and stays at 0 otherwise.
		Assert.Equal(wheel == 0 && wakes ? 180 : 0, body.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void TheMouseHidesWhenAWheelLeavesOrItIsTapped()
	{
		Build("Mouse");
		Drive(1000);
		Hit(1);
		// Wheel 0 leaving after wheel 1 woke the mouse is enough to send it down.
		area.SendMessage("OnTriggerExit2D", l.Car.wheels[0].GetComponent<Collider2D>());
		Assert.True(Ani.GetCurrentAnimatorStateInfo(0).IsName("MouseAni_Down"));
		Hit(1);
		UICamera.Click(body);
		Assert.True(Ani.GetCurrentAnimatorStateInfo(0).IsName("MouseAni_Down"));
	}

	/// <summary>
	/// Busy stands for any state other than walk; a tap in it changes the state only for
	/// BigZiDragon. A pause of 0 marks a kind whose walk pause is not checked.
	/// </summary>
	[Theory]
	[InlineData("Crocodile", "CrocodileAni_Fall", "water_1", 2.8f)]
	[InlineData("ZiDragon", "ZiDragon_HCB", "touch_littledino", 2.2f)]
	[InlineData("Grass", "Grass_Close", "flower_close", 0f)]
	[InlineData("BigZiDragon", "Green_BigDragonStand", null, 0f)]
	public void ATapPlaysTheClipAndSoundAndPausesTheWalkOnlyWhenWalkingSaveForBigZiDragon(string kind, string clip, string sound, float pause)
	{
		Build(kind);
		Assert.False(Ani.enabled);
		Show();
		Assert.True(Ani.enabled);
		// Playing Busy sets up the first tap as one that comes while the creature is not walking.
		Ani.Play("Busy");
		UICamera.Click(body);
		Assert.Equal(kind == "BigZiDragon", Ani.GetCurrentAnimatorStateInfo(0).IsName(clip));
		Ani.Play(walk);
		int n = Host.PlayedSounds.Count;
		UICamera.Click(body);
		Assert.True(Ani.GetCurrentAnimatorStateInfo(0).IsName(clip));
		Assert.Equal(sound, Host.PlayedSounds.Skip(n).LastOrDefault());
		if (pause == 0) return;
		// The creature stays still until 0.1 s before the pause ends and moves again within the
		// next 0.2 s.
		Assert.True(Stopped(pause - 0.1f));
		Assert.False(Stopped(0.2f));
	}

	[Fact]
	public void ATappedFlowerReopensTwoToSevenSecondsAfterItsClipCallsRandomPlayOpenTime()
	{
		Build("Grass");
		// Before any tap, this message starts no reopen: eight seconds later flower_open has not
		// played.
		body.SendMessage("RandomPlayOpenTime");
		Host.Run(8);
		Assert.DoesNotContain("flower_open", Host.PlayedSounds);
		UICamera.Click(body);
		body.SendMessage("RandomPlayOpenTime");
		Host.Run(1.9f);
		Assert.True(Ani.GetCurrentAnimatorStateInfo(0).IsName("Grass_Close"));
		// 1.9 + 5.2 = 7.1 s, just past the seven-second upper bound.
		Host.Run(5.2f);
		Assert.True(Ani.GetCurrentAnimatorStateInfo(0).IsName("Grass_Open"));
		Assert.Equal("flower_open", Host.PlayedSounds.Last());
	}

	[Theory]
	[InlineData("Crocodile", "Crocodile_Open", "crocodile_open")]
	[InlineData("Diplodocus", "DinoAudio", "lambeosaurus_voice")]
	[InlineData("BigZiDragon", "OnDiggerCall", "archaeoceratops")]
	public void ClipEventsPlayTheCreaturesSounds(string kind, string clipEvent, string sound)
	{
		Build(kind);
		body.SendMessage(clipEvent);
		Assert.Equal(sound, Host.PlayedSounds.Last());
	}

	[Fact]
	public void TheDragonflyDriftsInItsBoxWhileVisibleAndDartsInwardWhenTapped()
	{
		Build("Dragonfly");
		// Starts 0.1 inside the box's left edge at -10.
		body.transform.position = new Vector3(-9.9f, 0, 0);
		Assert.True(Stopped(0.2f));
		Show();
		Assert.True(Ani.enabled);
		Assert.True(App.MgrAudio.IsPlaying("dragonfly_loop"));
		Host.Run(1);
		Assert.InRange(X, -9.89f, -9.8f);
		Vector3 p = body.transform.position;
		UICamera.Click(body);
		Assert.Single(Host.PlayedSounds, "dragonfly_quick");
		Vector3 to = body.GetComponent<TweenPosition>().to;
		// The dart targets 3 to the right of where the tap found it, and up to 3 up or down.
		Assert.Equal(p.x + 3, to.x, 3);
		Assert.InRange(to.y - p.y, -3, 3);
		Host.Run(0.2f);
		// The tween has arrived within 0.2 s.
		Assert.Equal(to, body.transform.position);
		Assert.False(Stopped(0.1f));
		body.renderer.isVisible = false;
		Assert.False(Ani.enabled);
		Assert.False(App.MgrAudio.IsPlaying("dragonfly_loop"));
	}
}
