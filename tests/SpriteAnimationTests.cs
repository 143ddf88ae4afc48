/*
 * Tests a frame-by-frame sprite animation on an atlas sprite, and the time-to-frame lookup of a
 * Ferr2D animation. Build creates an atlas whose names are out of order and include "idle", then
 * an animation with prefix "run" and no fixed deltas. Per-test settings are applied inside
 * Host.Build, before start-up runs. Frames steps the clock in 0.25 s frames and records each shown
 * sprite name, or "-" when hidden. Ferr builds three frames 10, 20 and 30 lasting 0.1, 0.2 and 0.1
 * s, which is 0.4 s in all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpriteAnimationTests : GameTest
{
	SpriteAnimation m_Anim;
	UISprite m_Sprite;

	// An atlas sprite with the animation as a scene holds it: the atlas has other sprites too, out of order.
	void Build(Action<SpriteAnimation> set)
	{
		GameObject atlas = Host.Prefab("Atlas");
		// The frames are listed unsorted, so the tests show that playback follows name order
		// (run01, run02, run03) and that "idle" is left out by the prefix.
		atlas.AddComponent<UIAtlas>().spriteList = new[] { "run03", "idle", "run01", "run02" }.Select(n => new UISpriteData { name = n }).ToList();
		Host.Build(() =>
		{
			m_Anim = new GameObject("Anim").AddComponent<SpriteAnimation>();
			m_Sprite = m_Anim.GetComponent<UISprite>();
			m_Sprite.atlas = atlas.GetComponent<UIAtlas>();
			m_Anim.m_Prefix = "run";
			// An empty array means no frame has its own duration, and the tests expect one frame
			// step per 0.25 s update.
			m_Anim.m_FixedDeltas = new float[0];
			set(m_Anim);
		});
	}

	// Runs frames of 0.25 s and reads the frame shown after each, with "-" when hidden.
	string Frames(int n)
	{
		List<string> shown = new List<string>();
		for (int i = 0; i < n; i++)
		{
			Host.RunFrames(1, 0.25f);
			shown.Add(m_Anim.m_IsHide ? "-" : m_Sprite.spriteName);
		}
		return string.Join(" ", shown);
	}

	[Fact]
	public void PlaysThePrefixedFramesInNameOrderAfterTheDelayAndLoops()
	{
		Build(a => { a.m_Delay = 0.2f; a.m_StartHide = true; });

		// With a 0.2 s delay and a hidden start, the first 0.25 s frame is still hidden. From then
		// on one step per frame gives run02, run03, then a loop back to run01.
		Assert.Equal("- run02 run03 run01 run02", Frames(5));
		Assert.True(m_Anim.m_IsPlaying);
	}

	[Theory]
	[InlineData(true, SpriteAnimation.LastFrameType.Null, "run02 run03 run01 run02", true)]
	[InlineData(false, SpriteAnimation.LastFrameType.Null, "run02 run03 run03 run03", false)]
	[InlineData(true, SpriteAnimation.LastFrameType.Empty, "run02 run03 - -", false)]
	[InlineData(true, SpriteAnimation.LastFrameType.FirstFrame, "run02 run03 run01 run01", false)]
	public void TheEndLoopsOrKeepsHidesOrShowsTheFirstFrame(bool loop, SpriteAnimation.LastFrameType last, string frames, bool playing)
	{
		Build(a => { a.m_Loop = loop; a.m_LastFrameType = last; });

		Assert.Equal(frames, Frames(4));
		Assert.Equal(playing, m_Anim.m_IsPlaying);
	}

	[Fact]
	public void EachFrameLastsItsOwnTime()
	{
		Build(a => { a.m_Loop = false; a.m_FixedDeltas = new[] { 0.1f, 0.6f, 0.1f }; });

		// The 0.6 s second frame stays for three 0.25 s steps before run03 shows. With no loop,
		// run03 then holds.
		Assert.Equal("run02 run02 run02 run03 run03", Frames(5));
	}

	[Fact]
	public void AWiderPrefixWhilePlayingPlaysEveryMatchingFrame()
	{
		Build(a => { });
		Frames(1);

		// The field changed here is m_NamePrefix, not m_Prefix. The four names in ordinal order
		// are idle, run01, run02, run03, so after run03 play continues with idle.
		m_Anim.m_NamePrefix = "";
		Assert.Equal("run02 run03 idle run01", Frames(4));
	}

	[Fact]
	public void BackwardsPlaysFromTheLastFrameDownToTheFirst()
	{
		Build(a => { a.m_Loop = false; a.m_AutoPlay = false; });
		Host.RunFrames(1);

		// Play(false) is expected to show run03 at once, step down to run01, hold it and stop.
		m_Anim.Play(false);
		Assert.Equal("run03", m_Sprite.spriteName);
		Assert.Equal("run02 run01 run01 run01", Frames(4));
		Assert.False(m_Anim.m_IsPlaying);
	}

	[Fact]
	public void PauseHoldsEndPauseGoesOnStopShowsAFrame()
	{
		Build(a => { });
		Frames(1);

		// Pause holds run02 across two frames, and EndPause goes on to run03.
		m_Anim.Pause();
		Assert.Equal("run02 run02", Frames(2));
		m_Anim.EndPause();
		Assert.Equal("run03", Frames(1));
		// Stop shows run01 and holds it.
		m_Anim.Stop();
		Assert.Equal("run01 run01", Frames(2));
		m_Anim.Disappear();
		// Stop(1) after Disappear shows run02 again and keeps it shown, not hidden.
		m_Anim.Stop(1);
		Assert.Equal("run02 run02", Frames(2));
		Assert.False(m_Anim.m_IsPlaying);
	}

	static Ferr2D_Animation Ferr(Ferr2D_LoopMode mode)
	{
		Ferr2D_Animation anim = new Ferr2D_Animation("dig") { loop = mode };
		anim.frames.AddRange(new[] { 10, 20, 30 }.Zip(new[] { 0.1f, 0.2f, 0.1f }, (i, d) => new Ferr2D_Frame { index = i, duration = d }));
		// CalcMax runs after the three frames are in place.
		anim.CalcMax();
		return anim;
	}

	[Theory]
	[InlineData(Ferr2D_LoopMode.Loop, 0.05f, 10)]
	[InlineData(Ferr2D_LoopMode.Loop, 0.25f, 20)]
	[InlineData(Ferr2D_LoopMode.Loop, 0.65f, 20)]
	[InlineData(Ferr2D_LoopMode.Off, 0.35f, 30)]
	[InlineData(Ferr2D_LoopMode.Off, 0.65f, 30)]
	[InlineData(Ferr2D_LoopMode.PingPong, 0.15f, 20)]
	public void Ferr2DGivesTheFrameForATime(Ferr2D_LoopMode mode, float time, int index)
	{
		Assert.Equal(index, Ferr(mode).GetFrame(time));
	}

	[Theory]
	[InlineData(Ferr2D_LoopMode.Loop, 0.3f, 0.3f, false)]
	[InlineData(Ferr2D_LoopMode.Loop, 0.5f, 0.1f, true)]
	[InlineData(Ferr2D_LoopMode.Off, 0.5f, 0.4f, true)]
	[InlineData(Ferr2D_LoopMode.PingPong, 0.5f, 0.5f, true)]
	public void Ferr2DUpdateTimeWrapsOrClampsAtTheEnd(Ferr2D_LoopMode mode, float time, float after, bool ended)
	{
		Assert.Equal(ended, Ferr(mode).UpdateTime(ref time));
		Assert.Equal(after, time, 4);
	}
}
