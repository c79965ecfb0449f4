// Stand-in for the Unity engine: the built-in components and assets the scripts use. There is no
// renderer, physics engine or sound card: speakers and animations print a line for what they play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { Above = 2 }

	public class Collider : Component { }

	// isGrounded and collisionFlags are what the host's physics says.
	public class CharacterController : Collider
	{
		public bool isGrounded;
		public CollisionFlags collisionFlags;

		/// <summary>
		/// Unity's Move slides the controller against colliders; here it adds the whole motion and
		/// returns the flags the host last set.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			return collisionFlags;
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// Returns the first Camera among live objects whatever its tag; Unity's returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));
	}

	public class Material
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = new Color(1, 1, 1) };
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string propertyName) => colors.GetValueOrDefault(propertyName);
		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
		public Vector2 GetTextureOffset(string propertyName) => offsets.GetValueOrDefault(propertyName);
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;

		internal Material Clone()
		{
			var copy = new Material();
			foreach (var c in colors) copy.colors[c.Key] = c.Value;
			foreach (var o in offsets) copy.offsets[o.Key] = o.Value;
			return copy;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class ParticleEmitter : Component
	{
		public float minSize, maxSize;
		public bool emit;
		public Vector3 localVelocity;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float pitch = 1f, volume = 1f;

		public void Play() => PlayOneShot(clip);

		public void PlayOneShot(AudioClip clip) =>
			Console.WriteLine(FormattableString.Invariant($"sound {clip?.name} pitch {pitch:0.###} volume {volume:0.##}"));
	}

	public class Animation : Component
	{
		public bool Play(string animation)
		{
			Console.WriteLine("animation " + animation);
			return true;
		}
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}
}
