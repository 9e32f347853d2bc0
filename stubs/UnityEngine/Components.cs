// Stand-in for the Unity engine (UnityEngine), not Unity itself: the built-in components and
// assets the game touches. There is no renderer, sound or physics solver: a rigidbody moves by its
// velocity, and rays hit the boxes of objects that carry a Collider.
using System;
using System.Collections.Generic;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }

		/// <summary>A unit mass: the force changes the velocity over this frame.</summary>
		public void AddRelativeForce(Vector3 force) => velocity += force * Time.deltaTime;
	}

	public class Collider : Component { }

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	/// <summary>Made by the host when it lets the car touch an object.</summary>
	public class Collision
	{
		public GameObject gameObject { get; }
		public ContactPoint[] contacts { get; }

		public Collision(GameObject other, Vector3 normal)
		{
			gameObject = other;
			contacts = new[] { new ContactPoint { point = other.transform.position, normal = normal } };
		}
	}

	public static class Physics
	{
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			var pair = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
			if (ignore)
				ignored.Add(pair);
			else
				ignored.Remove(pair);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains(layer1 < layer2 ? (layer1, layer2) : (layer2, layer1));

		internal static void Reset() => ignored.Clear();

		/// <summary>
		/// The nearest active object with a Collider that the ray enters within the distance; its box
		/// is its position and scale (Unity's unit cube), rotation aside. A ray that starts inside a
		/// box, or on its face, does not hit it, as in Unity.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = default;
			Vector3 d = ray.direction / ray.direction.magnitude;
			foreach (GameObject g in Engine.scene.Where(g => !g.destroyed && g.activeInHierarchy))
				if (g.components.OfType<Collider>().FirstOrDefault() is Collider c && Enter(ray.origin, d, g.transform) is float t && t <= distance)
				{
					distance = t;
					hit = new RaycastHit { collider = c, point = ray.origin + d * t };
				}
			return hit.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => Raycast(new Ray(origin, direction), out _, distance);

		/// <summary>How far along the ray it enters the box, or null if it does not, slab by slab.</summary>
		static float? Enter(Vector3 o, Vector3 d, Transform box)
		{
			Vector3 centre = box.position, size = box.localScale;
			float[] from = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, mid = { centre.x, centre.y, centre.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (dir[i] == 0f)
				{
					if (Math.Abs(from[i] - mid[i]) > half[i])
						return null;
					continue;
				}
				float a = (mid[i] - half[i] - from[i]) / dir[i], b = (mid[i] + half[i] - from[i]) / dir[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near > 0f && near <= far ? near : (float?)null;
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public float fieldOfView { get; set; } = 60f;
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Clear() { }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		public Material material { get; set; } = new Material();
		public bool isVisible { get; set; } = true;
		public bool enabled { get; set; } = true;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Pixels in RGBA order, row by row; a new texture is blank.</summary>
	public class Texture2D : Texture
	{
		internal byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		public byte[] GetRawTextureData() => pixels;

		/// <summary>Reads the screen into the texture: with no renderer, the screen is blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		/// <summary>Decodes an image file; what is not an image gives a blank 8x8 texture, as Unity's WWW does.</summary>
		internal static Texture2D Decode(byte[] file)
		{
			try
			{
				ImageResult image = ImageResult.FromMemory(file, ColorComponents.RedGreenBlueAlpha);
				return new Texture2D(image.Width, image.Height) { pixels = image.Data };
			}
			catch (System.Exception)
			{
				return new Texture2D(8, 8);
			}
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
		public static float fogEndDistance { get; set; }
	}
}
