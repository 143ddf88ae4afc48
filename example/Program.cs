using System;
using System.Linq;
using UnityEngine;

// The start: the host's part of the Assembly scene. It builds the scene in code as the game's scene
// holds it, then plays a player who drags each part from the conveyor onto its socket, and prints
// what happens until SelectLevels is loaded. The parts are the free ones; MgrConfig keeps its default
// edition.
static class Program
{
	static GameObject s_Effect, s_Body, s_WheelA, s_WheelB, s_BigArm, s_SmallArm, s_Tool;
	static GameObject s_Select, s_LeftWheel, s_RightWheel, s_BigArmSocket, s_SmallArmSocket, s_ToolSocket, s_Digger, s_Conveyor;
	static int s_Heard;

	static void Main()
	{
		Host.RegisterScene("SelectLevels", () => Say("SelectLevels loaded."));
		Host.Build(BuildAssembly);

		Host.Run(2.1f);
		Say("The conveyor brings the body.");
		Drag(s_Body, s_Select, 2.5f);
		Host.Run(1);
		Say("车1 dropped 2.5 from its socket: back in its slot at " + s_Body.transform.localPosition);
		Drag(s_Body, s_Select, 0.3f);
		Host.Run(1);
		Say("Body fitted: saved carBodyName " + App.MgrData.C_SaveCarInfo.carBodyName + ", hint step " + CursorPosition.cusorCount);
		Host.Run(3.6f);
		Say("The conveyor brings the wheels.");
		Drag(s_WheelA, s_LeftWheel, 0.3f);
		Host.Run(1);
		Say("Left wheel welded: " + SpriteName(s_LeftWheel));
		Drag(s_WheelB, s_RightWheel, 0.3f);
		Host.Run(1);
		Say("Right wheel welded: " + SpriteName(s_RightWheel) + ", hint step " + CursorPosition.cusorCount);
		Host.Run(3.6f);
		Say("The conveyor brings the big arm.");
		Drag(s_BigArm, s_BigArmSocket, 0.3f);
		Host.Run(1);
		Say("Big arm welded: saved carBigArmName " + App.MgrData.C_SaveCarInfo.carBigArmName + ", hint step " + CursorPosition.cusorCount);
		Host.Run(3.6f);
		Say("The conveyor brings the small arm.");
		Drag(s_SmallArm, s_SmallArmSocket, 0.3f);
		Host.Run(1);
		Say("Small arm welded: saved carSmallArmName " + App.MgrData.C_SaveCarInfo.carSmallArmName + ", hint step " + CursorPosition.cusorCount);
		Host.Run(3.6f);
		Say("The conveyor brings the tool.");
		Drag(s_Tool, s_ToolSocket, 0.3f);
		Host.Run(1);
		Say("Tool welded: saved carToolName " + App.MgrData.C_SaveCarInfo.carToolName + ", hint step " + CursorPosition.cusorCount);
		Host.Run(5.8f);
		Say("The car drops: kinematic " + s_Digger.GetComponent<Rigidbody2D>().isKinematic);
		while (Application.loadedLevelName != "SelectLevels") Host.RunFrames(1);
		SaveCarInfo car = App.MgrData.C_SaveCarInfo;
		Console.WriteLine("Saved car: body " + car.carBodyName + ", wheels " + car.carLeftWheelName + "/" + car.carRightWheelName
			+ ", big arm " + car.carBigArmName + ", small arm " + car.carSmallArmName + ", tool " + car.carToolName);
	}

	// The player: a finger presses the part, carries it to offset right of the socket (the physics
	// reports the contact), and lifts.
	static void Drag(GameObject part, GameObject socket, float offset)
	{
		UICamera.Press(part);
		Host.RunFrames(5);
		Vector3 to = socket.transform.position + new Vector3(offset, 0, 0);
		UICamera.Drag(part, (Vector2)(to - part.transform.position) * 100);
		part.transform.position = to;
		socket.SendMessage("OnTriggerEnter2D", part.GetComponent<Collider2D>());
		Host.RunFrames(1);
		UICamera.Release(part);
	}

	static void Say(string what)
	{
		Console.WriteLine(what);
		if (Host.PlayedSounds.Count > s_Heard) Console.WriteLine("  heard on the way: " + string.Join(", ", Host.PlayedSounds.Skip(s_Heard)));
		s_Heard = Host.PlayedSounds.Count;
	}

	static string SpriteName(GameObject go)
	{
		Sprite sprite = go.GetComponent<SpriteRenderer>().sprite;
		return sprite == null ? "none" : sprite.name;
	}

	static GameObject Obj(string name, GameObject parent, float x, float y, string sprite = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		if (sprite != null) go.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
		return go;
	}

	// A conveyor group: the slide moves it along x; only the body's group is out at the start.
	static GameObject Group(string name, float x)
	{
		GameObject go = Obj(name, s_Conveyor, x, 0);
		go.AddComponent<BoxCollider2D>();
		go.SetActive(x == 20);
		return go;
	}

	static GameObject Part<T>(string name, GameObject parent, bool circle = false) where T : MonoBehaviour
	{
		GameObject go = Obj(name, parent, 0, circle ? 0 : -3, name);
		if (circle) go.AddComponent<CircleCollider2D>(); else go.AddComponent<PolygonCollider2D>();
		go.AddComponent<MenusStateController>();
		go.AddComponent<T>();
		return go;
	}

	static GameObject Socket(string name, float x, float y)
	{
		GameObject go = Obj(name, s_Digger, x, y);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		return go;
	}

	static void BuildAssembly()
	{
		GameObject cam = Obj("Main Camera", null, 0, 0);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		s_Effect = Host.Prefab("PartEffect");
		s_Effect.AddComponent<SpriteRenderer>();

		// The body prefab: child 0 is its centre of mass; CursorPosition gives the mounts and the hints.
		GameObject prefab = Host.Prefab("车1_Digger");
		prefab.AddComponent<SpriteRenderer>().sprite = new Sprite("车1");
		prefab.AddComponent<Rigidbody2D>().isKinematic = true;
		Obj("CenterOfMass", prefab, 0, -0.5f);
		CursorPosition mounts = prefab.AddComponent<CursorPosition>();
		mounts.T_LeftWheel = Obj("Mount_LeftWheel", prefab, -2, -1).transform;
		mounts.T_RightWheel = Obj("Mount_RightWheel", prefab, 2, -1).transform;
		mounts.T_BigArm = Obj("Mount_BigArm", prefab, 1, 1).transform;
		mounts.T_SmallArm = Obj("Mount_SmallArm", prefab, 3, 2).transform;
		mounts.T_Tool = Obj("Mount_Tool", prefab, 5, 1.5f).transform;
		mounts.cursorPos = new[] { "LeftWheel", "RightWheel", "BigArm", "SmallArm", "Tool" }
			.Select(n => Obj("Hint_" + n, prefab, 0, 0, "hand")).ToArray();

		// The car on the stand: the body socket, the wheel, arm and tool sockets.
		s_Digger = Obj("Digger", null, 0, 0);
		s_Digger.AddComponent<Rigidbody2D>().isKinematic = true;
		s_Select = Obj("Digger_Select", s_Digger, 0, 3);
		s_Select.AddComponent<BoxCollider2D>().isTrigger = true;
		DiggerDemoSelect dds = s_Select.AddComponent<DiggerDemoSelect>();
		dds.diggerDemos = new[] { prefab };
		dds.bgCursor = Obj("Cursor_Body", null, 0, 3, "hand");
		GameObject big = Obj("Cursor_WheelBig", null, -2, 2, "hand"), small = Obj("Cursor_WheelSmall", null, 2, 2, "hand");
		s_LeftWheel = Socket("LeftWheel", -2, 2);
		s_RightWheel = Socket("RightWheel", 2, 2);
		s_LeftWheel.AddComponent<Rigidbody2D>().isKinematic = true;
		s_RightWheel.AddComponent<Rigidbody2D>().isKinematic = true;
		LeftWheelsCollider left = s_LeftWheel.AddComponent<LeftWheelsCollider>();
		left.bigCursor = big; left.smallCursor = small; left.G_PartEffect = s_Effect;
		left.LeftWheels = s_LeftWheel; left.RightWheels = s_RightWheel;
		RightWheelsCollider right = s_RightWheel.AddComponent<RightWheelsCollider>();
		right.bigCursor = big; right.smallCursor = small; right.G_PartEffect = s_Effect;
		right.LeftWheels = s_LeftWheel; right.RightWheels = s_RightWheel;
		s_BigArmSocket = Socket("BigArm", 1, 4);
		s_BigArmSocket.AddComponent<BigArmCollider>().G_PartEffect = s_Effect;
		s_SmallArmSocket = Socket("SmallArm", 3, 5);
		s_SmallArmSocket.AddComponent<SmallArmCollider>().G_PartEffect = s_Effect;
		s_ToolSocket = Socket("Tool", 5, 4.5f);
		s_ToolSocket.AddComponent<TopToolCollider>().G_PartEffect = s_Effect;
		s_Digger.AddComponent<WaitTimeAni>().G_Wheels = new[] { s_LeftWheel, s_RightWheel };

		// The conveyor: one group of parts for each step, spaced 20 apart (the locks of paid parts would sit
		// under it, the MS_Assembly's _LockRoot).
		s_Conveyor = Obj("Conveyor_Entirety", null, 0, 0);
		MenusChangeTools tools = s_Conveyor.AddComponent<MenusChangeTools>();
		tools.G_ConveyorBG = Obj("ConveyorBG", s_Conveyor, 20, 0, "conveyor");
		tools.G_CarBody = Group("Bodies", 20);
		tools.G_Wheels = Group("Wheels", 40);
		tools.G_BigArm = Group("BigArms", 60);
		tools.G_SmallArm = Group("SmallArms", 80);
		tools.G_TopTool = Group("Tools", 100);
		s_Body = Part<MenusBodyDragEvent>("车1", tools.G_CarBody);
		// A pair of wheels: child 0 waits under child 2 until that one is fitted; child 1 is the
		// stand they lie on, hidden while a wheel is carried.
		GameObject pair = Obj("轮1组", tools.G_Wheels, 0, -3);
		s_WheelB = Part<MenusWheelsDragEvent>("轮1", pair, true);
		Obj("WheelStand", pair, 0, 0, "stand");
		s_WheelA = Part<MenusWheelsDragEvent>("轮1", pair, true);
		s_WheelB.GetComponent<CircleCollider2D>().enabled = false;
		s_WheelA.tag = s_WheelB.tag = "Wheel";
		s_BigArm = Part<MenusBigArmDragEvent>("吊臂大1", tools.G_BigArm);
		s_SmallArm = Part<MenusSmallDragEvent>("吊臂小1", tools.G_SmallArm);
		s_Tool = Part<MenusTopDragEvent>("工具1", tools.G_TopTool);

		Obj("MS_Assembly", null, 0, 0).AddComponent<MS_Assembly>()._LockRoot = s_Conveyor;
	}
}
