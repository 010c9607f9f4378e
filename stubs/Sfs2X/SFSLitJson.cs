// Stand-in for the SmartFoxServer 2X client API's JSON reader (SFSLitJson): hands every call on to the LitJson package.
namespace SFSLitJson
{
	public static class JsonMapper
	{
		public static JsonData ToObject(string json) { return JsonData.Wrap(LitJson.JsonMapper.ToObject(json)); }
	}

	// A view of a LitJson.JsonData: its elements are views too, its casts are LitJson's.
	public class JsonData
	{
		readonly LitJson.JsonData data;

		JsonData(LitJson.JsonData data) { this.data = data; }

		internal static JsonData Wrap(LitJson.JsonData data) { return data == null ? null : new JsonData(data); }

		public JsonData this[string key] { get { return Wrap(data[key]); } }
		public JsonData this[int index] { get { return Wrap(data[index]); } }
		public int Count { get { return data.Count; } }

		public static explicit operator bool(JsonData d) { return (bool)d.data; }
		public static explicit operator int(JsonData d) { return (int)d.data; }
		public static explicit operator double(JsonData d) { return (double)d.data; }
		public static explicit operator string(JsonData d) { return (string)d.data; }
	}
}
