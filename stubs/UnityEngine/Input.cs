// A plain stand-in for the Unity engine, not the engine: the keys, buttons and axes that the host sets for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape, C, D, T, Alpha1, P, R }

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
		public static bool GetKeyDown(KeyCode key) => Down(key.ToString());
		public static bool GetKeyUp(KeyCode key) => Up(key.ToString());
		public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
		public static bool GetMouseButtonDown(int button) => Down("mouse" + button);
		public static bool GetMouseButtonUp(int button) => Up("mouse" + button);
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

		static bool Down(string name) => held.Contains(name) && !previous.Contains(name);
		static bool Up(string name) => previous.Contains(name) && !held.Contains(name);
	}
}
