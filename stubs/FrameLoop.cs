// Stand-in for the Unity engine: the frame loop that Unity's player runs. Not a Unity type: the host
// registers its scenes here, sets input and clicks, and reads what the last OnGUI pass drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class FrameLoop
	{
		public static readonly List<Action> scenes = new List<Action>();
		public static readonly Dictionary<string, float> input = new Dictionary<string, float>();
		public static string click;
		public static List<string> screen = new List<string>();
		public static bool running;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(GameObject target, float time)> doomed = new List<(GameObject, float)>();
		static readonly List<(MonoBehaviour owner, IEnumerator body, int frame, float time)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();
		static int frame, nextLevel = -1;

		public static void Start(int scene)
		{
			frame = 0;
			Time.time = 0;
			input.Clear();
			click = null;
			screen = new List<string>();
			running = true;
			Load(scene);
		}

		// A prefab built by the host is not live: the loop calls nothing on it, only its copies.
		public static GameObject Prefab(GameObject prefab)
		{
			foreach (var g in prefab.Tree()) objects.Remove(g);
			return prefab;
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0 && running; n--) Step();
		}

		public static void Step()
		{
			Time.time = frame++ * Time.deltaTime;
			foreach (var b in Behaviours().Where(b => !b.awake)) Awake(b);
			foreach (var b in Behaviours().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			Call("FixedUpdate");
			Call("Update");
			foreach (var r in routines.ToArray().Where(r => r.frame < frame && r.time <= Time.time))
			{
				routines.Remove(r);
				if (r.owner) StartRoutine(r.owner, r.body);
			}
			Call("LateUpdate");
			screen = new List<string>();
			Call("OnGUI");
			if (GUILayout.open != 0) screen.Add("error: layout groups left open");
			GUILayout.open = 0;
			click = null;
			foreach (var d in doomed.ToArray().Where(d => d.time <= Time.time))
			{
				doomed.Remove(d);
				Kill(d.target);
			}
			if (nextLevel >= 0) Load(nextLevel);
		}

		internal static void LoadLevel(int index) => nextLevel = index;

		static void Load(int index)
		{
			foreach (var g in objects.ToArray()) Kill(g);
			doomed.Clear();
			routines.Clear();
			nextLevel = -1;
			Application.loadedLevel = index;
			scenes[index]();
		}

		static void Kill(GameObject target)
		{
			foreach (var g in target.Tree().ToArray())
			{
				g.destroyed = true;
				objects.Remove(g);
			}
			target.transform.parent = null;
		}

		static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();

		static void Call(string method)
		{
			foreach (var b in Behaviours().Where(b => b.enabled && b.started && b)) Call(b, method);
		}

		static void Call(MonoBehaviour b, string method) =>
			b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes)
				?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);

		internal static void Awake(MonoBehaviour b)
		{
			b.awake = true;
			Call(b, "Awake");
		}

		// Runs the coroutine to its next yield, then waits a frame, or the seconds it asks for.
		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			if (body.MoveNext()) routines.Add((owner, body, frame, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
		}
	}
}
