// Stand-in for the Unity engine's input, time, log and coroutine waits. The example and the tests
// press keys and buttons here; a press counts in the next frame only.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None, Return, Escape, BackQuote, Alpha1, Alpha2, Q, W, E, R
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static string inputString = string.Empty;
		internal static readonly List<KeyCode> keysDown = new List<KeyCode>();
		internal static readonly HashSet<int> buttonsDown = new HashSet<int>();
		internal static readonly HashSet<int> buttonsHeld = new HashSet<int>();

		public static void PressKey(KeyCode key) {
			keysDown.Add(key);
		}

		/// <summary>
		/// A button pressed counts as down in the next frame and stays held until released.
		/// </summary>
		public static void SetMouseButton(int button, bool held) {
			if(held) {
				buttonsDown.Add(button);
				buttonsHeld.Add(button);
			} else {
				buttonsHeld.Remove(button);
			}
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button) {
			return buttonsDown.Contains(button);
		}

		public static bool GetMouseButton(int button) {
			return buttonsHeld.Contains(button);
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
