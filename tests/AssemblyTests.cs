/*
 * Drives an AssemblyScene through its timed conveyor. After the opening 2.1 seconds, each Drop
 * puts a part on its socket, and the test waits 3.6 seconds for the next part to reach the
 * conveyor origin. At the end the built car is handed to physics, the SelectLevels level loads,
 * and the fitted part names are saved. Other tests check the distance limit of a drop, a stray
 * collider touching the socket, and that a second press is ignored while a drag runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The conveyor brings each part, the player fits it, and the built car goes to SelectLevels.
public class AssemblyTests : GameTest
{
	[Fact]
	public void PlayerFitsEveryPartInTurnAndTheCarGoesToSelectLevels()
	{
		AssemblyScene s = new AssemblyScene();
		// Each step holds the part, its socket, the part expected next at the conveyor origin
		// (empty after the tool) and the cursor hint count expected after the drop.
		var steps = new[] {
			(s.Body, s.Select, "Wheels", 0), (s.WheelA, s.LeftWheel, "Wheels", 0), (s.WheelB, s.RightWheel, "BigArms", 1),
			(s.BigArm, s.BigArmSocket, "SmallArms", 2), (s.SmallArm, s.SmallArmSocket, "Tools", 3), (s.Tool, s.ToolSocket, "", 4) };
		Host.Run(2.1f);
		foreach (var (part, socket, next, hint) in steps)
		{
			s.Drop(part, socket);
			Assert.False(part.activeSelf);
			Assert.Equal(hint, CursorPosition.cursorCount);
			if (part != s.Tool) Host.Run(3.6f);
			if (next != "") Assert.Equal(Vector3.zero, s.Conveyor.transform.Find(next).position);
		}
		Assert.Equal(new[] { "轮1", "轮1", "吊臂大1", "吊臂小1", "工具1" },
			new[] { s.LeftWheel, s.RightWheel, s.BigArmSocket, s.SmallArmSocket, s.ToolSocket }.Select(g => g.GetComponent<SpriteRenderer>().sprite.name));
		Assert.Equal(5, Host.PlayedSounds.Count(n => n == "welding"));
		Host.Run(6);
		// Six seconds after the last fit, the digger is no longer kinematic, so physics moves it.
		Assert.False(s.Digger.GetComponent<Rigidbody2D>().isKinematic);
		Host.Run(2.5f);
		Assert.Equal(new[] { "SelectLevels" }, Host.LoadedLevels);
		SaveCarInfo car = App.MgrData.C_SaveCarInfo;
		Assert.Equal("车1 轮1 轮1 吊臂大1 吊臂小1 工具1", string.Join(" ",
			car.carBodyName, car.carLeftWheelName, car.carRightWheelName, car.carBigArmName, car.carSmallArmName, car.carToolName));
	}

	[Theory]
	[InlineData(1.9f, true)]
	[InlineData(2.1f, false)]
	public void ADropFitsOnlyCloserThanTwoElseThePartGoesBack(float offset, bool fits)
	{
		AssemblyScene s = new AssemblyScene();
		Host.Run(2.1f);
		// offset is the drop's distance from the socket: 1.9 fits, while 2.1 sends the body back
		// to its start at (0, -3, 0).
		s.Drop(s.Body, s.Select, offset);
		MenusStateController state = s.Body.GetComponent<MenusStateController>();
		if (fits)
		{
			Assert.Equal("车1", App.MgrData.C_SaveCarInfo.carBodyName);
			Assert.Equal(MenusStateController.ToolStates.InstallState, state.toolState);
			return;
		}
		Assert.Null(App.MgrData.C_SaveCarInfo.carBodyName);
		Assert.Equal(new Vector3(0, -3, 0), s.Body.transform.localPosition);
		Assert.Equal(MenusStateController.ToolStates.NormalState, state.toolState);
	}

	[Theory]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	public void AnotherColliderTouchingTheSocketAfterThePartLeavesThatPartFitted(int step)
	{
		AssemblyScene s = new AssemblyScene();
		var steps = new[] { (s.Body, s.Select), (s.WheelA, s.LeftWheel), (s.WheelB, s.RightWheel),
			(s.BigArm, s.BigArmSocket), (s.SmallArm, s.SmallArmSocket), (s.Tool, s.ToolSocket) };
		Host.Run(2.1f);
		// Fits the earlier parts with the usual 3.6-second waits, so at step 3, 4 or 5 the left
		// wheel is already fitted and active.
		for (int i = 0; i < step; i++) { s.Drop(steps[i].Item1, steps[i].Item2); Host.Run(3.6f); }
		var (part, socket) = steps[step];
		// The left wheel's collider is reported touching the socket as the part leaves it; the
		// part must still fit and the wheel must stay.
		s.Drop(part, socket, touching: s.LeftWheel);
		Assert.Equal(part.name, socket.GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(part.activeSelf);
		Assert.True(s.LeftWheel.activeSelf);
	}

	[Fact]
	public void ASecondFingerDoesNotStartASecondDrag()
	{
		AssemblyScene s = new AssemblyScene();
		Host.Run(2.1f);
		UICamera.Press(s.Body);
		// Body2 is pressed while Body's drag is running; it must stay in NormalState at unit
		// scale.
		UICamera.Press(s.Body2);
		Host.Run(1);
		Assert.Equal(MenusStateController.ToolStates.NormalAniState, s.Body.GetComponent<MenusStateController>().toolState);
		Assert.Equal(MenusStateController.ToolStates.NormalState, s.Body2.GetComponent<MenusStateController>().toolState);
		Assert.Equal(Vector3.one, s.Body2.transform.localScale);
	}
}
