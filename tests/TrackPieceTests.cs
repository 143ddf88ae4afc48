/*
 * Tests level track pieces against a built car: a speed pad, sliding, tilting, lift and spring
 * bridges, falling and loose gravel, pontoons, a seesaw, stars, wheel landing sounds and a
 * collider event forwarder. Each test gets its own LevelScene, and the constructor runs it for 1
 * s. Go makes objects carrying a BoxCollider2D and a Rigidbody2D. Col finds a named object or
 * creates a bare one, and Hit sends it to a piece as a trigger message. Drive holds finger 0 on
 * the screen for two frames, which the tests expect to hand the car to PlayerController. Sound
 * checks read Host.PlayedSounds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using C = DiggerMove.ControllerStates;

public class TrackPieceTests : GameTest
{
	readonly LevelScene l;
	/// <summary>
	/// The scene runs for 1 s before each test body starts.
	/// </summary>
	public TrackPieceTests() { l = LevelScene.Build(); Host.Run(1); }
	Rigidbody2D Body { get { return l.Car.G_CarBody.rigidbody2D; } }

	static GameObject Go(string name, GameObject parent = null) { return LevelScene.Add(name, parent, typeof(BoxCollider2D), typeof(Rigidbody2D)); }
	/// <summary>
	/// The car's wheels "轮_L" and "轮_R" already exist and are found. Names such as "Rock" or
	/// "bodyCollider" get a new bare object.
	/// </summary>
	static Collider2D Col(string name) { return (GameObject.Find(name) ?? Go(name)).GetComponent<Collider2D>(); }
	static void Hit(GameObject piece, string other, string msg = "OnTriggerEnter2D") { piece.SendMessage(msg, Col(other)); }
	static void Drive() { FingerGestures.FingerDown(0, new Vector2(1000, 300)); Host.RunFrames(2); }
	static int Count(string sound) { return Host.PlayedSounds.Count(s => s == sound); }

	EnterMoveBridge Slide(float distance, out GameObject bridge)
	{
		GameObject trigger = Go("Slide");
		EnterMoveBridge s = trigger.AddComponent<EnterMoveBridge>();
		s.G_Bridge = bridge = Go("Bridge");
		// The bridge is placed `distance` units left of the right wheel, and a hit is expected to
		// slide it by F_BridgeOffestX (5).
		bridge.transform.position = GameObject.Find("轮_R").transform.position - new Vector3(distance, 0, 0);
		s.F_BridgeOffestX = 5;
		s.L_boxCollider2d = Go("L").GetComponent<BoxCollider2D>();
		s.R_boxCollider2d = Go("R").GetComponent<BoxCollider2D>();
		// One frame lets the slide piece start up with its bridge and collider pair.
		Host.RunFrames(1);
		return s;
	}

	[Fact]
	public void TheDrivenCarIsPushedByThePadThenHeldWhileTheBridgeSlidesAndHandedBackToTheFinger()
	{
		GameObject pad = Go("Pad");
		pad.AddComponent<AddSpeedCollider>().speed = 500;
		GameObject bridge;
		EnterMoveBridge slide = Slide(13, out bridge);
		Drive();
		Assert.Equal(C.PlayerController, l.Car._ControllerState);
		float vx = Body.velocity.x;
		Hit(pad, "轮_R");
		// A pad with speed 500 is expected to add 10 to the body's x velocity and to set angular
		// drag 10.
		Assert.Equal(vx + 10, Body.velocity.x, 3);
		Assert.Equal(10, Body.angularDrag);
		float x = bridge.transform.position.x;
		Hit(slide.gameObject, "轮_R");
		// From the slide trigger on, the body is kinematic and under AnimatorController while the
		// loop sound plays.
		Assert.True(Body.isKinematic);
		Assert.Equal(C.AnimatorController, l.Car._ControllerState);
		Assert.Equal("bridge_1_loop", Host.PlayedSounds.Last());
		// At 3.48 s the car is still held. By 3.5 s the bridge has moved 5, the loop sound has
		// stopped, and control is back with the finger.
		Host.Run(3.48f);
		Assert.True(Body.isKinematic);
		Host.Run(0.02f);
		Assert.Equal(x + 5, bridge.transform.position.x, 3);
		Assert.False(Body.isKinematic);
		Assert.False(App.MgrAudio.IsPlaying("bridge_1_loop"));
		Assert.Equal(C.PlayerController, l.Car._ControllerState);
	}

	[Theory]
	[InlineData("轮_R", 13f, 5f, false, true)]
	[InlineData("轮_L", 13f, -5f, true, false)]
	[InlineData("轮_R", 11.9f, 0f, true, true)]
	public void TheSlidingBridgeMovesAwayFromTheWheelOnlyFarFromItsPivotAndSwitchesColliders(string wheel, float distance, float dx, bool left, bool right)
	{
		GameObject bridge;
		EnterMoveBridge s = Slide(distance, out bridge);
		// Both wheels share one position, so only the wheel's name differs between cases.
		GameObject.Find("轮_L").transform.position = GameObject.Find("轮_R").transform.position;
		float x = bridge.transform.position.x;
		Hit(s.gameObject, wheel);
		Host.Run(4);
		Assert.Equal(x + dx, bridge.transform.position.x, 3);
		Assert.Equal(left, s.L_boxCollider2d.enabled);
		Assert.Equal(right, s.R_boxCollider2d.enabled);
		// Without Drive, the car is expected to finish under NoneController.
		Assert.Equal(C.NoneController, l.Car._ControllerState);
	}

	[Fact]
	public void ThePadPushesForTheRightWheelOnly()
	{
		GameObject pad = Go("Pad");
		pad.AddComponent<AddSpeedCollider>().speed = 500;
		Host.RunFrames(1);
		Hit(pad, "轮_L");
		// A left-wheel hit leaves the body still.
		Assert.Equal(0, Body.velocity.x, 3);
	}

	[Theory]
	[InlineData(-3f, -2.68f)]
	[InlineData(9.5f, 0.085f)]
	[InlineData(25f, 2.85f)]
	public void TheTiltingBridgeFollowsTheRightWheelWhileAWheelStaysOnIt(float d, float y)
	{
		GameObject go = Go("Tilt");
		BridgeRotateController b = go.AddComponent<BridgeRotateController>();
		b.G_SkewBridge = Go("Skew", go);
		b.targetPoint = Go("Target", go).transform;
		b.targetPoint.localPosition = new Vector3(19, 1, 0);
		go.transform.position = new Vector3(GameObject.Find("轮_R").transform.position.x - d, 0, 0);
		Host.RunFrames(1);
		Hit(go, "轮_R");
		Assert.Equal("track_change", Host.PlayedSounds.Last());
		// A stay from the left wheel keeps the bridge tracking the right wheel.
		Hit(go, "轮_L", "OnTriggerStay2D");
		Host.RunFrames(1);
		Assert.Equal(y, b.targetPoint.localPosition.y, 3);
		float z = b.G_SkewBridge.transform.localEulerAngles.z;
		Assert.Equal(-Mathf.Atan2(Mathf.Abs(y), 19) * Mathf.Rad2Deg, z > 180 ? z - 360 : z, 2);
		Hit(go, "轮_L", "OnTriggerExit2D");
		// After the left wheel leaves, moving the right wheel by 5 must not change the target
		// height.
		GameObject.Find("轮_R").transform.position += new Vector3(5, 0, 0);
		Host.RunFrames(1);
		Assert.Equal(y, b.targetPoint.localPosition.y, 3);
	}

	[Theory]
	[InlineData("轮_L", false, true)]
	[InlineData("Rock", true, false)]
	public void TheLiftBridgeSwitchesToItsRightColliderForAWheel(string other, bool left, bool right)
	{
		EnterLiftbridge b = Go("Lift").AddComponent<EnterLiftbridge>();
		b.L_boxcollider2d = Go("L").GetComponent<BoxCollider2D>();
		(b.R_boxcollider2d = Go("R").GetComponent<BoxCollider2D>()).enabled = false;
		Hit(b.gameObject, other);
		Assert.Equal(left, b.L_boxcollider2d.enabled);
		Assert.Equal(right, b.R_boxcollider2d.enabled);
	}

	[Theory]
	[InlineData(false, 100f)]
	[InlineData(true, 240f)]
	public void TheSpringBridgePressesLaunchesBySpinAndSettlesOncePerScene(bool driving, float vy)
	{
		SpringBridgeEvent s = Go("Spring").AddComponent<SpringBridgeEvent>();
		s.bridge = Go("Board"); s.left = Go("SpringL"); s.right = Go("SpringR");
		s.bridge.transform.localPosition = new Vector3(0, -1.02f, 0);
		s.speed = 1;
		// Half a second of driving is expected to spin the car faster than -250. The idle case
		// only runs one frame.
		if (driving) { Drive(); Host.Run(0.5f); } else Host.RunFrames(1);
		Assert.Equal(driving, l.Car.angularVelocity < -250);
		Hit(s.gameObject, "轮_R");
		Host.Run(0.5f);
		// The right wheel presses the board from -1.02 to -1.32 within 0.5 s and squeezes the left
		// spring to 0.9, without moving the body.
		Assert.Equal(-1.32f, s.bridge.transform.localPosition.y, 3);
		Assert.Equal(0.9f, s.left.transform.localScale.y, 3);
		Assert.Equal(0, Body.velocity.y);
		Hit(s.gameObject, "轮_L");
		Host.Run(0.7f);
		// The left-wheel hit launches the car at vy 100, or 240 when it was spinning, and at vx
		// 100 with its angle fixed.
		Assert.Equal(vy, Body.velocity.y, 0);
		Assert.Equal(100, Body.velocity.x, 0);
		Assert.True(Body.fixedAngle);
		Host.Run(1);
		// The board settles back to -1.02 within 1 s. The fixed angle is cleared by 1.5 s after
		// that.
		Assert.Equal(-1.02f, s.bridge.transform.localPosition.y, 3);
		Assert.Equal(1, s.right.transform.localScale.y, 3);
		Host.Run(1.5f);
		Assert.False(Body.fixedAngle);
		Hit(s.gameObject, "轮_L");
		Host.Run(2);
		// A later left-wheel hit leaves the board at -1.54.
		Assert.Equal(-1.54f, s.bridge.transform.localPosition.y, 3);
	}

	[Fact]
	public void TheVioltSpringBouncesTowardTheFarSideAndSwapsItsTriggers()
	{
		GameObject board = Go("Board"), sl = Go("SpringL"), sr = Go("SpringR");
		// There are two triggers named after the collider fields, and both share the board and
		// springs, so each one's L/R pair is the two triggers themselves.
		Violt_SpringBridgeEvent[] s = new[] { "L_boxcollider2d", "R_boxcollider2d" }.Select(n => Go(n).AddComponent<Violt_SpringBridgeEvent>()).ToArray();
		foreach (Violt_SpringBridgeEvent v in s)
		{
			v.G_Bridge = board; v.G_Left = sl; v.G_Right = sr; v.F_Speed = 2; v.F_SpeedRate = 1.5f;
			v.L_boxcollider2d = s[0].GetComponent<BoxCollider2D>(); v.R_boxcollider2d = s[1].GetComponent<BoxCollider2D>();
		}
		Host.RunFrames(1);
		// After the first frame, L starts disabled.
		Assert.False(s[0].L_boxcollider2d.enabled);
		Hit(s[1].gameObject, "轮_L");
		Host.Run(1.1f);
		// A left-wheel hit on R gives the resting body no velocity.
		Assert.Equal(0, Body.velocity.magnitude);
		Hit(s[1].gameObject, "轮_R");
		Assert.True(Body.fixedAngle);
		Host.Run(0.5f);
		// Here vy 30 is 1.5 times vx 20.
		Assert.Equal(20, Body.velocity.x, 3);
		Assert.Equal(30, Body.velocity.y, 3);
		Host.Run(0.6f);
		// The boing sound plays before the hit sound. The board returns to -1 and the spring to
		// scale 1.
		Assert.Equal(new[] { "spring_boing", "spring_hit" }, Host.PlayedSounds.Where(n => n.StartsWith("spring")));
		Assert.Equal(-1, board.transform.localPosition.y, 3);
		Assert.Equal(1, sl.transform.localScale.y, 3);
		Assert.True(l.Car.wheels[0].GetComponent<WheelsCollder2DEvent>().isOpen);
		Assert.False(Body.fixedAngle);
		// After the bounce the triggers have swapped, so L is enabled and R disabled.
		Assert.True(s[0].L_boxcollider2d.enabled);
		Assert.False(s[0].R_boxcollider2d.enabled);
		Hit(s[0].gameObject, "轮_L");
		Host.Run(1.1f);
		Assert.Equal(0, Body.velocity.x, 3);
		// The bounce from L gives vx 0 and vy 60, and swaps the triggers back.
		Assert.Equal(60, Body.velocity.y, 3);
		Assert.False(s[0].L_boxcollider2d.enabled);
		Assert.True(s[0].R_boxcollider2d.enabled);
	}

	[Fact]
	public void GravelFallsFiveSecondsAfterTheRightWheelAndIsGoneTwoSecondsLater()
	{
		GravelBridgeEvent g = Go("Gravel").AddComponent<GravelBridgeEvent>();
		g.gravels = new[] { Go("G1"), Go("G2") };
		foreach (GameObject gravel in g.gravels) { Go("Piece", gravel).rigidbody2D.isKinematic = true; Go("Support", gravel); }
		g.gravels[1].SetActive(false);
		// The left wheel is ignored. Only the right wheel starts the 5 s count.
		Hit(g.gameObject, "轮_L");
		Hit(g.gameObject, "轮_R");
		Host.Run(4.98f);
		Assert.True(g.gravels[0].transform.GetChild(0).rigidbody2D.isKinematic);
		Host.Run(0.02f);
		Assert.False(g.gravels[0].transform.GetChild(0).rigidbody2D.isKinematic);
		Assert.False(g.gravels[0].transform.GetChild(1).GetComponent<BoxCollider2D>().enabled);
		// The gravel that was inactive keeps its piece kinematic, and only one crack sound plays.
		Assert.True(g.gravels[1].transform.GetChild(0).rigidbody2D.isKinematic);
		Assert.Equal(1, Count("rock_crack"));
		Host.Run(1);
		Assert.False(g.gravels[0].activeSelf);
		Assert.True(g);
		Host.Run(1);
		// The implicit bool of a Unity object turns false once it is destroyed, here 2 s after the
		// fall.
		Assert.False(g);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LooseGravelSinksOnceAndDropsWhenTheLeftWheelLeavesWhileDrivingRight(bool driving)
	{
		GameObject g = Go("Loose");
		GameObject[] kids = { Go("A", g), Go("B", g), Go("Support", g) };
		foreach (GameObject k in kids) k.rigidbody2D.isKinematic = true;
		g.AddComponent<GravelDropOutAni>();
		if (driving) Drive(); else Host.RunFrames(1);
		Hit(g, "轮_R");
		Host.RunFrames(1);
		// Two right-wheel hits sink the gravel only once: collider centre -0.05, and children
		// nudged to fixed offsets.
		Hit(g, "轮_R");
		Host.RunFrames(1);
		Assert.Equal(-0.05f, g.GetComponent<BoxCollider2D>().center.y, 4);
		Assert.Equal(new Vector3(-0.02f, -0.09f, 0), kids[0].transform.localPosition);
		Assert.Equal(new Vector3(0.05f, -0.07f, 0), kids[2].transform.localPosition);
		Hit(g, "轮_L", "OnTriggerExit2D");
		Host.RunFrames(1);
		// Only while driving does the left wheel leaving drop the piece: collider off, B falling,
		// support collider off, and the object inactive after 1 s.
		Assert.Equal(!driving, g.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(!driving, kids[1].rigidbody2D.isKinematic);
		Assert.Equal(!driving, kids[2].GetComponent<BoxCollider2D>().enabled);
		Host.Run(1);
		Assert.Equal(!driving, g.activeSelf);
	}

	[Fact]
	public void PontoonsFreeOnAWheelEnteringAndFreezeOnAWheelLeaving()
	{
		GameObject[] pontoons = { Go("P1"), Go("P2") };
		GameObject enter = Go("Enter"), exit = Go("Exit");
		enter.AddComponent<PontoonEnterEvent>().PontoonArray = pontoons;
		exit.AddComponent<PontoonExitEvent>().PontoonArray = pontoons;
		Host.RunFrames(1);
		Assert.All(pontoons, p => Assert.True(p.rigidbody2D.isKinematic));
		// Neither a rock entering nor a wheel hitting the exit trigger frees the pontoons.
		Hit(enter, "Rock");
		Hit(exit, "轮_L");
		Assert.All(pontoons, p => Assert.True(p.rigidbody2D.isKinematic));
		Hit(enter, "轮_L");
		Hit(exit, "轮_R");
		// A rock leaving the exit trigger does not refreeze them. A wheel leaving it does.
		Hit(exit, "Rock", "OnTriggerExit2D");
		Assert.All(pontoons, p => Assert.False(p.rigidbody2D.isKinematic));
		Hit(exit, "轮_R", "OnTriggerExit2D");
		Assert.All(pontoons, p => Assert.True(p.rigidbody2D.isKinematic));
	}

	[Theory]
	[InlineData("轮_R", -3f)]
	[InlineData("Rock", 1f)]
	public void TheSeesawsCentreOfMassMovesToTheTrigger(string other, float x)
	{
		SeesawEvent s = Go("Side").AddComponent<SeesawEvent>();
		s.G_Seesaw = Go("Seesaw");
		(s.T_StartPos = Go("Start", s.G_Seesaw).transform).localPosition = new Vector3(1, 0, 0);
		// The side trigger sits at local x -3, and the start marker at local x 1 inside the
		// seesaw.
		s.transform.localPosition = new Vector3(-3, 0.5f, 0);
		Host.RunFrames(1);
		Hit(s.gameObject, other);
		// The right wheel moves the centre of mass to the trigger's x (-3). A rock leaves it at
		// the start marker (1).
		Assert.Equal(x, s.G_Seesaw.rigidbody2D.centerOfMass.x);
	}

	[Theory]
	[InlineData("bodyCollider", true)]
	[InlineData("Rock", false)]
	public void AStarIsCollectedOnceByTheBodyOrAWheel(string other, bool collected)
	{
		GameObject root = new GameObject("Star");
		GameObject star = LevelScene.Add("Stars", root, typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D), typeof(StarsEvent));
		GameObject glow = Go("Glow", star);
		Animator a = star.GetComponent<Animator>();
		Host.RunFrames(1);
		// The animator stays off until the star's renderer becomes visible.
		Assert.False(a.enabled);
		star.renderer.isVisible = true;
		Assert.True(a.enabled);
		Hit(star, other);
		Assert.Equal(collected, a.GetCurrentAnimatorStateInfo(0).IsName("Stars_Up"));
		Assert.Equal(!collected, glow.activeSelf);
		Assert.Equal(!collected, star.GetComponent<Collider2D>().enabled);
		// Collection by "bodyCollider" plays Stars_Up, hides the glow and the collider, and plays
		// the coin sound once. A rock changes none of these.
		Assert.Equal(collected ? 1 : 0, Count("coin_magic"));
		Host.Run(1);
		// The star's root is expected destroyed 1 s after collection.
		Assert.Equal(!collected, (bool)root);
		if (collected) return;
		star.renderer.isVisible = false;
		Assert.False(a.enabled);
	}

	[Theory]
	[InlineData("Rock", 5.9f, false, "")]
	[InlineData("Rock", 6f, false, "digger_hit")]
	[InlineData("Rock", 9.9f, false, "digger_hit")]
	[InlineData("Rock", 10f, false, "truck_down")]
	[InlineData("浮桥浮桥", 4f, false, "digger_hit")]
	[InlineData("Rock", 1f, true, "truck_down")]
	public void WheelLandingsPlayByRelativeSpeedAndOnceWhenArmed(string other, float speed, bool armed, string sound)
	{
		WheelsCollder2DEvent w = l.Car.wheels[0].GetComponent<WheelsCollder2DEvent>();
		w.isOpen = armed;
		int before = Host.PlayedSounds.Count;
		w.SendMessage("OnCollisionEnter2D", new Collision2D(Col(other).gameObject, new Vector2(0, speed)));
		w.SendMessage("OnCollisionEnter2D", new Collision2D(Col(other).gameObject, new Vector2(0, 1)));
		Assert.Equal(sound, string.Concat(Host.PlayedSounds.Skip(before)));
	}

	[Fact]
	public void Collider2DEventForwardsEachContactWithItsObject()
	{
		GameObject go = Go("Listener");
		Collider2DEvent e = Collider2DEvent.Get(go);
		// Get returns the same instance on a second call.
		Assert.Same(e, Collider2DEvent.Get(go));
		List<string> log = new List<string>();
		Collider2DEvent.Collider2DDelegate c = (g, o) => log.Add(g.name + o.gameObject.name);
		Collider2DEvent.Trigger2DDelegate t = (g, o) => log.Add(g.name + o.name);
		e.Event_ColliderEnter2D += c; e.Event_ColliderStay2D += c; e.Event_ColliderExit2D += c;
		e.Event_TriggerEnter2D += t; e.Event_TriggerStay2D += t; e.Event_TriggerExit2D += t;
		foreach (string m in new[] { "Enter2D", "Stay2D", "Exit2D" })
		{
			go.SendMessage("OnCollision" + m, new Collision2D(GameObject.Find("轮_L"), Vector2.one));
			Hit(go, "轮_R", "OnTrigger" + m);
		}
		// Each of the three collision and three trigger messages is forwarded exactly once, in the
		// order it was sent.
		Assert.Equal(Enumerable.Repeat(new[] { "Listener轮_L", "Listener轮_R" }, 3).SelectMany(x => x), log);
	}
}
