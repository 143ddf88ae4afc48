/*
 * Builds a level with the car, one digging tool and a gem heap, and follows a dig from the heap
 * tap to the back button. The steps are the car's drive and stop, the tool's tilt and lift, finger
 * steering inside a box above the heap, gem breaking on contact, the ore opening and the gem
 * growing, then collection. Level must run before the helpers, which read the fields it sets; Dig
 * builds a default level if none exists. Stay feeds the tool's contact by sending the trigger
 * message each frame, and Body stands in for car motion.
 */
using System;
using UnityEngine;
using Xunit;
using C = DiggerMove.ControllerStates;
using G = TestDigGemEvent.GlodType;
using T = DigEvent.ToolsType;

public class DiggingTests : GameTest
{
	LevelScene l;
	GameObject heap, ore, gem, tool;
	GameObject[] groups;
	DigEvent dig;

	static GameObject Add(string name, GameObject parent, float x, float y, params Type[] types)
	{
		GameObject go = LevelScene.Add(name, parent, types);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// The level, its car with tool `ti` (a DigEvent of type `type`), and a heap at (x, y) with its ore:
	// `count` groups of `gems` gems, the gem that grows inside, the gem breaker and its particles.
	void Level(T type, float x, float y, G heapType = G.Down, string name = "GemsCollider01", int count = 1, int gems = 10, int ti = 2)
	{
		l = LevelScene.Build(s =>
		{
			// The saved tool name's number is ti + 1, matching toolsArray[ti] below.
			App.MgrData.C_SaveCarInfo.carToolName = "工具" + (ti + 1);
			DiggerMove dm = s.Prefab.GetComponentInChildren<DiggerMove>();
			dm.G_SmallArm.AddComponent<Animator>();
			DigEvent d = dm.toolsArray[ti].AddComponent<DigEvent>();
			dm.toolsArray[ti].AddComponent<Animator>();
			d._Type = type;
			d._OriginPos = Add("Origin", dm.G_SmallArm, 0, 0).transform;
			d._DigStartPosDown = Add("DigDown", dm.G_CarBody, 5.5f, 1).transform;
			d._DigStartPosUp = Add("DigUp", dm.G_CarBody, 5.8f, 1.5f).transform;

			GameObject g = Add("Heap", null, x, y);
			// The heap carries the GemHeap tag, an Animator and the collider that the tests watch
			// being turned off during a dig and on again after it.
			heap = Add(name, g, 0, 0, typeof(Animator), typeof(BoxCollider2D), typeof(TestDigGemEvent));
			heap.tag = "GemHeap";
			TestDigGemEvent e = heap.GetComponent<TestDigGemEvent>();
			e._Type = heapType; e._GlodAni = heap.GetComponent<Animator>(); e._GemHeapCo = heap.GetComponent<Collider2D>();
			GameObject par = Host.Prefab("Particle");
			par.AddComponent<ParticleSystem>();
			ore = Add("Ore", g, 0, 0);
			GemsOreEvent o = ore.AddComponent<GemsOreEvent>();
			o.G_ParticlePre = par;
			o.Gem_Transform = Add("GemRoot", ore, 0, 0).transform;
			gem = Add("Gem", o.Gem_Transform.gameObject, 0, 0, typeof(BoxCollider2D), typeof(OnClickGemsEvent));
			// The gem starts at zero scale with its grow tween off; the tests read the tween's
			// enabled flag to see when growing starts.
			gem.transform.localScale = Vector3.zero;
			TweenScale grow = gem.AddComponent<TweenScale>();
			grow.enabled = false; grow.from = Vector3.zero;
			groups = o.G_GemsColliderArray = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				groups[i] = Add("Gems" + i, ore, 0, 0, typeof(PolygonCollider2D));
				groups[i].tag = "Gems";
				// Each group holds gems children placed 0.1 apart along x at height 0.5; Left
				// counts the active ones.
				for (int j = 0; j < gems; j++) Add("g" + j, groups[i], j * 0.1f, 0.5f);
			}
			TestGemsDestroy b = ore.AddComponent<TestGemsDestroy>();
			b.G_GemsOre = ore;
			b.G_GemsPar = Add("GemsPar", g, 0, 0, typeof(GemsParticleInit));
			b.G_GemsPar.GetComponent<GemsParticleInit>().G_ParticlePrefab = par;
		});
		tool = l.Car.toolsArray[ti];
		dig = tool.GetComponent<DigEvent>();
		Host.Run(1); // the engine start hands the car to the player
	}

	void Touch(GameObject on, Vector2 at) { UICamera.hoveredObject = on; FingerGestures.FingerDown(0, at); }
	void Tap(GameObject on) { Touch(on, new Vector2(500, 300)); FingerGestures.FingerUp(0, new Vector2(500, 300)); }
	/// <summary>
	/// Converts a world point to screen pixels through the main camera, for use as a finger
	/// position.
	/// </summary>
	Vector2 Screen(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }
	// Where the wheels would have carried the car.
	void Body(float x) { l.Car.G_CarBody.transform.position = new Vector3(x, 0, 0); Host.RunFrames(1); }
	// The tool's contact with the gems as physics reports it, one frame each.
	void Stay(int frames)
	{
		for (int i = 0; i < frames; i++) { ore.SendMessage("OnTriggerStay2D", tool.GetComponent<Collider2D>()); Host.RunFrames(1); }
	}
	int Left(int group) { int n = 0; foreach (Transform t in groups[group].transform) if (t.gameObject.activeSelf) n++; return n; }
	/// <summary>
	/// Returns the signed z angle in -180..180, so a small backward tilt reads negative rather than
	/// near 360.
	/// </summary>
	static float Z(GameObject go) { return Mathf.DeltaAngle(0, go.transform.localEulerAngles.z); }
	// Taps the heap at (10, 0) and stops the car beside it.
	void Dig(T type = T.Tools03, G heapType = G.Down)
	{
		if (l == null) Level(type, 10, 0, heapType);
		Tap(heap);
		Host.RunFrames(1);
		// Stops inside the car's window: the heap at 10 minus an offset of 5.8 (Up) or 5.5 (Down)
		// gives 4.2 or 4.5.
		Body(heapType == G.Up ? 4.2f : 4.5f);
	}

	[Fact]
	public void ATappedHeapIsDrivenToDugOpenCollectedAndTheBackButtonHandsTheCarBack()
	{
		Level(T.Tools03, 10, 0, G.Up);
		Tap(heap);
		Host.RunFrames(5);
		Assert.Contains("touch_rocks", Host.PlayedSounds);
		Assert.True(heap.transform.parent.localScale.x > 1);
		Assert.False(l.Home.activeSelf);
		Assert.True(l.Car.wheels[0].rigidbody2D.angularVelocity < 0);
		// 4.3 is within 0.2 of the Up stop at 4.2, so the car hands over to SystemController.
		Body(4.3f);
		Assert.Equal(C.SystemController, l.Car._ControllerState);
		Assert.True(l.Car.G_CarBody.rigidbody2D.isKinematic);
		Assert.True(l.Car.G_BigArm.GetComponent<HingeJoint2D>().enabled);
		Host.Run(0.5f);
		Assert.Equal(new Vector3(4.3f, 0, -8), l.Camera.transform.position);
		Assert.False(heap.GetComponent<Collider2D>().enabled);
		Host.Run(4);
		Assert.Equal(60, Z(tool), 1);
		Assert.True(Vector3.Distance(tool.transform.position, dig._DigStartPosUp.position) < 0.2f);

		Touch(l.Ground, Screen(13, 5));
		Host.Run(2);
		// (13, 5) lies outside the box above the heap, so the tool stops at the box's corner
		// (11.4, 2).
		Assert.True(Vector3.Distance(tool.transform.position, new Vector3(11.4f, 2, 0)) < 0.5f);
		tool.SendMessage("OnTriggerStay2D", groups[0].GetComponent<Collider2D>());
		Assert.True(tool.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Tools03"));
		Assert.Contains("digger_3_loop", Host.PlayedSounds);
		// With 10 gems, these frames break two and leave 8, at which point group 0 is switched
		// off.
		Stay(10);
		Assert.False(groups[0].activeSelf);
		Assert.Contains("rocks_hit", Host.PlayedSounds);
		FingerGestures.FingerUp(0, Screen(13, 5));
		Host.Run(2.1f);
		Assert.Equal(Vector3.one, gem.transform.localScale);

		// gemCount is static, so the test compares against the value read before the click.
		int collected = GemsAnimation.gemCount;
		UICamera.Click(gem);
		Assert.Equal(collected + 1, GemsAnimation.gemCount);
		Host.Run(1.1f);
		Assert.False(gem.activeSelf);

		UICamera.Click(l.BackButton);
		// Allows up to 300 frames for the tool to travel back to its origin.
		for (int i = 0; i < 300 && tool.transform.position != dig._OriginPos.position; i++) Host.RunFrames(1);
		Assert.Equal(dig._OriginPos.position, tool.transform.position);
		Host.Run(0.6f);
		Assert.Equal(0, Z(tool), 1);
		Assert.False(l.Car.G_BigArm.GetComponent<HingeJoint2D>().enabled);
		Assert.True(l.Car.G_SmallArm.rigidbody2D.isKinematic);
		Assert.True(heap.GetComponent<Collider2D>().enabled);
		Assert.True(heap.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GemAnimation"));
		Assert.Equal(C.InertiaController, l.Car._ControllerState);
		Assert.True(l.Car.isStartController);
		Assert.True(l.Home.activeSelf);
		Assert.False(l.Home.GetComponent<Collider2D>().enabled);
		// Home's collider stays off just after Home returns; 0.45 s more turns it on.
		Host.Run(0.45f);
		Assert.True(l.Home.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void TheBackButtonWithTheToolStillHomeHandsTheCarBack()
	{
		Dig();
		dig._DigStartPosDown.position = dig._OriginPos.position; // a car whose tool starts digging at rest
		Host.Run(2.5f);
		UICamera.Click(l.BackButton);
		Host.Run(1.1f);
		Assert.Equal(dig._OriginPos.position, tool.transform.position);
		Assert.False(l.Car.G_BigArm.GetComponent<HingeJoint2D>().enabled);
		Assert.Equal(C.InertiaController, l.Car._ControllerState);
		Assert.True(l.Home.activeSelf);
	}

	/// <summary>
	/// The offset is 5.5 for a Down heap and 5.8 for an Up heap. It rises by 1.5 only for the other
	/// body name with the heap at y 1. At 0.25 short of the offset the car is still driving; at
	/// 0.15 past it the car has stopped.
	/// </summary>
	[Theory]
	[InlineData(G.Down, "车1", 0f, 5.5f)]
	[InlineData(G.Up, "车1", 0f, 5.8f)]
	[InlineData(G.Down, "车5", 0f, 5.5f)]
	[InlineData(G.Down, "车5", 1f, 7f)]
	[InlineData(G.Up, "车5", 1f, 7.3f)]
	public void TheCarStopsWithinPointTwoOfTheOffsetLeftOfTheHeap(G type, string body, float y, float offset)
	{
		Level(T.Tools03, 20, y, type);
		App.MgrData.C_SaveCarInfo.carBodyName = body;
		Tap(heap);
		Body(20 - offset - 0.25f);
		Assert.Equal(C.AnimatorController, l.Car._ControllerState);
		Body(20 - offset + 0.15f);
		Assert.Equal(C.SystemController, l.Car._ControllerState);
	}

	/// <summary>
	/// Only a vertical distance of 5 or more cancels: at 4.9 the car still drives, while at 5 and
	/// -5 it does not.
	/// </summary>
	[Theory]
	[InlineData(4.9f, false)]
	[InlineData(5f, true)]
	[InlineData(-5f, true)]
	public void AHeapFiveOrMoreAwayVerticallyCancelsTheTripAndGivesTheCarBack(float y, bool cancelled)
	{
		Level(T.Tools03, 20, y);
		Tap(heap);
		Host.RunFrames(1);
		Assert.Equal(!cancelled, l.Car.B_IsStartMove);
		Assert.Equal(cancelled, l.Home.activeSelf);
		if (!cancelled) return;
		Assert.True(heap.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GemAnimation"));
		Assert.True(l.Home.GetComponent<Collider2D>().enabled);
		// After a cancel, a ground touch gives the player direct control.
		Touch(l.Ground, new Vector2(500, 300));
		Assert.Equal(C.PlayerController, l.Car._ControllerState);
	}

	[Fact]
	public void APropTouchMovesNeitherTheCarNorTheTool()
	{
		GameObject prop = new GameObject("Prop") { tag = "Prop" };
		Level(T.Tools03, 10, 0);
		Tap(prop);
		Host.RunFrames(1);
		Assert.Equal(C.NoneController, l.Car._ControllerState);
		Assert.False(l.Car.B_IsStartMove);
		Dig();
		Host.Run(2.5f);
		Vector3 at = tool.transform.position;
		Touch(prop, Screen(13, 5));
		Host.Run(0.5f);
		Assert.Equal(at, tool.transform.position);
	}

	/// <summary>
	/// Tilt depends on tool type and heap: Tools01 tilts 30 degrees for Down and 60 for Up, Tools03
	/// tilts 0 for Down and 60 for Up.
	/// </summary>
	[Theory]
	[InlineData(T.Tools01, G.Down, 30f)]
	[InlineData(T.Tools01, G.Up, 60f)]
	[InlineData(T.Tools03, G.Down, 0f)]
	[InlineData(T.Tools03, G.Up, 60f)]
	public void HalfASecondAfterTheStopTheToolTiltsForTheHeapAndLiftsToItsStart(T type, G heapType, float angle)
	{
		Dig(type, heapType);
		// At 0.48 s the tool has neither tilted nor begun its lift.
		Host.Run(0.48f);
		Assert.Equal(0, Z(tool));
		Assert.False(dig._LiftUp);
		Host.Run(4);
		Assert.Equal(angle, Z(tool), 1);
		Transform start = heapType == G.Up ? dig._DigStartPosUp : dig._DigStartPosDown;
		Assert.True(Vector3.Distance(tool.transform.position, start.position) < 0.2f);
	}

	/// <summary>
	/// The box above the heap at 10 spans x 8.6 to 11.4 and y 0 to 2. A finger point outside it is
	/// clamped in, e.g. (7, 1) goes to (8.6, 1), and a point inside is kept.
	/// </summary>
	[Theory]
	[InlineData(13f, 5f, 11.4f, 2f)]
	[InlineData(10.5f, -1f, 10.5f, 0f)]
	[InlineData(7f, 1f, 8.6f, 1f)]
	[InlineData(10.9f, 1.8f, 10.9f, 1.8f)]
	public void TheFingerMovesTheToolInPointTwoStepsIntoTheBoxAboveTheHeap(float x, float y, float boxX, float boxY)
	{
		Dig();
		Host.Run(2.5f);
		Vector3 start = tool.transform.position;
		Touch(l.Ground, Screen(x, y));
		Host.RunFrames(1);
		// The first frame moves the tool exactly 0.2 toward the finger.
		Assert.Equal(0.2f, Vector3.Distance(start, tool.transform.position), 3);
		Host.Run(1);
		Vector3 end = tool.transform.position;
		Assert.True(Vector3.Distance(end, new Vector3(boxX, boxY, 0)) < 0.5f);
		// Once at the target, the tool holds still.
		Host.Run(0.2f);
		Assert.Equal(end, tool.transform.position);
	}

	[Fact]
	public void WhileTheDigRunsOneGemBreaksEveryPointZeroEightSecondsOfContact()
	{
		Level(T.Tools03, 20, 0, gems: 12);
		Tap(heap);
		// While DiggerMove.isTriggerAni is unset, contact breaks nothing.
		Stay(6);
		Assert.Equal(12, Left(0));
		DiggerMove.isTriggerAni = true;
		Stay(4);
		Assert.Equal(12, Left(0));
		// The fifth contact frame after the flag is set breaks the first child; the breaker's
		// particles move to that gem's place and play.
		Stay(1);
		Assert.Equal(11, Left(0));
		Assert.False(groups[0].transform.GetChild(0).gameObject.activeSelf);
		Assert.Contains("rocks_hit", Host.PlayedSounds);
		Transform particles = ore.GetComponent<TestGemsDestroy>().G_GemsPar.transform;
		Assert.True(particles.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(groups[0].transform.GetChild(0).position, particles.position);
		// Five more frames break one more gem.
		Stay(5);
		Assert.Equal(10, Left(0));
	}

	/// <summary>
	/// Group 0's five gems are gone after 25 frames; the heap's name then picks where breaks go. 02
	/// takes from group 1 and 03 from group 2, while 01 takes from neither in these five frames.
	/// </summary>
	[Theory]
	[InlineData("GemsCollider01", 5, 5)]
	[InlineData("GemsCollider02", 4, 5)]
	[InlineData("GemsCollider03", 5, 4)]
	public void OnceTheFirstGroupIsGoneTheHeapsNamePicksTheNext(string name, int left1, int left2)
	{
		Level(T.Tools03, 20, 0, G.Down, name, 3, 5);
		Tap(heap);
		DiggerMove.isTriggerAni = true;
		Stay(25);
		Assert.Equal(0, Left(0));
		Assert.False(groups[0].GetComponent<Collider2D>().enabled);
		Stay(5);
		Assert.Equal(new[] { left1, left2 }, new[] { Left(1), Left(2) });
	}

	/// <summary>
	/// Two breaks leave 8 of 10 gems, which switches group 0 off and plays the ore's particles. The
	/// gem's grow tween then starts 0.2 s later for tool 0 and 1 s later for tool 1.
	/// </summary>
	[Theory]
	[InlineData(0, 0.2f)]
	[InlineData(1, 1f)]
	public void AtEightGemsLeftTheOreOpensAndTheGemGrowsLaterForToolsFromIndexOne(int ti, float wait)
	{
		Level(T.Tools03, 20, 0, ti: ti);
		Tap(heap);
		DiggerMove.isTriggerAni = true;
		Stay(5);
		Assert.True(groups[0].activeSelf);
		Stay(5);
		Assert.False(groups[0].activeSelf);
		Assert.True(ore.transform.Find("Particle(Clone)").GetComponent<ParticleSystem>().isPlaying);
		// Running 0.02 s short of the wait leaves the tween off; the next frame turns it on.
		Host.Run(wait - 0.02f);
		Assert.False(gem.GetComponent<TweenScale>().enabled);
		Host.RunFrames(1);
		Assert.True(gem.GetComponent<TweenScale>().enabled);
		Assert.Contains("gem_big", Host.PlayedSounds);
	}
}
