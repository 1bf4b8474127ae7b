// Stand-in for ExitGames.Client.Photon.Hashtable (Photon's property table; plain .NET replacement):
// a Dictionary<object, object> whose indexer gives null for a missing key.
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }

		public Hashtable(int capacity) : base(capacity) { }

		/// <summary>The value of the key, or null when the key is missing.</summary>
		public new object this[object key]
		{
			get
			{
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}

		public object Clone()
		{
			Hashtable copy = new Hashtable(Count);
			foreach (KeyValuePair<object, object> pair in this) copy.Add(pair.Key, pair.Value);
			return copy;
		}

		public override string ToString()
		{
			StringBuilder text = new StringBuilder("{");
			foreach (KeyValuePair<object, object> pair in this)
			{
				if (text.Length > 1) text.Append(", ");
				text.Append("(").Append(pair.Key == null ? "null" : pair.Key.GetType().Name).Append(")").Append(pair.Key);
				text.Append("=(").Append(pair.Value == null ? "null" : pair.Value.GetType().Name).Append(")").Append(pair.Value);
			}
			return text.Append("}").ToString();
		}
	}
}
