// Stand-in for the Unity engine (UnityEngine), not Unity itself: behaviours, coroutines, invokes,
// messages and the frame loop that Unity's player runs. The host calls Engine.Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool engineStarted;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);

		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		/// <summary>Only coroutines started this way can be stopped by name.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, value, value != null);
			if (method == null)
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			var routine = (IEnumerator)Engine.Call(this, method, value);
			return routine == null ? null : Engine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);

		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

		/// <summary>Runs on scaled time; a repeat rate of 0 calls once.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Invocation { behaviour = this, method = methodName, at = Time.time + time, rate = repeatRate });

		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.behaviour == this);

		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);

		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.behaviour == this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes at the end of the frame, after every Update and coroutine of it.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal object waitingFor;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;
	}

	/// <summary>
	/// What Unity's player does and its scripts never see: the scene, and the loop that runs it.
	/// </summary>
	public static class Engine
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour behaviour;
			internal string method;
			internal float at;
			internal float rate;
		}

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object target, float at)> destroying = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Builds the level Application.LoadLevel names, once the old scene is gone.</summary>
		public static Action<string> levelLoader;
		/// <summary>How long a frame waits at most for a web request that a coroutine waits on.</summary>
		internal const float webTimeout = 20f;

		static int frameCount;

		/// <summary>Keeps an object out of the scene: a template that only Instantiate uses.</summary>
		public static void Prefab(GameObject template)
		{
			scene.Remove(template);
			foreach (Transform child in template.transform.children)
				Prefab(child.gameObject);
		}

		/// <summary>Empties the scene and resets time, input, the layers physics ignores and the application state.</summary>
		public static void Reset()
		{
			foreach (GameObject g in scene)
				g.destroyed = true;
			scene.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroying.Clear();
			frameCount = 0;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Physics.Reset();
		}

		/// <summary>One frame: Start, FixedUpdate and physics (while time runs), Update, invokes, coroutines, the end of the frame, then destroys.</summary>
		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.Advance(deltaTime);
			foreach (MonoBehaviour b in Live().Where(b => !b.engineStarted))
			{
				b.engineStarted = true;
				if (Call(b, FindMethod(b.GetType(), "Start", null, false), null) is IEnumerator routine)
					Start(b, routine, null);
			}
			// No fixed step runs while time stands still.
			if (Time.timeScale > 0f)
			{
				foreach (MonoBehaviour b in Live().Where(b => b.engineStarted))
					Call(b, FindMethod(b.GetType(), "FixedUpdate", null, false), null);
				foreach (Rigidbody body in scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
					if (!body.isKinematic)
						body.transform.position += body.velocity * Time.deltaTime;
			}
			foreach (MonoBehaviour b in Live().Where(b => b.engineStarted))
				Call(b, FindMethod(b.GetType(), "Update", null, false), null);
			RunInvokes();
			RunCoroutines(false);
			RunCoroutines(true);
			foreach (var item in destroying.Where(d => d.at <= Time.time).ToList())
			{
				destroying.Remove(item);
				DestroyNow(item.target);
			}
			Input.EndFrame();
			if (Application.pendingLevel != null)
			{
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				foreach (GameObject g in scene.ToList())
					DestroyNow(g);
				invokes.Clear();
				coroutines.Clear();
				levelLoader?.Invoke(level);
			}
		}

		/// <summary>Sends a message to every object, as Unity does with OnApplicationPause and OnApplicationQuit.</summary>
		public static void Broadcast(string methodName, object value)
		{
			foreach (GameObject g in scene.ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					if (FindMethod(b.GetType(), methodName, value, value != null) is MethodInfo m && Call(b, m, value) is IEnumerator routine)
						Start(b, routine, null);
		}

		static List<MonoBehaviour> Live() =>
			scene.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
				.Where(b => b.enabled).ToList();

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
				while (invokes.Contains(i) && i.at <= Time.time)
				{
					if (i.behaviour.destroyed || i.behaviour.gameObject.destroyed)
					{
						invokes.Remove(i);
						break;
					}
					if (i.rate > 0f)
						i.at += i.rate;
					else
						invokes.Remove(i);
					Call(i.behaviour, FindMethod(i.behaviour.GetType(), i.method, null, false), null);
				}
		}

		/// <summary>Steps the coroutines that are due; at the end of the frame, those that wait for it.</summary>
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || endOfFrame != (c.waitingFor is WaitForEndOfFrame) || !endOfFrame && c.steppedFrame == frameCount)
					continue;
				if (c.owner.destroyed || c.owner.gameObject.destroyed)
				{
					c.done = true;
					continue;
				}
				switch (c.waitingFor)
				{
					case WaitForSeconds _ when Time.time < c.resumeAt:
					case Coroutine inner when !inner.done:
						continue;
					case WWW request:
						request.Wait();
						break;
				}
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = frameCount;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.done)
			{
				c.done = true;
				return;
			}
			c.waitingFor = c.routine.Current;
			if (c.waitingFor is WaitForSeconds wait)
				c.resumeAt = Time.time + wait.seconds;
			else if (c.waitingFor is IEnumerator nested)
				c.waitingFor = Start(c.owner, nested, null);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && (name == null || c.name == name))
					c.done = true;
		}

		internal static void Send(GameObject target, string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = FindMethod(b.GetType(), methodName, value, hasValue);
				if (m == null)
					continue;
				received = true;
				if (Call(b, m, value) is IEnumerator routine)
					Start(b, routine, null);
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + target.name + ")");
		}

		/// <summary>The method of that name, taking the value if one is given, else taking nothing.</summary>
		internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
		{
			int wanted = hasValue ? 1 : 0;
			if (!methods.TryGetValue((type, name, wanted), out MethodInfo found))
			{
				var candidates = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					candidates.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == wanted)
					?? candidates.FirstOrDefault(m => m.GetParameters().Length <= 1);
				methods[(type, name, wanted)] = found;
			}
			return found;
		}

		/// <summary>Calls the method; an exception is logged and play goes on, as in Unity.</summary>
		internal static object Call(MonoBehaviour target, MethodInfo method, object value)
		{
			if (method == null)
				return null;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				Type p = parameters[0].ParameterType;
				args = new[] { value == null || p.IsInstanceOfType(value) ? value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) : Convert.ChangeType(value, p) };
			}
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void DestroyLater(Object target, float delay) => destroying.Add((target, Time.time + delay));

		static void DestroyNow(Object target)
		{
			if (target.destroyed)
				return;
			target.destroyed = true;
			if (target is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList())
					DestroyNow(child.gameObject);
				foreach (Component c in g.components)
					c.destroyed = true;
				g.transform.parent = null;
				scene.Remove(g);
			}
			else if (target is Component c)
				c.owner.components.Remove(c);
		}
	}
}
