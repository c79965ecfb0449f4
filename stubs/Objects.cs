// Stand-in for the Unity engine: objects, components, transforms, behaviours and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public virtual string name { get; set; }
		internal virtual bool alive => true;

		// Null and destroyed objects read false.
		public static implicit operator bool(Object o) => o != null && o.alive;

		/// <summary>
		/// Here only a GameObject can be destroyed, because any other object fails the cast;
		/// Unity's Destroy also removes a single component or asset.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) => FrameLoop.doomed.Add(((GameObject)obj, Time.time + t));

		public static Object FindObjectOfType(Type type) =>
			FrameLoop.objects.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

		// Copies the whole hierarchy; fields pointing inside it point at the copy, others stay.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (original as GameObject) ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = Copy(source, null, map);
			// Only public fields are copied here; Unity copies serialized fields, which include
			// private ones marked SerializeField.
			foreach (var pair in map.Where(p => p.Key is Component))
				foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in copy.GetComponentsInChildren(typeof(MonoBehaviour))) FrameLoop.Awake(b);
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			foreach (var c in source.components.Where(c => !(c is Transform))) map[c] = copy.AddComponent(c.GetType());
			foreach (var child in source.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Material m) return m.Clone();
			if (value is Object[] array)
			{
				var result = (Object[])array.Clone();
				for (int i = 0; i < array.Length; i++) result[i] = (Object)Remap(array[i], map);
				return result;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			FrameLoop.objects.Add(this);
		}

		internal override bool alive => !destroyed;
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

		/// <summary>
		/// Gives the newest live object of that name; Unity gives an active one without saying
		/// which of several.
		/// </summary>
		public static GameObject Find(string name) => FrameLoop.objects.FindLast(g => g.name == name);

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToArray().SelectMany(t => t.gameObject.Tree()));

		public Component[] GetComponentsInChildren(Type type) => Tree().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

		// Calls the named method, public or not, on every script of this object.
		bool Send(string methodName, object value)
		{
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
			{
				var method = b.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (method == null) continue;
				received = true;
				method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
			return received;
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) => Require(Send(methodName, value), methodName, options);

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) =>
			Require(Tree().ToArray().Aggregate(false, (received, g) => g.Send(methodName, value) | received), methodName, options);

		static void Require(bool received, string methodName, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool alive => gameObject;
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
		public Animation animation => (Animation)GetComponent(typeof(Animation));

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, value, options);
	}

	// The world position is the parent's position plus a local offset; rotation is kept per object.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		/// <summary>
		/// A child keeps its own rotation when its parent turns, unlike Unity, where a child's
		/// world rotation follows its parent.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// Parent rotation and scale play no part here; Unity applies both to the local offset.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool awake, started;

		public void StartCoroutine(IEnumerator routine) => FrameLoop.StartRoutine(this, routine);
		public void StartCoroutine_Auto(IEnumerator routine) => FrameLoop.StartRoutine(this, routine);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
