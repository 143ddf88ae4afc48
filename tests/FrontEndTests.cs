/*
 * Checks the front-end scripts, each assembled inside Host.Build from bare GameObjects that carry
 * only the fields the script reads: the logo sequence, the title screen's truck, camera,
 * backgrounds and clouds, the rate prompt and the number-sum parent gate. The scenes are stepped
 * by frames or seconds, and sounds, loaded levels and opened URLs are read back from Host. The
 * rate test passes its gate with the same Answer helper the gate tests use, so a right answer is
 * found from the labels on screen rather than fixed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The front end: logo, title screen, rate prompt and parent gate.</summary>
public class FrontEndTests : GameTest
{
	/// <summary>
	/// Child makes a named object under parent and sets its active flag, so prompts can start
	/// hidden.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	// ---- Logo ----

	static LogoPlayController Logo()
	{
		LogoPlayController logo = null;
		Host.Build(() =>
		{
			logo = new GameObject("Logo").AddComponent<LogoPlayController>();
			logo.G_Logo = Child(logo.gameObject, "Brand");
			// Both tweens start disabled so the test can see PlayAudio switch the fade on. The
			// rise ends at (0, 2, 0), where the logo stands a second later.
			logo.G_Logo.AddComponent<TweenAlpha>().enabled = false;
			TweenPosition rise = logo.G_Logo.AddComponent<TweenPosition>();
			rise.to = new Vector3(0, 2, 0);
			rise.enabled = false;
		});
		// One frame lets the logo script start before a test sends it messages.
		Host.RunFrames(1);
		return logo;
	}

	[Fact]
	public void LogoShowsWithItsSoundThenLoadsTitle()
	{
		LogoPlayController logo = Logo();
		logo.SendMessage("PlayAudio");
		Assert.Equal(new[] { "fenrivex_brand" }, Host.PlayedSounds);
		Assert.True(logo.G_Logo.GetComponent<TweenAlpha>().enabled);
		Host.Run(1);
		Assert.Equal(new Vector3(0, 2, 0), logo.G_Logo.transform.localPosition);
		logo.SendMessage("LoadNextScene");
		// Title loads between 1.9 and 2.1 s after LoadNextScene.
		Host.Run(1.9f);
		Assert.Empty(Host.LoadedLevels);
		Host.Run(0.2f);
		Assert.Equal(new[] { "Title" }, Host.LoadedLevels);
	}

	/// <summary>
	/// Each clip event plays exactly one sound. Logo_stars is the one event whose sound name
	/// differs from its own.
	/// </summary>
	[Theory]
	[InlineData("Logo_braking", "logo_braking")]
	[InlineData("Logo_changetire_1", "logo_changetire_1")]
	[InlineData("Logo_changetire_2", "logo_changetire_2")]
	[InlineData("Logo_stars", "logo_newcar")]
	[InlineData("Logo_horn", "logo_horn")]
	[InlineData("Logo_digger_out", "logo_digger_out")]
	public void LogoClipEventsPlayTheirSounds(string clipEvent, string sound)
	{
		Logo().SendMessage(clipEvent);
		Assert.Equal(new[] { sound }, Host.PlayedSounds);
	}

	[Fact]
	public void LogoTapLoadsTitleAtOnce()
	{
		Logo();
		// A finger down and up anywhere skips the rest of the logo.
		FingerGestures.FingerDown(0, new Vector2(100, 100));
		FingerGestures.FingerUp(0, new Vector2(100, 100));
		Host.RunFrames(1);
		Assert.Equal(new[] { "Title" }, Host.LoadedLevels);
	}

	// ---- Title screen ----

	static HomePageCarMoveController Truck()
	{
		GameObject body = new GameObject("Truck");
		body.AddComponent<Rigidbody2D>();
		body.AddComponent<CircleCollider2D>();
		body.AddComponent<HomePage_NextLevel>();
		HomePageCarMoveController car = body.AddComponent<HomePageCarMoveController>();
		car.F_currentSpeed = 1;
		car.G_WheelsArray = new[] { Child(body, "轮_L"), Child(body, "轮_R") };
		foreach (GameObject wheel in car.G_WheelsArray)
		{
			wheel.AddComponent<CircleCollider2D>();
			wheel.AddComponent<Rigidbody2D>();
		}
		car.PS_Smoke = Child(body, "Smoke").AddComponent<ParticleSystem>();
		return car;
	}

	static HomePageCameraFloow TitleCamera(GameObject car)
	{
		HomePageCameraFloow cam = new GameObject("Main Camera").AddComponent<HomePageCameraFloow>();
		cam.G_Car = car;
		cam._EnglishTitle = Child(cam.gameObject, "TitleEn");
		cam._ChinaTitle = Child(cam.gameObject, "TitleCn");
		cam.G_Background = new[] { new GameObject("Bg0"), new GameObject("Bg1") };
		// The second background starts 103 to the right, half of the 206 step the backgrounds jump
		// by.
		cam.G_Background[1].transform.position = new Vector3(103, 0, 0);
		return cam;
	}

	[Fact]
	public void TitleTruckDrivesAndOnePressLoadsAssembly()
	{
		HomePageCarMoveController car = null;
		HomePageCameraFloow cam = null;
		Host.Build(() => { car = Truck(); cam = TitleCamera(car.gameObject); });
		car.rigidbody2D.velocity = new Vector2(4, 0);
		Host.Run(1);
		// After a second at speed 4 the right wheel spins clockwise faster than 100, and the smoke
		// size is 6, matching the 2 plus speed rows of the torque theory below.
		Assert.True(car.G_WheelsArray[1].rigidbody2D.angularVelocity < -100);
		Assert.Equal(6, car.PS_Smoke.startSize, 3);
		Assert.Equal(car.transform.position.x, cam.transform.position.x);
		Assert.Equal(new[] { "index_loop" }, Host.PlayedSounds);
		UICamera.Press(car.gameObject);
		UICamera.Release(car.gameObject);
		// The second press, after a release, plays no second truck sound.
		UICamera.Press(car.gameObject);
		Assert.Equal(new[] { "index_loop", "index_truck_press" }, Host.PlayedSounds);
		Host.RunFrames(3);
		// Within three frames the truck has tilted, and Assembly loads between 0.9 and 1.4 s after
		// that.
		Assert.NotEqual(0, car.transform.eulerAngles.z);
		Host.Run(0.9f);
		Assert.Empty(Host.LoadedLevels);
		Host.Run(0.5f);
		Assert.Equal(new[] { "Assembly" }, Host.LoadedLevels);
	}

	[Theory]
	[InlineData(0f, 0f, true, 2f)]
	[InlineData(249f, 3f, true, 5f)]
	[InlineData(-249f, 10f, true, 8f)]
	[InlineData(250f, -1f, false, 2f)]
	[InlineData(-300f, 0f, false, 2f)]
	public void TitleWheelTorqueBelow250AndSmokeSizeFromSpeed(float spin, float speed, bool torque, float smoke)
	{
		HomePageCarMoveController car = null;
		Host.Build(() => car = Truck());
		foreach (GameObject wheel in car.G_WheelsArray) wheel.rigidbody2D.angularVelocity = spin;
		car.rigidbody2D.velocity = new Vector2(speed, 0);
		Host.RunFrames(1);
		// Torque shows as the wheel's spin falling below the set value by more than 0.1% plus 1;
		// the rows apply it while the spin is under 250 either way. The sizes fit 2 plus speed
		// held to 0..6: speed 3 gives 5, 10 gives 8 and -1 gives 2.
		Assert.Equal(torque, car.G_WheelsArray[0].rigidbody2D.angularVelocity < spin * 0.999f - 1);
		Assert.Equal(smoke, car.PS_Smoke.startSize, 3);
	}

	[Fact]
	public void TitleBackgroundJumpsToTheNext206StepOnce130Past()
	{
		GameObject truck = null;
		HomePageCameraFloow cam = null;
		Host.Build(() => { truck = new GameObject("Truck"); cam = TitleCamera(truck); });
		// Camera x, then where the backgrounds stand after that frame.
		float[,] steps = { { 130, 0, 103 }, { 131, 206, 103 }, { 233, 206, 103 }, { 234, 206, 412 } };
		for (int i = 0; i < 4; i++)
		{
			// A background stays put at exactly 130 behind the camera and jumps at 131. Bg0 at 0
			// moves to 206 once the camera passes 130, and Bg1 at 103 moves to 412 once it passes
			// 233.
			truck.transform.position = new Vector3(steps[i, 0], 0, 0);
			Host.RunFrames(1);
			Assert.Equal(steps[i, 1], cam.G_Background[0].transform.position.x);
			Assert.Equal(steps[i, 2], cam.G_Background[1].transform.position.x);
		}
	}

	[Fact]
	public void TitleSpawnsABackgroundCopyForTheRightWheelOnly()
	{
		HomePageCarMoveController car = null;
		HomePage_BackgroundMove trigger = null;
		Host.Build(() =>
		{
			car = Truck();
			trigger = new GameObject("Trigger").AddComponent<HomePage_BackgroundMove>();
			trigger.G_Background = new GameObject("Ground");
		});
		// The left wheel's collider spawns nothing; only the right wheel's makes a copy of the
		// ground, at x 412.
		trigger.SendMessage("OnTriggerEnter2D", car.G_WheelsArray[0].GetComponent<CircleCollider2D>());
		Assert.Null(GameObject.Find("Ground(Clone)"));
		trigger.SendMessage("OnTriggerEnter2D", car.G_WheelsArray[1].GetComponent<CircleCollider2D>());
		Assert.Equal(new Vector3(412, 0, 0), GameObject.Find("Ground(Clone)").transform.position);
	}

	[Theory]
	[InlineData(SystemLanguage.Chinese, true)]
	[InlineData(SystemLanguage.ChineseSimplified, true)]
	[InlineData(SystemLanguage.ChineseTraditional, true)]
	[InlineData(SystemLanguage.English, false)]
	public void TitleShowsChineseForEveryChineseLanguage(SystemLanguage language, bool chinese)
	{
		// The language is set before Build so the camera reads it when it starts.
		Application.systemLanguage = language;
		HomePageCameraFloow cam = null;
		Host.Build(() => cam = TitleCamera(new GameObject("Truck")));
		Assert.Equal(chinese, cam._ChinaTitle.activeSelf);
		Assert.Equal(!chinese, cam._EnglishTitle.activeSelf);
	}

	[Fact]
	public void TitleCloudsDriftAndWrapAtEndX()
	{
		CloudMove clouds = null;
		Host.Build(() =>
		{
			clouds = new GameObject("Clouds").AddComponent<CloudMove>();
			clouds.speed = 1;
			clouds.F_StartX = 30;
			clouds.F_EndX = 30;
			clouds.cloud = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				clouds.cloud[i] = Child(clouds.gameObject, "Layer" + i);
				Child(clouds.cloud[i], "A");
				Child(clouds.cloud[i], "B");
			}
		});
		Transform last = clouds.cloud[2].transform.GetChild(1);
		// 29.95 plus one frame's drift passes the end x of 30, so this child wraps to -30 and its
		// y of 4 goes back to 0.
		last.localPosition = new Vector3(29.95f, 4, 0);
		Host.RunFrames(1);
		// The middle layer's first child moves from 0 to 0.04 in one frame at speed 1.
		Assert.Equal(0.04f, clouds.cloud[1].transform.GetChild(0).localPosition.x, 4);
		Assert.Equal(new Vector3(-30, 0, 0), last.localPosition);
	}

	// ---- Rate prompt ----

	static Rate RateAt(int stored)
	{
		// The count is stored before Build so the prompt reads it on its first frame.
		PlayerPrefs.SetInt("RateInterval", stored);
		Rate rate = null;
		Host.Build(() =>
		{
			rate = new GameObject("Rate").AddComponent<Rate>();
			// The buttons start hidden, so an active one means the prompt turned it on.
			rate.OK = Child(rate.gameObject, "OK", false);
			rate.NO = Child(rate.gameObject, "NO", false);
			rate.RateChina = Child(rate.gameObject, "RateChina", false);
			rate.RateEnglish = Child(rate.gameObject, "RateEnglish", false);
		});
		Host.RunFrames(1);
		return rate;
	}

	[Theory]
	[InlineData(ExportType.ApplePay)]
	[InlineData(ExportType.GoogleFree)]
	[InlineData(ExportType.GooglePaid)]
	[InlineData(ExportType.AmazonFree)]
	[InlineData(ExportType.AmazonPaid)]
	public void RateOkOpensTheRatingPageOfTheEditionBehindTheParentGate(ExportType type)
	{
		App.MgrConfig._ExportType = type;
		Rate rate = RateAt(2);
		UICamera.Click(rate.OK);
		Host.RunFrames(1);
		Assert.Empty(Host.OpenedURLs);
		// OK opens the parent gate rather than the page; the page opens only after a right answer
		// and 0.6 s.
		GameObject right = Answer(Object.FindObjectOfType<NumLockView>(), true);
		UICamera.Click(right);
		Host.Run(0.6f);
		// The expected link is read by reflection from the MgrConfig field named _RateUrl plus the
		// edition, so each edition has its own field.
		Assert.Equal(new[] { (string)typeof(MgrConfig).GetField("_RateUrl" + type).GetValue(App.MgrConfig) }, Host.OpenedURLs);
		// Rating stores -3. By the -3 row of the next theory, that stored value does not show the
		// prompt.
		Assert.Equal(-3, PlayerPrefs.GetInt("RateInterval"));
		// Assert.False on a Unity object passes once the object has been destroyed.
		Assert.False(rate);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(1, false)]
	[InlineData(2, true)]
	[InlineData(7, true)]
	[InlineData(-3, false)]
	public void RateCountsStartsAndShowsFromTheThird(int stored, bool shown)
	{
		Rate rate = RateAt(stored);
		// Every start adds one. Rows 2 and 7 show the prompt and 0 and 1 do not, so it first
		// appears on the start that finds 2, the third.
		Assert.Equal(stored + 1, PlayerPrefs.GetInt("RateInterval"));
		Assert.Equal(shown, rate.OK.activeSelf);
		Assert.Equal(shown, rate.NO.activeSelf);
	}

	[Fact]
	public void RateNoResetsTheCountAndCloses()
	{
		Rate rate = RateAt(4);
		UICamera.Click(rate.NO);
		Host.RunFrames(1);
		Assert.Equal(0, PlayerPrefs.GetInt("RateInterval"));
		Assert.False(rate);
		Assert.Equal(new[] { "button_press" }, Host.PlayedSounds);
		Assert.Empty(Host.OpenedURLs);
	}

	// ---- Parent gate ----

	static NumLockView Gate(Action passed)
	{
		// The gate is made through the prefab manager with the handler to run on success, and a
		// frame later it can be found.
		App.MgrPrefab.CreateNumLockView(passed);
		Host.RunFrames(1);
		return Object.FindObjectOfType<NumLockView>();
	}

	static int Sum(NumLockView gate)
	{
		return int.Parse(gate._AddNum1.text) + int.Parse(gate._AddNum2.text);
	}

	static GameObject Answer(NumLockView gate, bool right)
	{
		// Picks the first answer button whose label equals the sum (right) or differs from it
		// (wrong). _AnsNums and _Anses are indexed alike.
		return gate._Anses[Array.FindIndex(gate._AnsNums, l => (l.text == Sum(gate).ToString()) == right)];
	}

	[Fact]
	public void ParentGateRunsTheHandlerHalfASecondAfterTheRightAnswer()
	{
		int passed = 0;
		NumLockView gate = Gate(() => passed++);
		GameObject right = Answer(gate, true);
		UICamera.Press(right);
		UICamera.Release(right);
		// The handler has not run at 0.48 s and has run by 0.52 s, so it waits half a second; the
		// gate is gone by 0.62 s.
		Host.Run(0.48f);
		Assert.Equal(0, passed);
		Host.Run(0.04f);
		Assert.Equal(1, passed);
		Host.Run(0.1f);
		Assert.False(gate);
	}

	[Fact]
	public void ParentGateShowsASumOf11To30AndThreeDistinctAnswers()
	{
		// The numbers are random, so fifty gates are drawn. DestroyImmediate removes each one
		// before the next, so FindObjectOfType cannot return the old gate.
		for (int i = 0; i < 50; i++)
		{
			NumLockView gate = Gate(null);
			string[] answers = gate._AnsNums.Select(l => l.text).ToArray();
			Assert.InRange(Sum(gate), 11, 30);
			Assert.Contains(Sum(gate).ToString(), answers);
			Assert.Equal(3, answers.Distinct().Count());
			Object.DestroyImmediate(gate.gameObject);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ParentGateWrongAnswerShakesAndCloseClosesWithoutTheHandler(bool close)
	{
		bool passed = false;
		NumLockView gate = Gate(() => passed = true);
		UICamera.Click(close ? gate._Close : Answer(gate, false));
		// Only a wrong answer plays Shake. Either way the gate closes within a second without
		// calling the handler.
		Assert.Equal(!close, gate.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shake"));
		Host.Run(1);
		Assert.False(gate);
		Assert.False(passed);
	}
}
