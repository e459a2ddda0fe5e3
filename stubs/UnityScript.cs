// Stand-in for UnityScript's runtime (Boo.Lang and UnityScript.Lang): a small working replacement
// with only the late-bound calls and the Array type that the scripts in src/ use, done by
// reflection. It is not the language's own runtime.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Writes the public field or property of that name.</summary>
		public static void SetProperty(object target, string name, object value)
		{
			FieldInfo field = target.GetType().GetField(name);
			if (field != null)
			{
				field.SetValue(target, Convert.ChangeType(value, field.FieldType));
				return;
			}
			PropertyInfo property = target.GetType().GetProperty(name);
			property.SetValue(target, Convert.ChangeType(value, property.PropertyType));
		}

		public static object InvokeBinaryOperator(string operatorName, object left, object right)
		{
			if (operatorName != "op_Addition")
				throw new NotSupportedException(operatorName);
			if (left is int a && right is int b)
				return a + b;
			return Convert.ToDouble(left) + Convert.ToDouble(right);
		}

		public static int UnboxInt32(object value) => Convert.ToInt32(value);
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		/// <summary>Reads the public field or property of that name.</summary>
		public static object GetProperty(object target, string name)
		{
			FieldInfo field = target.GetType().GetField(name);
			return field != null ? field.GetValue(target) : target.GetType().GetProperty(name).GetValue(target);
		}
	}

	public class Array
	{
		readonly System.Array items;

		Array(System.Array items) { this.items = items; }

		public static implicit operator Array(System.Array items) => new Array(items);

		public int length => items.Length;

		public object this[int index] => items.GetValue(index);
	}
}
