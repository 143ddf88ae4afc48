/*
 * Tests drive a Water component built from a fixed box, then call its trigger handlers through
 * child edge objects and check node heights, velocities, the mesh, the trigger children and the
 * splash particles and sounds. Each test builds its own water with Make, which runs one second of
 * simulation before any check, so idle waves have time to move the surface.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WaterTests : GameTest
{
	// A 10 × 4 box from x 0 to 10 and y -4 to 0, in 20 edges, as the level editor makes it.
	static Water Make(Water.Shape shape = Water.Shape.Rectangle, int waves = 0, float force = 0, float rate = 0)
	{
		Water w = null;
		Host.Build(() =>
		{
			GameObject go = LevelScene.Add("Water", null, typeof(MeshFilter), typeof(MeshRenderer));
			w = go.AddComponent<Water>();
			BoxCollider2D box = go.GetComponent<BoxCollider2D>();
			box.center = new Vector2(5, -2); box.size = new Vector2(10, 4);
			w.m_Shape = shape; w.m_EdgeCount = 20; w.m_MaxVelocity = new Vector2(1, 0.3f);
			w.m_IdleWaveNum = waves; w.m_IdleWaveForce = force; w.m_IdleWavesSpeed = 5;
			w.m_SplashRate = rate; w.m_Splash = Host.Prefab("Splash");
			w.m_Splash.AddComponent<WaterParticleDepth>();
			w.CreateWater();
		});
		Host.Run(1);
		return w;
	}

	/// <summary>
	/// A mass of zero adds no Rigidbody2D, so the body carries no momentum into the water. The
	/// message goes to child edge 10, which covers x 5 to 5.5.
	/// </summary>
	static void Drop(Water w, float mass, float vy, string msg = "OnTriggerEnter2D", int edge = 10)
	{
		GameObject rock = LevelScene.Add("Rock", null, typeof(CircleCollider2D));
		if (mass > 0) { Rigidbody2D rb = rock.AddComponent<Rigidbody2D>(); rb.mass = mass; rb.velocity = new Vector2(0, vy); }
		w.transform.GetChild(edge).SendMessage(msg, rock.GetComponent<Collider2D>());
	}

	/// <summary>
	/// The surface's greatest distance from its rest height, over all nodes.
	/// </summary>
	static float Swell(Water w) { return w.m_NodeYs.Max(y => Mathf.Abs(y - w.m_Top)); }

	[Fact]
	public void ABodyFallingInPushesTheNearestNodeDownAndTheWaveSpreadsAndSettles()
	{
		Water w = Make();
		Drop(w, 50, -4);
		Assert.Equal(-0.2f, w.m_Velocities[10], 4);
		// The total equals node 10's velocity, so the impact pushes that one node alone, and the
		// neighbours move only later through the spread.
		Assert.Equal(-0.2f, w.m_Velocities.Sum(), 4);
		Host.RunFrames(3);
		Assert.True(w.m_NodeYs[9] < w.m_Top && w.m_NodeYs[11] < w.m_Top);
		// With two vertices per node, vertex 21 is the second of node 10's pair, and it follows
		// that node's height.
		Assert.Equal(w.m_NodeYs[10], w.GetComponent<MeshFilter>().sharedMesh.vertices[21].y);
		Host.Run(30);
		// After thirty seconds the surface has settled back to rest.
		Assert.True(Swell(w) < 0.001f);
	}

	[Theory]
	[InlineData(Water.Shape.Rectangle, -4f, -4f)]
	[InlineData(Water.Shape.Ellipse, -4f, 0f)]
	public void CreateWaterBuildsNodesMeshAndOneTriggerPerEdgeFromTheBox(Water.Shape shape, float middle, float end)
	{
		Water w = Make(shape);
		Assert.Equal(0, w.m_Top);
		// 20 edges over a width of 10 give a spacing of 0.5, so the 21 nodes run from x 0 to x 10.
		Assert.Equal(new[] { 0f, 0.5f, 10f }, new[] { w.m_NodeXs[0], w.m_NodeXs[1], w.m_NodeXs[20] });
		Assert.Equal(middle, w.m_Bottoms[10], 4);
		Assert.Equal(end, w.m_Bottoms[0], 4);
		Assert.Equal(end, w.m_Bottoms[20], 4);
		Mesh mesh = w.GetComponent<MeshFilter>().sharedMesh;
		// 21 nodes with two vertices each give 42 vertices, and 20 quads of two triangles give 120
		// indices.
		Assert.Equal(42, mesh.vertices.Length);
		Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, mesh.triangles.Take(6));
		Assert.Equal(120, mesh.triangles.Length);
		w.m_IdleWaveNum = 2; w.m_IdleWaveForce = 0.01f;
		// Rebuilding clears every height and velocity, even with idle waves now set.
		w.CreateWater();
		Assert.Equal(0, Swell(w));
		Assert.All(w.m_Velocities, v => Assert.Equal(0, v));
		Assert.Equal(20, w.transform.childCount);
		Transform t = w.transform.GetChild(3);
		Assert.True(t.GetComponent<BoxCollider2D>().isTrigger);
		Assert.NotNull(t.GetComponent<WaterDetector>());
		// Edge 3 spans x 1.5 to 2, so its trigger sits at 1.75 with a width of 0.5.
		Assert.Equal(new Vector3(1.75f, -0.5f, 0), t.localPosition);
		Assert.Equal(0.5f, t.localScale.x);
	}

	[Theory]
	[InlineData(2, 0.01f, true)]
	[InlineData(0, 0.01f, false)]
	[InlineData(2, 0f, false)]
	public void IdleWavesRunOnlyWithAForceAndACount(int waves, float force, bool moves)
	{
		Water w = Make(Water.Shape.Rectangle, waves, force);
		Assert.Equal(moves, Swell(w) > 0.001f);
	}

	[Theory]
	[InlineData(100f, -10f, "OnTriggerEnter2D", -0.3f)]
	[InlineData(100f, 10f, "OnTriggerExit2D", 0.3f)]
	[InlineData(0f, -10f, "OnTriggerEnter2D", 0f)]
	public void ABodyEnteringOrLeavingSplashesWithItsMomentumClampedToMaxVelocity(float mass, float vy, string msg, float v)
	{
		Water w = Make();
		Drop(w, mass, vy, msg);
		// In the first row, 100 × -10 goes past m_MaxVelocity.y and is clamped to -0.3.
		Assert.Equal(v, w.m_Velocities[10], 4);
	}

	[Theory]
	[InlineData(1f, true, 1)]
	[InlineData(1f, false, 0)]
	[InlineData(0f, true, 0)]
	public void ASplashSometimesSpraysAndSoundsWhileSeen(float rate, bool visible, int sounds)
	{
		Water w = Make(rate: rate);
		w.renderer.isVisible = visible;
		Drop(w, 50, -4);
		Drop(w, 50, -4, "OnTriggerExit2D");
		// Two splashes with a rate of 1 play one sound, and none while unseen.
		Assert.Equal(sounds, Host.PlayedSounds.Count(s => s == "Water_1"));
		ParticleSystem[] ps = w.GetComponentsInChildren<ParticleSystem>();
		// Particles spawn whether or not the water is visible, one system per splash.
		Assert.Equal(rate > 0 ? 2 : 0, ps.Length);
		if (rate == 0) return;
		Assert.True(ps[0].isPlaying);
		Host.RunFrames(1);
		Assert.Equal("New Layer 1", ps[0].renderer.sortingLayerName);
		Assert.Equal(7.25f, ps[0].startSpeed, 4);
		Assert.Equal(1.3f, ps[0].startLifetime, 4);
		Assert.Equal(new Vector3(5, -0.5f, 0), ps[0].transform.position);
		// The systems are gone once 1.28 seconds have passed.
		Host.Run(1.28f);
		Assert.Empty(w.GetComponentsInChildren<ParticleSystem>());
	}
}
