// Stand-in for the game server: the typed SFSObject codec of the wire format (one JSON object a line,
// each value tagged with its type), written with the LitJson package.
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace GameServer
{
	class SfsVal
	{
		public string T;
		public object V;

		public SfsVal(string t, object v) { T = t; V = v; }

		public static SfsVal FromJson(JsonData tv)
		{
			string t = (string)tv["t"];
			JsonData v = tv.ContainsKey("v") ? tv["v"] : null;
			switch (t)
			{
				case "obj": return new SfsVal(t, SfsObject.FromJson(v));
				case "arr": return new SfsVal(t, SfsArray.FromJson(v));
				default: return new SfsVal(t, Plain(v));
			}
		}

		static object Plain(JsonData v)
		{
			if (v == null) return null;
			if (v.IsBoolean) return (bool)v;
			if (v.IsInt) return (long)(int)v;
			if (v.IsLong) return (long)v;
			if (v.IsDouble) return (double)v;
			if (v.IsString) return (string)v;
			return null;
		}

		public void Write(JsonWriter w)
		{
			w.WriteObjectStart();
			w.WritePropertyName("t");
			w.Write(T);
			w.WritePropertyName("v");
			switch (T)
			{
				case "null": w.Write((string)null); break;
				case "bool": w.Write((bool)V); break;
				case "int": w.Write((int)V); break;
				case "long": w.Write((long)V); break;
				case "float": w.Write((double)(float)V); break;
				case "utf":
				case "text": w.Write((string)V); break;
				case "obj": ((SfsObject)V).Write(w); break;
				case "arr": ((SfsArray)V).Write(w); break;
			}
			w.WriteObjectEnd();
		}
	}

	class SfsObject
	{
		readonly List<KeyValuePair<string, SfsVal>> items = new List<KeyValuePair<string, SfsVal>>();

		SfsObject Put(string key, string t, object v)
		{
			items.RemoveAll(kv => kv.Key == key);
			items.Add(new KeyValuePair<string, SfsVal>(key, new SfsVal(t, v)));
			return this;
		}

		public SfsObject PutInt(string key, int v) { return Put(key, "int", v); }
		public SfsObject PutLong(string key, long v) { return Put(key, "long", v); }
		public SfsObject PutBool(string key, bool v) { return Put(key, "bool", v); }
		public SfsObject PutFloat(string key, float v) { return Put(key, "float", v); }
		public SfsObject PutText(string key, string v) { return Put(key, "text", v); }
		public SfsObject PutObj(string key, SfsObject v) { return Put(key, "obj", v); }
		public SfsObject PutArr(string key, SfsArray v) { return Put(key, "arr", v); }

		SfsVal Get(string key)
		{
			foreach (var kv in items) if (kv.Key == key) return kv.Value;
			return null;
		}

		// The server reads leniently: any number for a number, either string type for a string.
		public long GetNum(string key)
		{
			SfsVal v = Get(key);
			if (v == null || v.V == null) return 0;
			if (v.V is long l) return l;
			if (v.V is double d) return (long)d;
			if (v.V is string s && long.TryParse(s, out long p)) return p;
			return 0;
		}

		public string GetStr(string key) { return Get(key)?.V as string; }
		public bool GetBool(string key) { return Get(key)?.V is bool b && b; }
		public SfsArray GetArr(string key) { return Get(key)?.V as SfsArray; }

		public static SfsObject FromJson(JsonData jd)
		{
			SfsObject o = new SfsObject();
			if (jd == null || !jd.IsObject) return o;
			foreach (string key in jd.Keys) o.items.Add(new KeyValuePair<string, SfsVal>(key, SfsVal.FromJson(jd[key])));
			return o;
		}

		public void Write(JsonWriter w)
		{
			w.WriteObjectStart();
			foreach (var kv in items)
			{
				w.WritePropertyName(kv.Key);
				kv.Value.Write(w);
			}
			w.WriteObjectEnd();
		}
	}

	class SfsArray
	{
		public readonly List<SfsVal> Items = new List<SfsVal>();

		public SfsArray AddObj(SfsObject o) { Items.Add(new SfsVal("obj", o)); return this; }

		public static SfsArray FromJson(JsonData jd)
		{
			SfsArray a = new SfsArray();
			if (jd == null || !jd.IsArray) return a;
			for (int i = 0; i < jd.Count; i++) a.Items.Add(SfsVal.FromJson(jd[i]));
			return a;
		}

		public void Write(JsonWriter w)
		{
			w.WriteArrayStart();
			foreach (SfsVal v in Items) v.Write(w);
			w.WriteArrayEnd();
		}
	}

	static class Json
	{
		// Writes one JSON object; body writes its properties.
		public static string Obj(Action<JsonWriter> body)
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter w = new JsonWriter(sb);
			w.WriteObjectStart();
			body(w);
			w.WriteObjectEnd();
			return sb.ToString();
		}

		public static void Prop(JsonWriter w, string name, string v) { w.WritePropertyName(name); w.Write(v); }
		public static void Prop(JsonWriter w, string name, int v) { w.WritePropertyName(name); w.Write(v); }
		public static void Prop(JsonWriter w, string name, bool v) { w.WritePropertyName(name); w.Write(v); }
		public static void Prop(JsonWriter w, string name, double v) { w.WritePropertyName(name); w.Write(v); }
	}
}
