using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>Each test starts in a fresh process: no objects, no saved prefs, time at zero, and the
/// game's static fields back at their start values.</summary>
public abstract class GameTest
{
	static readonly Dictionary<FieldInfo, object> s_Statics = new Dictionary<FieldInfo, object>();

	static GameTest()
	{
		foreach (Type type in typeof(App).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) s_Statics[f] = f.GetValue(null);
		}
	}

	protected GameTest()
	{
		Host.Reset();
		foreach (KeyValuePair<FieldInfo, object> s in s_Statics) s.Key.SetValue(null, s.Value);
	}
}
