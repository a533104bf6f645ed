// The game's debug helpers: Log, and Assert, which logs an error when its condition fails.
using UnityEngine;

public static class DebugEx
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void Assert(bool condition)
	{
		Assert(condition, "Assertion failed");
	}

	public static void Assert(bool condition, string message)
	{
		if (!condition)
			Debug.LogError(message);
	}
}
