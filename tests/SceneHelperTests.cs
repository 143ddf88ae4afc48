/*
 * Tests small scene helpers: an audio event forwarder, a shader that is re-applied, particle
 * sorting copied from a sprite, gem particles built from a prefab, water particle layers, and a
 * draggable menu strip that springs back inside its bounds. Components are added inside
 * Host.Build, and the test runs frames before it reads their results. UICamera.Press, Drag and
 * Release drive the strip like a touch. Host.Run lets the spring-back finish.
 */
using UnityEngine;
using Xunit;

public class SceneHelperTests : GameTest
{
	/// <summary>
	/// Creates an object with the given name holding one new T, and returns that component.
	/// </summary>
	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	// A strip at (0, 2, 0) between bounds at x -3 and 10: L 3, R 10, so it may rest between -7 and 0.
	static DragMenus Strip()
	{
		DragMenus strip = null;
		Host.Build(() =>
		{
			strip = Add<DragMenus>("Strip");
			strip.transform.position = new Vector3(0, 2, 0);
			(strip.G_Left = new GameObject("L")).transform.position = new Vector3(-3, 0, 0);
			(strip.G_Right = new GameObject("R")).transform.position = new Vector3(10, 0, 0);
		});
		// One frame runs so the strip's start-up code has seen its bound objects before any drag.
		Host.RunFrames(1);
		return strip;
	}

	[Fact]
	public void SceneHelpersSetUpTheirObjectsAndAnswerEventsAndDrags()
	{
		Material sprite = new Material { shader = new Shader { name = "Sprites/Default" } };
		Shader old = new Shader { name = "Custom/Water" };
		Material water = new Material { shader = old };
		GameObject sparkPrefab = Host.Prefab("Spark");
		sparkPrefab.SetActive(false);
		AE_Audio dino = null;
		ParticleDepth depth = null;
		GemsParticleInit gems = null;
		Host.Build(() =>
		{
			dino = Add<AE_Audio>("Dino");
			Add<ApplyCustomShader>("Rock").gameObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { sprite, water };
			depth = Add<ParticleDepth>("Dust");
			depth.GetComponent<SpriteRenderer>().sortingLayerID = 3;
			depth.GetComponent<SpriteRenderer>().sortingOrder = 5;
			gems = Add<GemsParticleInit>("Gems");
			gems.G_ParticlePrefab = sparkPrefab;
		});
		DragMenus strip = Strip();

		// The animation event name and its string argument are expected to reach the played-sounds
		// log unchanged.
		dino.SendMessage("AE_PlayAudio", "roar");
		Assert.Equal(new[] { "roar" }, Host.PlayedSounds);
		// The water material must end up with a new Shader object that still has the old name.
		Assert.NotSame(old, water.shader);
		Assert.Equal("Custom/Water", water.shader.name);
		Renderer dust = depth.particleSystem.renderer;
		// The sorting layer 3 and order 5 set on the sprite are expected copied onto the particle
		// renderer.
		Assert.Equal(new[] { 3, 5 }, new[] { dust.sortingLayerID, dust.sortingOrder });
		// The prefab is inactive, yet five children are expected under gems, each active and
		// parented to it.
		Assert.Equal(5, gems.transform.childCount);
		Assert.All(gems.G_ParticleArray, p => Assert.True(p.activeInHierarchy && p.transform.parent == gems.transform));

		UICamera.Press(strip.gameObject);
		UICamera.Drag(strip.gameObject, new Vector2(-125, 40));
		// A -125 px drag moves the strip from x 0 to x -2, which is inside the -7..0 range, while
		// the 40 px vertical part is ignored.
		Assert.Equal(new Vector3(-2, 2, 0), strip.transform.position);
		UICamera.Drag(strip.gameObject, new Vector2(-500, 0));
		UICamera.Release(strip.gameObject);
		Host.Run(0.6f);
		// A further -500 px drag would pass -7, so 0.6 s after release the strip is expected to
		// rest at -7.
		Assert.Equal(new Vector3(-7, 2, 0), strip.transform.position);
	}

	[Theory]
	[InlineData(100, 0)]
	[InlineData(-200, -3.2f)]
	public void ReleaseSpringsTheStripBackIntoItsRange(float drag, float x)
	{
		DragMenus strip = Strip();

		UICamera.Press(strip.gameObject);
		UICamera.Drag(strip.gameObject, new Vector2(drag, 0));
		UICamera.Release(strip.gameObject);
		Host.Run(0.6f);
		Assert.Equal(x, strip.transform.position.x, 4);
	}

	[Fact]
	public void WaterParticlesGoOnTheNamedLayer()
	{
		WaterParticleDepth splash = null;
		// The layer is set by name and applied during the frame that follows.
		Host.Build(() => { splash = Add<WaterParticleDepth>("Splash"); splash.m_SortingLayer = "Water"; splash.m_OrderInLayer = 4; });
		Host.RunFrames(1);

		Renderer r = splash.particleSystem.renderer;
		Assert.Equal("Water", r.sortingLayerName);
		Assert.Equal(4, r.sortingOrder);
	}
}
