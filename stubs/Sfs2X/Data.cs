// Stand-in for the SmartFoxServer 2X client API: typed SFSObject / SFSArray and their wire codec (its format at "Wire codec" below).
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// Only some of the SmartFox 2X ISFSObject members are declared here; methods such as
	/// GetUtfString, GetDouble and PutFloat are not part of this stub.
	/// </summary>
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		string[] GetKeys();
		bool GetBool(string key);
		int GetInt(string key);
		long GetLong(string key);
		float GetFloat(string key);
		string GetText(string key);
		ISFSArray GetSFSArray(string key);
		ISFSObject GetSFSObject(string key);
		void PutBool(string key, bool val);
		void PutInt(string key, int val);
		void PutLong(string key, long val);
		void PutText(string key, string val);
		void PutUtfString(string key, string val);
		void PutSFSArray(string key, ISFSArray val);
	}

	public interface ISFSArray : IEnumerable
	{
		int Count { get; }
		void AddSFSObject(ISFSObject val);
		ISFSObject GetSFSObject(int index);
	}

	public class SFSObject : ISFSObject
	{
		readonly List<string> keys = new List<string>();
		readonly Dictionary<string, (string t, object v)> data = new Dictionary<string, (string t, object v)>();

		internal void Put(string key, string t, object v)
		{
			if (!data.ContainsKey(key)) keys.Add(key);
			data[key] = (t, v);
		}

		// Value of the key when it holds one of the given types; default when the key is missing or null.
		T Get<T>(string key, params string[] types)
		{
			if (!data.TryGetValue(key, out var e) || e.t == "null") return default(T);
			if (Array.IndexOf(types, e.t) < 0) throw new InvalidCastException("SFSObject key '" + key + "' holds a " + e.t + ", not a " + types[0]);
			return (T)e.v;
		}

		public bool ContainsKey(string key) { return data.ContainsKey(key); }
		public string[] GetKeys() { return keys.ToArray(); }
		public bool GetBool(string key) { return Get<bool>(key, "bool"); }
		public int GetInt(string key) { return Get<int>(key, "int"); }
		public long GetLong(string key) { return Get<long>(key, "long"); }
		public float GetFloat(string key) { return Get<float>(key, "float"); }
		public string GetText(string key) { return Get<string>(key, "text", "utf"); }
		public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key, "arr"); }
		public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key, "obj"); }
		public void PutBool(string key, bool val) { Put(key, "bool", val); }
		public void PutInt(string key, int val) { Put(key, "int", val); }
		public void PutLong(string key, long val) { Put(key, "long", val); }
		public void PutText(string key, string val) { Put(key, "text", val); }
		public void PutUtfString(string key, string val) { Put(key, "utf", val); }
		public void PutSFSArray(string key, ISFSArray val) { Put(key, "arr", val); }

		// Wire codec: {"key": {"t": type, "v": value}, ...}
		internal static void Write(JsonWriter w, ISFSObject obj)
		{
			var o = (SFSObject)obj;
			w.WriteObjectStart();
			foreach (string k in o.keys)
			{
				w.WritePropertyName(k);
				WriteValue(w, o.data[k].t, o.data[k].v);
			}
			w.WriteObjectEnd();
		}

		internal static SFSObject Read(JsonData d)
		{
			var o = new SFSObject();
			foreach (string k in d.Keys)
			{
				var (t, v) = ReadValue(d[k]);
				o.Put(k, t, v);
			}
			return o;
		}

		internal static void WriteValue(JsonWriter w, string t, object v)
		{
			w.WriteObjectStart();
			w.WritePropertyName("t");
			w.Write(t);
			w.WritePropertyName("v");
			if (v == null) w.Write((string)null);
			else switch (t)
			{
				case "bool": w.Write((bool)v); break;
				case "byte": case "short": case "int": w.Write(Convert.ToInt32(v)); break;
				case "long": w.Write((long)v); break;
				case "float": case "double": w.Write(Convert.ToDouble(v)); break;
				case "utf": case "text": w.Write((string)v); break;
				case "obj": Write(w, (ISFSObject)v); break;
				case "arr": SFSArray.Write(w, (ISFSArray)v); break;
				default: throw new FormatException("unknown SFS type " + t);
			}
			w.WriteObjectEnd();
		}

		internal static (string t, object v) ReadValue(JsonData e)
		{
			string t = (string)e["t"];
			JsonData v = e.ContainsKey("v") ? e["v"] : null;
			if (v == null || t == "null") return (t, null);
			switch (t)
			{
				case "bool": return (t, (bool)v);
				case "byte": return (t, (byte)Long(v));
				case "short": return (t, (short)Long(v));
				case "int": return (t, (int)Long(v));
				case "long": return (t, Long(v));
				case "float": return (t, (float)Double(v));
				case "double": return (t, Double(v));
				case "utf": case "text": return (t, (string)v);
				case "obj": return (t, Read(v));
				case "arr": return (t, SFSArray.Read(v));
				default: throw new FormatException("unknown SFS type " + t);
			}
		}

		static long Long(JsonData v) { return v.IsInt ? (int)v : (long)v; }
		static double Double(JsonData v) { return v.IsDouble ? (double)v : Long(v); }
	}

	public class SFSArray : ISFSArray
	{
		readonly List<(string t, object v)> items = new List<(string t, object v)>();

		public int Count { get { return items.Count; } }
		public void AddSFSObject(ISFSObject val) { items.Add(("obj", val)); }

		public ISFSObject GetSFSObject(int index)
		{
			var e = items[index];
			if (e.t != "obj" && e.t != "null") throw new InvalidCastException("SFSArray element " + index + " is a " + e.t + ", not an obj");
			return (ISFSObject)e.v;
		}

		public IEnumerator GetEnumerator()
		{
			foreach (var e in items) yield return e.v;
		}

		internal static void Write(JsonWriter w, ISFSArray arr)
		{
			w.WriteArrayStart();
			foreach (var e in ((SFSArray)arr).items) SFSObject.WriteValue(w, e.t, e.v);
			w.WriteArrayEnd();
		}

		internal static SFSArray Read(JsonData d)
		{
			var a = new SFSArray();
			for (int i = 0; i < d.Count; i++) a.items.Add(SFSObject.ReadValue(d[i]));
			return a;
		}
	}
}
