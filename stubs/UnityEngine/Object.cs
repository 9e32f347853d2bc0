// Stand-in for the Unity engine (UnityEngine), not Unity itself: objects, components and
// transforms, with only the members the game calls and Unity's observable rules where the game
// relies on them (a destroyed object equals null, Find sees active objects only, Instantiate
// clones an object with its components and children).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		public override bool Equals(object o) => o is Object other ? this == other : o is null && this == null;

		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// Gives the bare name, unlike Unity, whose ToString adds the type in brackets after the
		/// name.
		/// </summary>
		public override string ToString() => name;

		/// <summary>
		/// Places the clone at the origin with no rotation, unlike Unity, where a clone made
		/// without a position keeps the position and rotation of the original.
		/// </summary>
		public static Object Instantiate(Object original) => Instantiate(original, Vector3.zero, Quaternion.identity);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component clone in map.Values.OfType<Component>())
				for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(clone) is Object value && map.TryGetValue(value, out Object mapped))
							f.SetValue(clone, mapped);
			return original is Component ? map[original] : copy;
		}

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
			else if (obj != null)
				Engine.DestroyLater(obj, t);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			IEnumerable<GameObject> live = Engine.scene.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
			return type == typeof(GameObject)
				? live.ToArray()
				: live.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}

		internal Object ShallowCopy() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		/// <summary>Host setting: a blank object that gets each component the code asks of it.</summary>
		public bool placeholder;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.scene.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only sets the flag: unlike Unity, no OnEnable or OnDisable message reaches the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) => activeFlag = value;

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			Component found = components.FirstOrDefault(type.IsInstanceOfType);
			if (found == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform))
				found = AddComponent(type);
			return found;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public Component[] GetComponentsInChildren(Type type) =>
			Descendants(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

		static IEnumerable<GameObject> Descendants(GameObject root) =>
			new[] { root }.Concat(root.transform.children.SelectMany(t => Descendants(t.gameObject)));

		public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false);

		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true);

		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		/// <summary>
		/// Compares the whole string with each name, unlike Unity, which also accepts a path with
		/// slashes through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) =>
			Engine.scene.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.scene.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();

		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeFlag = source.activeFlag, placeholder = source.placeholder };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)component.ShallowCopy();
				clone.owner = copy;
				if (clone is MonoBehaviour behaviour)
					behaviour.engineStarted = false;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in source.transform.children.ToList())
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(string type) => owner.GetComponent(type);
		public Component[] GetComponentsInChildren(Type type) => owner.GetComponentsInChildren(type);
		public void SendMessage(string methodName) => owner.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);

		public AudioSource audio => owner.audio;
		public Rigidbody rigidbody => owner.rigidbody;
		public Renderer renderer => owner.renderer;
		public ParticleSystem particleSystem => owner.particleSystem;
	}

	/// <summary>Positions add up through the parents; rotation and scale do not carry to children.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Quaternion rotation { get => localRotation; set => localRotation = value; }

		public Vector3 eulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>Moves in world axes: the game translates only objects that are not rotated.</summary>
		public void Translate(Vector3 translation) => position += translation;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain flag here, while in Unity changing it calls OnEnable or OnDisable on the script.
		/// </summary>
		public bool enabled { get; set; } = true;
	}
}
