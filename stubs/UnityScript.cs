// Stand-in for the Unity engine's script runtime: UnityScript.Lang.
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public int length => items.Count;
		public void Push(object value) => items.Add(value);
		/// <summary>
		/// The indexer only reads here; UnityScript's Array indexer can also assign.
		/// </summary>
		public object this[int index] => items[index];
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value, CultureInfo.InvariantCulture);
		public static float parseFloat(string value) => float.Parse(value, CultureInfo.InvariantCulture);
	}
}
