// Stand-in for Unity's script runtimes, Boo.Lang and UnityScript.Lang: the generator base classes
// that Boo-compiled coroutines derive from, the Hash table, Boo's dynamic operators as the game
// uses them, and UnityScript's Array and parseInt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Boo.Lang
{
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>A state machine: _state 0 is the first call; Yield and YieldDefault pick the next state.</summary>
	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		protected T _current;
		protected int _state;

		public T Current => _current;
		object IEnumerator.Current => _current;
		public abstract bool MoveNext();
		public void Reset() => _state = 0;
		public void Dispose() { }

		protected bool Yield(int state, T value)
		{
			_state = state;
			_current = value;
			return true;
		}

		protected bool YieldDefault(int state) => Yield(state, default);
	}

	public class Hash : Hashtable { }
}

// The game's files name these namespaces in using directives and use nothing from them.
namespace Boo.Lang.Attributes
{
	internal static class Namespace { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static string Text(object o) => Convert.ToString(o, CultureInfo.InvariantCulture);

		public static string op_Addition(string a, string b) => a + b;
		public static string op_Addition(string a, object b) => a + Text(b);
		public static string op_Addition(object a, string b) => Text(a) + b;

		public static int UnboxInt32(object o) => Convert.ToInt32(o, CultureInfo.InvariantCulture);
		public static float UnboxSingle(object o) => Convert.ToSingle(o, CultureInfo.InvariantCulture);

		/// <summary>Numbers are equal by value whatever their type.</summary>
		public static bool EqualityOperator(object a, object b) =>
			a is IConvertible && b is IConvertible && !(a is string) && !(b is string)
				? Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture)
				: Equals(a, b);

		public static object Coerce(object value, Type toType) =>
			value == null || toType.IsInstanceOfType(value) ? value
				: toType == typeof(string) ? Text(value) : Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
	}
}

namespace Boo.Lang.Runtime.DynamicDispatching
{
	internal static class Namespace { }
}

namespace UnityScript
{
	internal static class Namespace { }
}

namespace UnityScript.Lang
{
	/// <summary>A growable list; setting length adds empty slots or drops the last ones.</summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public int length
		{
			get => items.Count;
			set
			{
				while (items.Count < value) items.Add(null);
				if (items.Count > value) items.RemoveRange(value, items.Count - value);
			}
		}

		public object this[int index] { get => items[index]; set => items[index] = value; }

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string s) => (int)double.Parse(s, CultureInfo.InvariantCulture);
		public static int parseInt(double d) => (int)d;
	}
}
