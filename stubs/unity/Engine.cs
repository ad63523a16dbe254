// Stand-in for the Unity engine's player loop (not Unity's code): frames of 0.02 s, the scripts' messages,
// coroutines, Invoke and delayed Destroy on scaled time, Instantiate, the console, Time and PlayerPrefs.
// Engine is the host's handle on it (load a scene, run frames, clear everything); scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 0.02f;
		public static readonly List<string> Printed = new List<string>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
		internal static bool loading;
		static int frame;
		static HashSet<string> lastFrame = new HashSet<string>(), thisFrame = new HashSet<string>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public YieldInstruction wait;
			public float since;
			public int frame;
		}

		/// <summary>Builds a scene as the editor would: objects and fields first, then Awake and OnEnable.</summary>
		public static void Load(Action layout)
		{
			loading = true;
			try { layout(); }
			finally { loading = false; }
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						Wake(c);
		}

		/// <summary>Takes an object and its children out of the scene, as a prefab asset.</summary>
		public static void Prefab(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			for (int i = 0; i < go.transform.childCount; i++)
				Prefab(go.transform.GetChild(i).gameObject);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			// In this stub deltaTime is always 0.02 s times timeScale and FixedUpdate runs exactly
			// once per frame, unlike Unity, where deltaTime is the measured frame time and
			// FixedUpdate may run zero or several times in a frame.
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.fixedTime = Time.time;
			foreach (MonoBehaviour mb in Live())
				if (!mb.started)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in Live())
				Call(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in Live())
				Call(mb, "Update");
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && frame > r.frame && (r.wait == null || r.wait.Ready(r.since)))
					Resume(r);
			foreach (var call in invokes.ToArray())
				if (call.due <= Time.time && invokes.Remove(call) && call.owner)
					Call(call.owner, call.method);
			foreach (var d in destroys.ToArray())
				if (d.due <= Time.time && destroys.Remove(d))
					Kill(d.target);
			foreach (MonoBehaviour mb in Live())
				Call(mb, "LateUpdate");
			lastFrame = thisFrame;
			thisFrame = new HashSet<string>();
		}

		/// <summary>Clears the scene, its coroutines and timers, the time, PlayerPrefs and the console record.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				MarkDestroyed(go);
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			Printed.Clear();
			lastFrame.Clear();
			thisFrame.Clear();
			Time.time = Time.fixedTime = Time.deltaTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
		}

		/// <summary>Writes a line to the console, unless the same line was written in the frame before.</summary>
		public static void Print(string line)
		{
			bool repeated = lastFrame.Contains(line);
			thisFrame.Add(line);
			if (repeated)
				return;
			Printed.Add(line);
			Console.WriteLine(line);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed && go.activeInHierarchy)
						yield return mb;
		}

		/// <summary>The script method of that name, private ones and those of base classes too.</summary>
		public static MethodInfo Find(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name)
						found = m;
			return messages[(type, name)] = found;
		}

		public static void Call(MonoBehaviour mb, string name) { Call(mb, Find(mb.GetType(), name)); }

		/// <summary>Sends a message as Unity does: missing optional arguments take their defaults, an
		/// IEnumerator result runs as a coroutine, and an exception is printed while the loop goes on.</summary>
		public static void Call(MonoBehaviour mb, MethodInfo method, params object[] args)
		{
			if (method == null)
				return;
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < values.Length; i++)
				values[i] = i < args.Length ? args[i] : parameters[i].DefaultValue;
			try
			{
				if (method.Invoke(mb, values) is IEnumerator steps)
					StartRoutine(mb, steps);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, mb, method.Name);
			}
		}

		static void Report(Exception e, MonoBehaviour mb, string method)
		{
			Print(e.GetType().Name + ": " + e.Message + " (" + (mb is null ? "engine" : mb.GetType().Name) + "." + method + ")");
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r)
		{
			try
			{
				if (r.steps.MoveNext())
				{
					r.wait = r.steps.Current as YieldInstruction;
					r.since = Time.time;
					r.frame = frame;
					return;
				}
			}
			catch (Exception e)
			{
				Report(e, r.owner, r.steps.GetType().Name);
			}
			routines.Remove(r);
		}

		internal static void Wake(Component c)
		{
			if (c is AudioSource audio && audio.playOnAwake && audio.clip)
				audio.Play();
			if (!(c is MonoBehaviour mb) || mb.awoken)
				return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled)
				Call(mb, "OnEnable");
		}

		/// <summary>An object turned active or inactive in the hierarchy: first Awake, OnEnable or OnDisable
		/// down its children; turning inactive stops the coroutines.</summary>
		internal static void Propagate(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (active && (mb is null || !mb.awoken))
					Wake(c);
				else if (!(mb is null) && mb.awoken && mb.enabled)
				{
					Call(mb, active ? "OnEnable" : "OnDisable");
					if (!active)
						routines.RemoveAll(r => ReferenceEquals(r.owner, mb));
				}
			}
			for (int i = 0; i < go.transform.childCount; i++)
				if (go.transform.GetChild(i).gameObject.activeSelf)
					Propagate(go.transform.GetChild(i).gameObject, active);
		}

		static void Kill(Object target)
		{
			if (!target)
				return;
			GameObject go = target as GameObject;
			Component c = target as Component;
			// Destroying a Transform does nothing here, and nothing is reported; Unity refuses it
			// too, but logs an error.
			if (c is Transform)
				return;
			if (!(c is null))
			{
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy)
					Call(mb, "OnDisable");
				c.gameObject.components.Remove(c);
				routines.RemoveAll(r => ReferenceEquals(r.owner, c));
				c.destroyed = true;
				return;
			}
			if (go.activeInHierarchy)
				Propagate(go, false);
			go.transform.SetParent(null, false);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				routines.RemoveAll(r => ReferenceEquals(r.owner, c));
			}
			for (int i = 0; i < go.transform.childCount; i++)
				MarkDestroyed(go.transform.GetChild(i).gameObject);
		}

		/// <summary>Copies an object with its children and components; references to the original's own
		/// parts point at the copy's.</summary>
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Copy(original, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				for (Type t = pair.Key.GetType(); pair.Key is Component && !(pair.Key is Transform) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
							f.SetValue(pair.Value, MapValue(f.GetValue(pair.Key), map));
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			if (!loading && copy.activeSelf)
				Propagate(copy, true);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components)
				if (!(c is Transform))
				{
					Component part = (Component)Activator.CreateInstance(c.GetType(), true);
					part.gameObject = copy;
					copy.components.Add(part);
					map[c] = part;
				}
			for (int i = 0; i < original.transform.childCount; i++)
				Copy(original.transform.GetChild(i).gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static object MapValue(object value, Dictionary<object, object> map)
		{
			if (value is Object o && map.TryGetValue(o, out object mapped))
				return mapped;
			if (value is Object[] array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(MapValue(array[i], map), i);
				return copy;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float deltaTime, time, fixedTime, timeScale = 1;
	}

	public class YieldInstruction
	{
		internal virtual bool Ready(float since) { return true; }
	}

	public class WaitForSeconds : YieldInstruction
	{
		readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
		internal override bool Ready(float since) { return Time.time >= since + seconds - 1e-4f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(Convert.ToString(message)); }
		/// <summary>
		/// Unity logs the message at error level without adding text to it; this stub marks the
		/// error with a written prefix.
		/// </summary>
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory and lost when the program ends, unlike Unity, which saves
		/// PlayerPrefs to disk.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}
}
