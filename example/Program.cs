using System;
using System.Linq;
using UnityEngine;

// The start: the host's part of the Assembly scene. It builds the scene in code as the game's scene
// holds it (AssemblyScene), then plays a player who drags each part from the conveyor onto its socket,
// and prints what happens until SelectLevels is loaded. The parts are the free ones; MgrConfig keeps
// its default edition.
static class Program
{
	static int s_Heard;

	static void Main()
	{
		Host.RegisterScene("SelectLevels", () => Say("SelectLevels loaded."));
		AssemblyScene s = new AssemblyScene();

		Host.Run(2.1f);
		Say("The conveyor brings the body.");
		s.Drop(s.Body, s.Select, 2.5f);
		Say("车1 dropped 2.5 from its socket: back in its slot at " + s.Body.transform.localPosition);
		s.Drop(s.Body, s.Select);
		Say("Body fitted: saved carBodyName " + App.MgrData.C_SaveCarInfo.carBodyName + ", hint step " + CursorPosition.cursorCount);
		Host.Run(3.6f);
		Say("The conveyor brings the wheels.");
		s.Drop(s.WheelA, s.LeftWheel);
		Say("Left wheel welded: " + SpriteName(s.LeftWheel));
		s.Drop(s.WheelB, s.RightWheel);
		Say("Right wheel welded: " + SpriteName(s.RightWheel) + ", hint step " + CursorPosition.cursorCount);
		Host.Run(3.6f);
		Say("The conveyor brings the big arm.");
		s.Drop(s.BigArm, s.BigArmSocket);
		Say("Big arm welded: saved carBigArmName " + App.MgrData.C_SaveCarInfo.carBigArmName + ", hint step " + CursorPosition.cursorCount);
		Host.Run(3.6f);
		Say("The conveyor brings the small arm.");
		s.Drop(s.SmallArm, s.SmallArmSocket);
		Say("Small arm welded: saved carSmallArmName " + App.MgrData.C_SaveCarInfo.carSmallArmName + ", hint step " + CursorPosition.cursorCount);
		Host.Run(3.6f);
		Say("The conveyor brings the tool.");
		s.Drop(s.Tool, s.ToolSocket);
		Say("Tool welded: saved carToolName " + App.MgrData.C_SaveCarInfo.carToolName + ", hint step " + CursorPosition.cursorCount);
		Host.Run(5.8f);
		Say("The car drops: kinematic " + s.Digger.GetComponent<Rigidbody2D>().isKinematic);
		while (Application.loadedLevelName != "SelectLevels") Host.RunFrames(1);
		SaveCarInfo car = App.MgrData.C_SaveCarInfo;
		Console.WriteLine("Saved car: body " + car.carBodyName + ", wheels " + car.carLeftWheelName + "/" + car.carRightWheelName
			+ ", big arm " + car.carBigArmName + ", small arm " + car.carSmallArmName + ", tool " + car.carToolName);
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
}
