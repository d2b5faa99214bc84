// Stands in for Unity's UnityScript runtime (the Boo.Lang and UnityScript.Lang assemblies that
// scripts converted from UnityScript call into): Boo.Lang.Runtime.RuntimeServices (Coerce,
// op_Addition, EqualityOperator), UnityScript.Lang.Array, UnityScript.Lang.UnityRuntimeServices
// (foreach enumeration with write-back) and UnityScript.Lang.UnityBuiltins (parseFloat).
// Only what the converted scripts in src/ call, with the behaviour they rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang
{
	// The namespace the converted scripts import with `using Boo.Lang;`. They use nothing from it
	// directly (and it must not define a List<T>, which would clash with
	// System.Collections.Generic.List<T> in the files that import both).
}

namespace Boo.Lang.Runtime
{
	/// <summary>A value that knows how to turn itself into another type (used by Coerce).</summary>
	public interface ICoercible
	{
		object Coerce(Type to);
	}

	/// <summary>
	/// The late-bound operations the UnityScript compiler emitted where a type was only known at
	/// run time: coercion of a value to a type, string concatenation and equality.
	/// </summary>
	public static class RuntimeServices
	{
		/// <summary>
		/// Converts <paramref name="value"/> to <paramref name="toType"/> where the dynamic language
		/// would: boxed numbers (and enums, chars) between numeric types, numbers to enums, user
		/// conversion operators (op_Implicit / op_Explicit), ICoercible values (a UnityScript Array
		/// to a built-in array). A value that already is of the type, null, or one with no
		/// conversion is returned unchanged, so the caller's cast decides.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType == null) return value;
			if (toType == typeof(object) || toType.IsInstanceOfType(value)) return value;

			Type target = Nullable.GetUnderlyingType(toType) ?? toType;
			if (target.IsInstanceOfType(value)) return value;

			if (target.IsEnum)
			{
				if (IsNumeric(value) || value is char || value.GetType().IsEnum)
					return Enum.ToObject(target, ToInt64Truncating(value));
				return value;
			}

			if (IsNumericType(target) && (IsNumeric(value) || value is char || value is bool || value.GetType().IsEnum))
				return ConvertNumber(value, target);

			ICoercible coercible = value as ICoercible;
			if (coercible != null) return coercible.Coerce(toType);

			MethodInfo op = FindConversion(value.GetType(), target);
			if (op != null) return op.Invoke(null, new object[] { value });

			return value;
		}

		// ---- string concatenation (UnityScript `+` where one side is a string) ----

		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, AsString(rhs));
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat(AsString(lhs), rhs);
		}

		// GridBuildSelect: op_Addition(slot, " Grid Image") with an int slot.
		public static string op_Addition(int lhs, string rhs)
		{
			return string.Concat(lhs.ToString(CultureInfo.InvariantCulture), rhs);
		}

		// GridBuildSelect: op_Addition("Loading from Resources ", slot) with an int slot.
		public static string op_Addition(string lhs, int rhs)
		{
			return string.Concat(lhs, rhs.ToString(CultureInfo.InvariantCulture));
		}

		// ---- equality ----

		/// <summary>
		/// The `==` of two values typed as object: both null is true; a user-defined op_Equality of
		/// either operand's type is used when one fits (so a destroyed UnityEngine.Object equals
		/// null); numbers compare by value across numeric types; otherwise Equals.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null && rhs == null) return true;

			MethodInfo op = FindEqualityOperator(lhs, rhs);
			if (op != null) return (bool)op.Invoke(null, new object[] { lhs, rhs });

			if (lhs == null || rhs == null) return false;
			if (ReferenceEquals(lhs, rhs)) return true;

			if ((IsNumeric(lhs) || lhs is char) && (IsNumeric(rhs) || rhs is char))
			{
				if (IsIntegral(lhs) && IsIntegral(rhs))
					return Convert.ToDecimal(lhs, CultureInfo.InvariantCulture) == Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
				if (lhs is decimal || rhs is decimal)
					return Convert.ToDecimal(lhs, CultureInfo.InvariantCulture) == Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			}

			return lhs.Equals(rhs);
		}

		// ---- helpers ----

		private static string AsString(object value)
		{
			if (value == null) return string.Empty;
			if (value is float) return ((float)value).ToString(CultureInfo.InvariantCulture);
			if (value is double) return ((double)value).ToString(CultureInfo.InvariantCulture);
			IFormattable formattable = value as IFormattable;
			if (formattable != null) return formattable.ToString(null, CultureInfo.InvariantCulture);
			return value.ToString();
		}

		private static bool IsNumericType(Type t)
		{
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return !t.IsEnum;
				default:
					return false;
			}
		}

		internal static bool IsNumeric(object value)
		{
			return value != null && IsNumericType(value.GetType());
		}

		private static bool IsIntegral(object value)
		{
			if (value is char) return true;
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					return true;
				default:
					return false;
			}
		}

		private static long ToInt64Truncating(object value)
		{
			if (value is float) return (long)(float)value;
			if (value is double) return (long)(double)value;
			if (value is decimal) return (long)decimal.Truncate((decimal)value);
			return Convert.ToInt64(value, CultureInfo.InvariantCulture);
		}

		// Floating values going to an integral type are truncated, as a cast would do.
		private static object ConvertNumber(object value, Type target)
		{
			if (value is bool) value = ((bool)value) ? 1 : 0;
			if (value.GetType().IsEnum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
			TypeCode code = Type.GetTypeCode(target);
			bool targetIntegral = code != TypeCode.Single && code != TypeCode.Double && code != TypeCode.Decimal;
			if (targetIntegral)
			{
				if (value is float) value = Math.Truncate((double)(float)value);
				else if (value is double) value = Math.Truncate((double)value);
				else if (value is decimal) value = decimal.Truncate((decimal)value);
			}
			return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}

		private static MethodInfo FindConversion(Type from, Type to)
		{
			MethodInfo found = FindConversionIn(from, from, to, "op_Implicit");
			if (found == null) found = FindConversionIn(to, from, to, "op_Implicit");
			if (found == null) found = FindConversionIn(from, from, to, "op_Explicit");
			if (found == null) found = FindConversionIn(to, from, to, "op_Explicit");
			return found;
		}

		private static MethodInfo FindConversionIn(Type holder, Type from, Type to, string name)
		{
			foreach (MethodInfo m in holder.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
			{
				if (m.Name != name || m.ReturnType != to) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m;
			}
			return null;
		}

		private static MethodInfo FindEqualityOperator(object lhs, object rhs)
		{
			MethodInfo found = null;
			if (lhs != null) found = FindEqualityIn(lhs.GetType(), lhs, rhs);
			if (found == null && rhs != null) found = FindEqualityIn(rhs.GetType(), lhs, rhs);
			return found;
		}

		private static MethodInfo FindEqualityIn(Type holder, object lhs, object rhs)
		{
			if (holder.IsPrimitive || holder == typeof(string) || holder == typeof(decimal)) return null;
			foreach (MethodInfo m in holder.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
			{
				if (m.Name != "op_Equality" || m.ReturnType != typeof(bool)) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 2 && Accepts(ps[0].ParameterType, lhs) && Accepts(ps[1].ParameterType, rhs)) return m;
			}
			return null;
		}

		private static bool Accepts(Type parameterType, object value)
		{
			if (value == null) return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
			return parameterType.IsInstanceOfType(value);
		}
	}
}

namespace UnityScript
{
	// The namespace the converted scripts import with `using UnityScript;`; the runtime types live
	// in UnityScript.Lang below.
}

namespace UnityScript.Lang
{
	/// <summary>
	/// UnityScript's dynamic Array: a growable list of object. Setting `length` grows it with
	/// nulls or cuts it short; reading or writing past the end throws.
	/// </summary>
	public class Array : IList, Boo.Lang.Runtime.ICoercible
	{
		private readonly List<object> items = new List<object>();

		public Array()
		{
		}

		public Array(params object[] values)
		{
			if (values != null) items.AddRange(values);
		}

		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException("value", "length cannot be negative");
				if (value < items.Count) items.RemoveRange(value, items.Count - value);
				while (items.Count < value) items.Add(null);
			}
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		/// <summary>Appends a value at the end.</summary>
		public void Add(object value)
		{
			items.Add(value);
		}

		/// <summary>Appends a value at the end and returns the new length.</summary>
		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		/// <summary>Removes and returns the last value.</summary>
		public object Pop()
		{
			if (items.Count == 0) throw new InvalidOperationException("Pop on an empty Array");
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}

		/// <summary>Removes and returns the first value.</summary>
		public object Shift()
		{
			if (items.Count == 0) throw new InvalidOperationException("Shift on an empty Array");
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public void Clear()
		{
			items.Clear();
		}

		/// <summary>A built-in array of the given element type holding the values.</summary>
		public System.Array ToBuiltin(Type elementType)
		{
			System.Array result = System.Array.CreateInstance(elementType, items.Count);
			for (int i = 0; i < items.Count; i++)
				result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(items[i], elementType), i);
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public override string ToString()
		{
			string[] parts = new string[items.Count];
			for (int i = 0; i < items.Count; i++) parts[i] = items[i] == null ? "null" : items[i].ToString();
			return string.Join(",", parts);
		}

		object Boo.Lang.Runtime.ICoercible.Coerce(Type to)
		{
			if (to.IsArray && to.GetArrayRank() == 1) return ToBuiltin(to.GetElementType());
			return this;
		}

		// ---- IList ----
		int ICollection.Count { get { return items.Count; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return ((ICollection)items).SyncRoot; } }
		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		int IList.Add(object value) { items.Add(value); return items.Count - 1; }
		bool IList.Contains(object value) { return items.Contains(value); }
		int IList.IndexOf(object value) { return items.IndexOf(value); }
		void IList.Insert(int index, object value) { items.Insert(index, value); }
		void IList.Remove(object value) { items.Remove(value); }
		void ICollection.CopyTo(System.Array array, int index) { ((ICollection)items).CopyTo(array, index); }
	}

	/// <summary>
	/// What a converted UnityScript `for (x in obj)` loop calls: GetEnumerator(obj) to walk the
	/// collection (a Transform's children, or any IEnumerable), and Update(enumerator, x) to write
	/// the loop variable back into a built-in array or a UnityScript Array (the only collections
	/// whose elements a loop can replace; for the others it does nothing).
	/// </summary>
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();

			UnityEngine.Transform transform = obj as UnityEngine.Transform;
			if ((object)transform != null) return new ChildEnumerator(transform);

			if (obj is System.Array || obj is Array) return new ListUpdateableEnumerator((IList)obj);

			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable != null) return enumerable.GetEnumerator();

			IEnumerator enumerator = obj as IEnumerator;
			if (enumerator != null) return enumerator;

			throw new ArgumentException("Cannot enumerate a value of type " + obj.GetType().FullName, "obj");
		}

		public static void Update(IEnumerator e, object newValue)
		{
			ListUpdateableEnumerator updateable = e as ListUpdateableEnumerator;
			if (updateable != null) updateable.Update(newValue);
		}

		/// <summary>The children of a Transform in order, read live as Unity's Transform enumerator does.</summary>
		private sealed class ChildEnumerator : IEnumerator
		{
			private readonly UnityEngine.Transform parent;
			private int index = -1;

			public ChildEnumerator(UnityEngine.Transform parent)
			{
				this.parent = parent;
			}

			public object Current
			{
				get { return parent.GetChild(index); }
			}

			public bool MoveNext()
			{
				index++;
				return index < parent.childCount;
			}

			public void Reset()
			{
				index = -1;
			}
		}

		/// <summary>Walks a list by index so the current element can be replaced.</summary>
		private sealed class ListUpdateableEnumerator : IEnumerator
		{
			private readonly IList list;
			private int index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				index++;
				return index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Update(object newValue)
			{
				if (index < 0 || index >= list.Count) return;
				object old = list[index];
				if (ReferenceEquals(old, newValue) || (old != null && old.GetType().IsValueType && old.Equals(newValue))) return;
				Type elementType = list.GetType().IsArray ? list.GetType().GetElementType() : typeof(object);
				list[index] = Boo.Lang.Runtime.RuntimeServices.Coerce(newValue, elementType);
			}
		}
	}

	/// <summary>UnityScript's global functions.</summary>
	public static class UnityBuiltins
	{
		// ManagePlatform: parseFloat(Screen.width), parseFloat(Screen.height).
		public static float parseFloat(int value)
		{
			return (float)value;
		}

		public static float parseFloat(float value)
		{
			return value;
		}

		public static float parseFloat(double value)
		{
			return (float)value;
		}

		/// <summary>The number at the start of the text (after spaces); NaN when there is none.</summary>
		public static float parseFloat(string value)
		{
			if (value == null) return float.NaN;
			string s = value.Trim();
			float result;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) return result;
			// Longest leading part that parses, as JavaScript's parseFloat reads "12.5px".
			for (int end = s.Length - 1; end > 0; end--)
			{
				if (float.TryParse(s.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out result)) return result;
			}
			return float.NaN;
		}
	}
}
