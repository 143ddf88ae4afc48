/*
 * Taps the level's Home button: the first tap unlocks it, a second tap within two seconds loads
 * Level2 as LevelScene sets it, and without a second tap it relocks.
 */
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
	readonly GameObject go;
	readonly Home home;
	/// <summary>
	/// One frame runs Home's startup before the first click.
	/// </summary>
	public HomeTests() { go = LevelScene.Build().Home; home = go.GetComponent<Home>(); Host.RunFrames(1); }

	[Fact]
	public void TheFirstTapUnlocksAndASecondWithinTwoSecondsLoadsTheNextLevel()
	{
		UICamera.Click(go);
		Assert.False(home._Lock);
		Host.Run(0.6f);
		Assert.Equal(Vector3.one, home._UnlockSprite.transform.localScale);
		Assert.Equal(Vector3.zero, home._LockSprite.transform.localScale);
		UICamera.Click(go);
		Host.Run(1);
		Assert.Equal(new[] { "Level2" }, Host.LoadedLevels);
	}

	[Fact]
	public void WithoutASecondTapItRelocksAfterTwoSeconds()
	{
		UICamera.Click(go);
		Host.Run(1.9f);
		Assert.False(home._Lock);
		Host.Run(0.2f);
		Assert.True(home._Lock);
		Host.Run(0.3f);
		Assert.Equal(Vector3.one, home._LockSprite.transform.localScale);
	}

	[Fact]
	public void TapsInTheHalfSecondAfterAClickAreIgnored()
	{
		UICamera.Click(go);
		Host.Run(0.4f);
		UICamera.Click(go);
		Host.Run(1);
		Assert.Empty(Host.LoadedLevels);
		// A tap 0.4 s after the first neither loads a level nor plays a second press sound.
		Assert.Single(Host.PlayedSounds, s => s == "button_press");
	}
}
