// Stand-in for Anti-Cheat Toolkit's ObscuredTypes (no registry serves it): ObscuredPrefs as a plain
// in-memory store and ObscuredInt as a plain int. Nothing is obscured.
using System.Collections.Generic;

namespace CodeStage.AntiCheat.ObscuredTypes {

	public static class ObscuredPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		static T Get<T> (string key) {
			return values.TryGetValue (key, out object value) ? (T)value : default (T);
		}

		public static float GetFloat (string key) { return Get<float> (key); }
		public static void SetFloat (string key, float value) { values[key] = value; }
		public static int GetInt (string key) { return Get<int> (key); }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static bool GetBool (string key) { return Get<bool> (key); }
		public static void SetBool (string key, bool value) { values[key] = value; }
	}

	public struct ObscuredInt {
		private int value;

		public static implicit operator int (ObscuredInt obscured) { return obscured.value; }
		public static implicit operator ObscuredInt (int value) { return new ObscuredInt { value = value }; }
	}
}
