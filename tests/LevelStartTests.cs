/*
 * Tests how a level scene starts: it builds the saved digger car from resources or from an asset
 * bundle, picks the tool from the saved tool name, and puts a prop or gem on every spot. Each test
 * builds a fresh scene with LevelScene.Build, sometimes changing the config or save data first. It
 * then moves the Host clock on with RunFrames or Run before it asserts. Sprites reads the five
 * part renderers in the same order as Parts, so the two arrays can be compared element by element.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelStartTests : GameTest
{
	/// <summary>
	/// Sprite names expected on the body, the two wheels, the big arm and the small arm, in the
	/// order Sprites returns them.
	/// </summary>
	static readonly string[] Parts = { "车1", "轮1", "轮2", "大臂1", "小臂1" };

	static string[] Sprites(DiggerMove dm)
	{
		// A renderer with no sprite gives null instead of throwing, so a car whose parts have not
		// loaded reads as five nulls.
		return new[] { dm.G_CarBody, dm.wheels[0], dm.wheels[1], dm.G_BigArm, dm.G_SmallArm }
			.Select(g => g.GetComponent<SpriteRenderer>().sprite).Select(s => s == null ? null : s.name).ToArray();
	}

	[Fact]
	public void TheSavedCarIsBuiltFromResources()
	{
		DiggerMove dm = LevelScene.Build().Car;
		// The car is expected two levels below the object named "Level".
		Assert.Equal("Level", dm.transform.parent.parent.name);
		Assert.Equal(Parts, Sprites(dm));
		// The third tool is only checked after one frame has run.
		Host.RunFrames(1);
		Assert.True(dm.toolsArray[2].activeSelf);
	}

	[Fact]
	public void TheSavedCarIsBuiltFromTheBundleAndTheSceneFadesInWhenTheBodyArrives()
	{
		foreach (string part in Parts)
		{
			GameObject asset = Host.Prefab(part);
			asset.AddComponent<SpriteRenderer>().sprite = new Sprite(part);
			// Each part goes into the "Parts" bundle under its URL-escaped name with every "%"
			// removed, and the loader must ask for that same key.
			Host.RegisterBundle("Parts", WWW.EscapeURL(part).Replace("%", ""), asset);
		}
		DiggerMove dm = LevelScene.Build(l => App.MgrConfig._AssetType = AssetType.Bundle).Car;
		SpriteRenderer cover = Object.FindObjectOfType<FadeScene>().GetComponent<SpriteRenderer>();
		// No frame has run yet, so none of the bundle sprites are on the car.
		Assert.Equal(new string[5], Sprites(dm));
		Host.RunFrames(1);
		Assert.Equal(Parts, Sprites(dm));
		// The cover is still fully opaque on the frame the parts arrive, and it must reach zero
		// alpha within 0.4 s.
		Assert.Equal(1, cover.color.a);
		Host.Run(0.4f);
		Assert.Equal(0, cover.color.a);
		Host.Run(4.5f);
		// After 1 frame + 0.4 s + 4.5 s the bundle is still expected to be available. Another 0.1
		// s later it is expected gone.
		Assert.NotNull(AssetBundle.CreateFromFile("Parts"));
		Host.Run(0.1f);
		Assert.Null(AssetBundle.CreateFromFile("Parts"));
	}

	[Theory]
	[InlineData("工具1", 0)]
	[InlineData("工具5", 4)]
	[InlineData("其他", 1)]
	public void TheToolIndexComesFromTheSavedToolName(string tool, int index)
	{
		// "工具1" gives 0 and "工具5" gives 4. The third case, "其他", is expected to give 1.
		Assert.Equal(index, LevelScene.Build(l => App.MgrData.C_SaveCarInfo.carToolName = tool).Car.toolIndex);
	}

	[Fact]
	public void EachSpotGetsAPropOrAGemAndNoPropTwice()
	{
		// There are 10 distinct prop prefabs for 30 spots. Since no prop may repeat, at least 20
		// spots must end up with the gem.
		GameObject[] props = Enumerable.Range(0, 10).Select(i => Host.Prefab("Prop" + i)).ToArray();
		GameObject gem = Host.Prefab("Gem");
		List<Transform> spots = new List<Transform>();
		Host.Build(() =>
		{
			// All spots share this one save object.
			SaveRandomInitGem save = new GameObject("Save").AddComponent<SaveRandomInitGem>();
			for (int i = 0; i < 30; i++)
			{
				InitGem spot = new GameObject("Spot").AddComponent<InitGem>();
				spot.G_Gem = gem; spot.G_Props = props; spot.sc_SaveRandomInitGem = save;
				spot.transform.position = new Vector3(i, 1, 0);
				spots.Add(spot.transform);
			}
		});
		// Every spot must have at least one child, and its first child must sit at the spot's own
		// position.
		Assert.All(spots, s => Assert.Equal(s.position, s.GetChild(0).position));
		string[] placed = spots.Select(s => s.GetChild(0).name).Where(n => n != "Gem(Clone)").ToArray();
		// This keeps the distinctness check from passing on an empty list.
		Assert.NotEmpty(placed);
		Assert.Equal(placed.Distinct(), placed);
	}
}
