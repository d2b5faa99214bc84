// Stand-in for Unity's UnityScript runtime (Boo.Lang, UnityScript.Lang): the helpers that scripts
// converted from UnityScript call. Only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Boo.Lang
{
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>A value that already fits passes through; numbers convert between number types.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && toType.IsPrimitive) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			return value;
		}

		public static string op_Addition(string lhs, string rhs) => lhs + rhs;
		public static string op_Addition(string lhs, object rhs) => lhs + Text(rhs);
		public static string op_Addition(object lhs, string rhs) => Text(lhs) + rhs;
		public static string op_Addition(int lhs, string rhs) => Text(lhs) + rhs;
		public static string op_Addition(string lhs, int rhs) => lhs + Text(rhs);
		static string Text(object v) => Convert.ToString(v, CultureInfo.InvariantCulture);

		/// <summary>Equality as UnityScript's ==: engine objects compare as Unity does (destroyed equals null).</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object);
			return Equals(lhs, rhs);
		}
	}
}

namespace UnityScript
{
}

namespace UnityScript.Lang
{
	/// <summary>UnityScript's dynamic Array.</summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public int length
		{
			get => items.Count;
			set
			{
				if (value < items.Count) items.RemoveRange(value, items.Count - value);
				while (items.Count < value) items.Add(null);
			}
		}

		public object this[int index] { get => items[index]; set => items[index] = value; }
		public void Add(object value) => items.Add(value);
		public void RemoveAt(int index) => items.RemoveAt(index);
		public object Pop()
		{
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityRuntimeServices
	{
		/// <summary>A for-in loop's enumerator: the children of a Transform, or the items of a collection.</summary>
		public static IEnumerator GetEnumerator(object obj) => obj is IEnumerable e ? e.GetEnumerator() : new object[0].GetEnumerator();

		/// <summary>Writes a loop variable back to its collection; the game loops only over Transforms, which need none.</summary>
		public static void Update(IEnumerator e, object newValue) { }
	}

	public static class UnityBuiltins
	{
		public static float parseFloat(int value) => value;
	}
}
