using UnityEngine;

/// <summary>Each test starts in a fresh process: no objects, no saved prefs, time at zero.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
	}
}
