/*
 * Builds the Assembly scene in code and drives a player's drop of one part onto one socket. The
 * constructor hands Build to Host.Build. Build makes the camera, the body prefab with its mounts
 * and hints, the car "Digger" with its sockets, the conveyor with its five groups and parts, and
 * finally MS_Assembly. The public fields keep the built objects so callers can pass them to Drop.
 * Build must set Digger before any Socket call and Conveyor before any Group call, because both
 * helpers parent to those fields.
 */
using System.Linq;
using UnityEngine;

/// <summary>The Assembly scene as the host loads it: main camera with UICamera, MS_Assembly (locks
/// under the conveyor), the conveyor "Conveyor_Entirety" with one group a step (bodies 车1 and 车2,
/// a wheel pair 轮1 = WheelB, stand, WheelA, arms 吊臂大1/吊臂小1, tool 工具1), the car "Digger" with
/// the body socket "Digger_Select" (body prefab with CursorPosition mounts and hints) and the wheel,
/// arm and tool sockets. With pay, every part is a Pay part with a LockState and its lock.</summary>
public class AssemblyScene
{
	public GameObject Body, Body2, WheelA, WheelB, BigArm, SmallArm, Tool, Conveyor, Digger;
	public GameObject Select, LeftWheel, RightWheel, BigArmSocket, SmallArmSocket, ToolSocket;

	public AssemblyScene(bool pay = false) { Host.Build(() => Build(pay)); }

	/// <summary>
	/// Places the object at local (x, y, 0) under parent, or at the root when parent is null; for
	/// example, Obj("LW", prefab, -2, -1) sits at local (-2, -1, 0). A sprite is added only when a
	/// sprite name is given.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, string sprite = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		if (sprite != null) go.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
		return go;
	}

	/// <summary>
	/// Only the group at x 20 (Bodies) starts active; the groups at 40 to 100 start inactive.
	/// </summary>
	GameObject Group(string name, float x)
	{
		GameObject go = Obj(name, Conveyor, x, 0);
		go.AddComponent<BoxCollider2D>();
		go.SetActive(x == 20);
		return go;
	}

	/// <summary>
	/// A wheel sits at local y 0 with a circle collider and the "Wheel" tag; any other part sits at
	/// y -3 with a polygon collider. In both cases the sprite is named after the part. With pay,
	/// the first public enum field of T is set to that enum's "Pay" member, and a LockState gets a
	/// "Lock" child. First throws if T has no public enum field, and Enum.Parse throws if the enum
	/// has no "Pay" member.
	/// </summary>
	static GameObject Part<T>(string name, GameObject parent, bool pay, float x = 0, bool wheel = false) where T : MonoBehaviour
	{
		GameObject go = Obj(name, parent, x, wheel ? 0 : -3, name);
		if (wheel) { go.tag = "Wheel"; go.AddComponent<CircleCollider2D>(); } else go.AddComponent<PolygonCollider2D>();
		go.AddComponent<MenusStateController>();
		T drag = go.AddComponent<T>();
		if (!pay) return go;
		System.Reflection.FieldInfo state = typeof(T).GetFields().First(f => f.FieldType.IsEnum);
		state.SetValue(drag, System.Enum.Parse(state.FieldType, "Pay"));
		go.AddComponent<LockState>()._lock = Obj("Lock", go, 0, 0, "lock");
		return go;
	}

	/// <summary>
	/// Sockets start with an empty SpriteRenderer and a trigger collider under Digger.
	/// </summary>
	GameObject Socket(string name, float x, float y)
	{
		GameObject go = Obj(name, Digger, x, y);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		return go;
	}

	void Build(bool pay)
	{
		GameObject cam = Obj("Main Camera", null, 0, 0);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		GameObject effect = Host.Prefab("PartEffect");
		effect.AddComponent<SpriteRenderer>();
		// This one prefab fills both entries of diggerDemos below.
		GameObject prefab = Host.Prefab("车1_Digger");
		prefab.AddComponent<SpriteRenderer>().sprite = new Sprite("车1");
		prefab.AddComponent<Rigidbody2D>().isKinematic = true;
		Obj("CenterOfMass", prefab, 0, -0.5f);
		CursorPosition mounts = prefab.AddComponent<CursorPosition>();
		mounts.T_LeftWheel = Obj("LW", prefab, -2, -1).transform;
		mounts.T_RightWheel = Obj("RW", prefab, 2, -1).transform;
		mounts.T_BigArm = Obj("BA", prefab, 1, 1).transform;
		mounts.T_SmallArm = Obj("SA", prefab, 3, 2).transform;
		mounts.T_Tool = Obj("T", prefab, 5, 1.5f).transform;
		// Five hints, Hint0 to Hint4, all at the prefab's origin.
		mounts.cursorPos = Enumerable.Range(0, 5).Select(i => Obj("Hint" + i, prefab, 0, 0, "hand")).ToArray();

		Digger = Obj("Digger", null, 0, 0);
		Digger.AddComponent<Rigidbody2D>().isKinematic = true;
		Select = Obj("Digger_Select", Digger, 0, 3);
		Select.AddComponent<BoxCollider2D>().isTrigger = true;
		DiggerDemoSelect dds = Select.AddComponent<DiggerDemoSelect>();
		dds.diggerDemos = new[] { prefab, prefab };
		dds.bgCursor = Obj("Cursor_Body", null, 0, 3, "hand");
		GameObject big = Obj("Cursor_Big", null, -2, 2, "hand"), small = Obj("Cursor_Small", null, 2, 2, "hand");
		LeftWheel = Socket("LeftWheel", -2, 2);
		RightWheel = Socket("RightWheel", 2, 2);
		LeftWheel.AddComponent<Rigidbody2D>();
		RightWheel.AddComponent<Rigidbody2D>();
		LeftWheelsCollider l = LeftWheel.AddComponent<LeftWheelsCollider>();
		// Both wheel colliders share the same two cursors and effect, and each holds references to
		// both wheel sockets.
		l.bigCursor = big; l.smallCursor = small; l.G_PartEffect = effect; l.LeftWheels = LeftWheel; l.RightWheels = RightWheel;
		RightWheelsCollider r = RightWheel.AddComponent<RightWheelsCollider>();
		r.bigCursor = big; r.smallCursor = small; r.G_PartEffect = effect; r.LeftWheels = LeftWheel; r.RightWheels = RightWheel;
		BigArmSocket = Socket("BigArm", 1, 4);
		BigArmSocket.AddComponent<BigArmCollider>().G_PartEffect = effect;
		SmallArmSocket = Socket("SmallArm", 3, 5);
		SmallArmSocket.AddComponent<SmallArmCollider>().G_PartEffect = effect;
		ToolSocket = Socket("Tool", 5, 4.5f);
		ToolSocket.AddComponent<TopToolCollider>().G_PartEffect = effect;
		Digger.AddComponent<WaitTimeAni>().G_Wheels = new[] { LeftWheel, RightWheel };

		Conveyor = Obj("Conveyor_Entirety", null, 0, 0);
		MenusChangeTools tools = Conveyor.AddComponent<MenusChangeTools>();
		tools.G_ConveyorBG = Obj("ConveyorBG", Conveyor, 20, 0, "conveyor");
		tools.G_CarBody = Group("Bodies", 20);
		tools.G_Wheels = Group("Wheels", 40);
		tools.G_BigArm = Group("BigArms", 60);
		tools.G_SmallArm = Group("SmallArms", 80);
		tools.G_TopTool = Group("Tools", 100);
		Body = Part<MenusBodyDragEvent>("车1", tools.G_CarBody, pay);
		Body2 = Part<MenusBodyDragEvent>("车2", tools.G_CarBody, pay, 4);
		// WheelB and WheelA have the same name under one pair, with the stand made between them;
		// only WheelA's collider starts enabled.
		GameObject pair = Obj("轮1组", tools.G_Wheels, 0, -3);
		WheelB = Part<MenusWheelsDragEvent>("轮1", pair, pay, 0, true);
		Obj("WheelStand", pair, 0, 0, "stand");
		WheelA = Part<MenusWheelsDragEvent>("轮1", pair, pay, 0, true);
		WheelB.GetComponent<CircleCollider2D>().enabled = false;
		BigArm = Part<MenusBigArmDragEvent>("吊臂大1", tools.G_BigArm, pay);
		SmallArm = Part<MenusSmallDragEvent>("吊臂小1", tools.G_SmallArm, pay);
		Tool = Part<MenusTopDragEvent>("工具1", tools.G_TopTool, pay);
		// MS_Assembly is made last, so the conveyor it points to already exists.
		Obj("MS_Assembly", null, 0, 0).AddComponent<MS_Assembly>()._LockRoot = Conveyor;
	}

	/// <summary>The player carries the part to offset right of the socket (the physics reports the
	/// contact, then that of `touching`, if given) and lifts the finger; then a second runs.</summary>
	public void Drop(GameObject part, GameObject socket, float offset = 0.3f, GameObject touching = null)
	{
		UICamera.Press(part);
		Host.RunFrames(5);
		// With the default offset of 0.3, a part at (0, -3) and a socket at (0, 3) give to = (0.3,
		// 3), so the drag delta is (0.3, 6) × 100 = (30, 600).
		Vector3 to = socket.transform.position + new Vector3(offset, 0, 0);
		UICamera.Drag(part, (Vector2)(to - part.transform.position) * 100);
		part.transform.position = to;
		// The trigger is sent by message with the part's collider, even if that collider is
		// disabled, such as WheelB's.
		socket.SendMessage("OnTriggerEnter2D", part.GetComponent<Collider2D>());
		if (touching != null) socket.SendMessage("OnTriggerEnter2D", touching.GetComponent<Collider2D>());
		Host.RunFrames(1);
		UICamera.Release(part);
		Host.Run(1);
	}
}
