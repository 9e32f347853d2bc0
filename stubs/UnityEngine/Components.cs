// Stand-in for the Unity engine (UnityEngine), not Unity itself: the built-in components and
// assets the game touches. There is no renderer, sound or physics solver: a rigidbody moves by its
// velocity, and there are no colliders for rays to hit.
using System.Collections.Generic;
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

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = default;
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => false;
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
