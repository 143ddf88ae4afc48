/*
 * Builds the car prefab by hand, registers it as the resource the level loads and fills the saved
 * car choice. It then creates the scene objects in one Host.Build, so DiggerRandomInit's Awake
 * finds everything in place. Tests reach the built objects through the public fields.
 */
using System;
using UnityEngine;

/// <summary>A level as the host loads it: the saved car (prefab "车1": "Car" = body with DiggerMove,
/// wheels 轮_L/轮_R, arms, tools 工具1-5, driver, smoke, CenterPoint), the main camera with
/// SmothFllowCar, BackButton, Home, the ground under the finger and the DiggerRandomInit that builds
/// the car in Awake. `scene` runs inside the build, before Awake (add to Prefab or the scene there).</summary>
public class LevelScene
{
	public GameObject Prefab, Camera, Home, BackButton, Ground;
	public DiggerMove Car;

	/// <summary>
	/// Add names a new object, parents it when a parent is given and adds each listed component in
	/// order.
	/// </summary>
	public static GameObject Add(string name, GameObject parent, params Type[] types)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	static GameObject Wheel(string name, GameObject car, float radius)
	{
		GameObject w = Add(name, car, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(WheelsCollder2DEvent));
		w.AddComponent<CircleCollider2D>().radius = radius;
		// Both wheels sit at local (0, -0.5) under the prefab root, beside the body rather than
		// inside it.
		w.transform.localPosition = new Vector3(0, -0.5f, 0);
		return w;
	}

	static GameObject Smoke(string name, GameObject car)
	{
		GameObject s = Add(name, car);
		// These two children carry the Animators whose first child's state DrivingTests reads for
		// the skid smoke.
		Add("1", s, typeof(Animator)); Add("2", s, typeof(Animator));
		return s;
	}

	public static LevelScene Build(Action<LevelScene> scene = null)
	{
		LevelScene l = new LevelScene();
		GameObject p = l.Prefab = Host.Prefab("车1");
		GameObject body = Add("Car", p, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PolygonCollider2D));
		DiggerMove dm = body.AddComponent<DiggerMove>();
		dm.G_CarBody = dm.G_CarBodyCollider = body;
		dm.G_Centerofmass = Add("Centerofmass", body);
		dm.G_BigArm = Add("大臂", body, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(HingeJoint2D));
		dm.G_SmallArm = Add("小臂", dm.G_BigArm, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(HingeJoint2D));
		dm.G_GemsCollectionPos = Add("GemsPos", body);
		dm.G_HandbrakeSmoke_Big = Smoke("SmokeBig", body);
		dm.G_HandbrakeSmoke_Small = Smoke("SmokeSmall", body);
		// Radii of 0.5 and 0.4 set the wheel spin ratio the driving tests check.
		dm.wheels = new[] { Wheel("轮_L", p, 0.5f), Wheel("轮_R", p, 0.4f) };
		dm.toolsArray = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			dm.toolsArray[i] = Add("工具" + (i + 1), dm.G_SmallArm, typeof(Rigidbody2D), typeof(HingeJoint2D), typeof(BoxCollider2D));
			dm.toolsArray[i].tag = "Tools";
			dm.toolsArray[i].SetActive(false);
		}
		dm.PS_Smoke = new[] { Add("Exhaust", body, typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
		dm.upOffest = -1; dm.downOffest = 2;
		Add("Player_Animator", body, typeof(Animator));
		Add("CenterPoint", p);
		// Registered under Prefabs/ with the same name that carBodyName holds below.
		Host.RegisterResource("Prefabs/车1", p);
		SaveCarInfo car = App.MgrData.C_SaveCarInfo;
		car.carBodyName = "车1"; car.carLeftWheelName = "轮1"; car.carRightWheelName = "轮2";
		car.carBigArmName = "大臂1"; car.carSmallArmName = "小臂1"; car.carToolName = "工具3";
		App.MgrData._Car = p;

		Host.Build(() =>
		{
			l.Camera = Add("Main Camera", null, typeof(Camera));
			l.Camera.tag = "MainCamera";
			SmothFllowCar follow = l.Camera.AddComponent<SmothFllowCar>();
			// leftPos and rightPos give the -50..50 range the camera test clamps to, and cameraZ
			// gives its z of -10.
			follow.leftPos = -50; follow.rightPos = 50; follow.cameraZ = -10;
			l.BackButton = Add("BackButton", null, typeof(BoxCollider2D));
			l.Home = Add("Home", null, typeof(BoxCollider2D));
			Home home = l.Home.AddComponent<Home>();
			home._LockSprite = Add("Lock", l.Home);
			home._UnlockSprite = Add("Unlock", l.Home);
			home._NextLevel = "Level2";
			l.Ground = Add("Ground", null, typeof(BoxCollider2D));
			// Holding the ground as the hovered object makes finger presses fall on the ground.
			UICamera.hoveredObject = l.Ground;
			if (scene != null) scene(l);
			// This is added last, after scene, so the level script's Awake sees what scene added.
			Add("Level", null, typeof(DiggerRandomInit));
		});
		l.Car = GameObject.Find("Car").GetComponent<DiggerMove>();
		return l;
	}
}
