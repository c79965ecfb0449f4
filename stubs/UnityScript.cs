// Stand-in for the Unity engine's script runtimes: UnityScript.Lang and Boo.Lang.Runtime.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public int length => items.Count;
		public void Push(object value) => items.Add(value);
		public object this[int index] => items[index];
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value, CultureInfo.InvariantCulture);
		public static float parseFloat(string value) => float.Parse(value, CultureInfo.InvariantCulture);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool UnboxBoolean(object value) => (bool)value;
		public static bool ToBool(object value) => value is bool b ? b : value != null;
		public static float UnboxSingle(object value) => Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}
}
