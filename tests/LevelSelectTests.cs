/*
 * Builds the level select map from bare objects: a levels layer and a mountains layer that drag
 * together at different rates, two level buttons with locks, two clouds and the MS_Select that
 * sets locks per edition. Finger gestures drag the map and spring it back past either end. A press
 * on a button plays sounds, disables every button's collider and loads its level. The first
 * level's name and the starting lock state are parameters, so each check can see what the scripts
 * change.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level select map: dragging, level buttons, clouds and locks.</summary>
public class LevelSelectTests : GameTest
{
	SelectLevelSceneMove m_Map;
	MS_Select m_Select;
	SelectLevelCloudMove m_Clouds;
	OnClickLevel[] m_Levels = new OnClickLevel[2];

	// The map's ground (with the level buttons and their locks), mountains and end points, the
	// clouds, and the scene manager; the right end point at -10 puts the right threshold at -10.
	void Build(string level = "Experience_Green", bool locksShown = false)
	{
		Host.Build(() =>
		{
			m_Map = new GameObject("SceneMove").AddComponent<SelectLevelSceneMove>();
			m_Map.G_Levels = Layer("Levels");
			m_Map.G_Mountains = Layer("Mountains");
			m_Map.T_Left = new GameObject("Left").transform;
			m_Map.T_Right = new GameObject("Right").transform;
			m_Map.T_Right.position = new Vector3(-10, 0, 0);
			m_Select = new GameObject("MS_Select").AddComponent<MS_Select>();
			m_Select._Buttons = new GameObject[2];
			m_Select._Locks = new GameObject[2];
			PolygonCollider2D[] colliders = new PolygonCollider2D[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject button = m_Select._Buttons[i] = new GameObject("Level" + i);
				button.transform.parent = m_Map.G_Levels.transform;
				button.AddComponent<SpriteRenderer>();
				colliders[i] = button.AddComponent<PolygonCollider2D>();
				m_Levels[i] = button.AddComponent<OnClickLevel>();
				m_Levels[i].LevelName = i == 0 ? level : "Experience_Red";
				// Both buttons share one collider array, so one press can disable the colliders of
				// every level.
				m_Levels[i].LevelPolygonCollider2D = colliders;
				m_Select._Locks[i] = new GameObject("Lock");
				m_Select._Locks[i].transform.parent = button.transform;
				// In the edition test the locks start in the opposite state to the expected one,
				// so the assertion shows that MS_Select set them.
				m_Select._Locks[i].SetActive(locksShown);
			}
			m_Clouds = new GameObject("Clouds").AddComponent<SelectLevelCloudMove>();
			m_Clouds.F_Speed = 1;
			m_Clouds.G_Cloud = new[] { new GameObject("Cloud0"), new GameObject("Cloud1") };
		});
		Host.RunFrames(1);
	}

	static GameObject Layer(string name)
	{
		GameObject layer = new GameObject(name);
		layer.AddComponent<TweenPosition>().enabled = false;
		return layer;
	}

	float LevelsX { get { return m_Map.G_Levels.transform.position.x; } }
	float MountainsX { get { return m_Map.G_Mountains.transform.position.x; } }

	[Fact]
	public void LevelSelectDragsTheMapAndLoadsThePressedLevel()
	{
		App.MgrConfig._ExportType = ExportType.GooglePaid;
		Build(locksShown: true);
		Assert.False(m_Select._Locks[0].activeSelf);
		FingerGestures.FingerDown(0, new Vector2(600, 300));
		FingerGestures.FingerMove(0, new Vector2(500, 300));
		FingerGestures.FingerUp(0, new Vector2(500, 300));
		Host.RunFrames(1);
		// A 100 pixel drag left moves the levels by 2.6 and the mountains by 1. The same 2.6 to 1
		// ratio gives -13 and -5 in the spring-back row.
		Assert.Equal(-2.6f, LevelsX, 4);
		Assert.Equal(-1f, MountainsX, 4);
		// One frame at speed 1 moves the second cloud from 0 to 0.04.
		Assert.Equal(0.04f, m_Clouds.G_Cloud[1].transform.position.x, 4);
		UICamera.Press(m_Levels[0].gameObject);
		Assert.Equal(new[] { "hill_hit", "rhamphorhynchus_voice" }, Host.PlayedSounds);
		Assert.All(m_Levels, l => Assert.False(l.GetComponent<PolygonCollider2D>().enabled));
		UICamera.Press(m_Levels[1].gameObject);
		// The second press plays no more sounds.
		Assert.Equal(2, Host.PlayedSounds.Count);
		Host.Run(0.78f);
		// The pressed button has shrunk to 0.9 by 0.78 s, and its level loads by 0.82 s.
		Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), m_Levels[0].transform.localScale);
		Assert.Empty(Host.LoadedLevels);
		Host.Run(0.04f);
		Assert.Equal(new[] { "Experience_Green" }, Host.LoadedLevels);
	}

	// Finger down at 600, moved to x1 then x2, lifted; where both layers rest half a second later.
	[Theory]
	[InlineData(650f, 700f, 0f, 0f)]
	[InlineData(100f, 0f, -13f, -5f)]
	public void LevelSelectSpringsBackPastEitherEnd(float x1, float x2, float levelsX, float mountainsX)
	{
		Build();
		FingerGestures.FingerDown(0, new Vector2(600, 300));
		FingerGestures.FingerMove(0, new Vector2(x1, 300));
		FingerGestures.FingerMove(0, new Vector2(x2, 300));
		FingerGestures.FingerUp(0, new Vector2(x2, 300));
		Host.Run(0.5f);
		// Dragged past the left end, the map springs back to 0. Dragged left past the right
		// threshold, it settles at -13 and -5.
		Assert.Equal(levelsX, LevelsX, 4);
		Assert.Equal(mountainsX, MountainsX, 4);
	}

	[Fact]
	public void LevelSelectDragDuringSpringBackOnlyStopsIt()
	{
		Build();
		FingerGestures.FingerDown(0, new Vector2(600, 300));
		FingerGestures.FingerMove(0, new Vector2(700, 300));
		FingerGestures.FingerUp(0, new Vector2(700, 300));
		Host.RunFrames(5);
		float x = LevelsX;
		FingerGestures.FingerDown(0, new Vector2(700, 300));
		FingerGestures.FingerMove(0, new Vector2(800, 300));
		Host.Run(1);
		// Touching during the spring-back freezes the map and stops the mountain tween. The first
		// move after the new finger down does not move the map.
		Assert.Equal(x, LevelsX);
		Assert.False(m_Map.G_Mountains.GetComponent<TweenPosition>().enabled);
		FingerGestures.FingerMove(0, new Vector2(900, 300));
		// The next 100 pixel move drags the levels by the usual 2.6.
		Assert.Equal(x + 2.6f, LevelsX, 4);
	}

	[Fact]
	public void LevelSelectCloudsWrapAt60()
	{
		Build();
		m_Clouds.G_Cloud[0].transform.position = new Vector3(59.99f, 5, 0);
		Host.RunFrames(1);
		// Past 60 a cloud wraps to x -60, with y reset to 0.
		Assert.Equal(new Vector3(-60, 0, 0), m_Clouds.G_Cloud[0].transform.position);
	}

	[Theory]
	[InlineData("Experience_Green", "rhamphorhynchus_voice")]
	[InlineData("Experience_Violet", "lambeosaurus_voice")]
	[InlineData("Experience_Blue", "therizinosaurus_voice")]
	[InlineData("Experience_Gem", "tyrannosaurus_voice")]
	[InlineData("Experience_Red", null)]
	public void LevelSelectPlaysTheDinosaurVoiceOfTheFourNamedLevels(string level, string voice)
	{
		Build(level);
		UICamera.Press(m_Levels[0].gameObject);
		// Experience_Red has no voice, so only hill_hit plays.
		Assert.Equal(new[] { "hill_hit", voice }.Where(s => s != null), Host.PlayedSounds);
	}

	[Theory]
	[MemberData(nameof(UnlockTests.Editions), MemberType = typeof(UnlockTests))]
	public void LevelSelectLocksAndGreysLevelsPerExportType(ExportType type, bool unlocked, bool locked)
	{
		App.MgrConfig._ExportType = type;
		App.MgrData._Unlock = unlocked;
		Build(locksShown: !locked);
		Assert.All(m_Select._Locks, l => Assert.Equal(locked, l.activeSelf));
		// Locked buttons are tinted mid grey, and unlocked ones stay white.
		Color color = locked ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
		Assert.All(m_Select._Buttons, b => Assert.Equal(color, b.GetComponent<SpriteRenderer>().color));
	}
}
