// Stand-in for the JSONObject asset: real JSON through System.Text.Json, written from the game's calls.
using System.Buffers;
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// One JSON value. Objects keep their fields in order (keys and values side by side), arrays their items.
/// Numbers are held as a long in n (a fraction is cut off), as every caller reads them as integers.
/// </summary>
public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public string str;
	public long n;
	public bool b;
	// Field names of an OBJECT (empty for other types); values are in items at the same index.
	public List<string> keys = new List<string>();
	List<JSONObject> items = new List<JSONObject>();

	public JSONObject() { }
	public JSONObject(Type t) { type = t; }

	public bool IsArray { get { return type == Type.ARRAY; } }
	public bool IsNull { get { return type == Type.NULL; } }
	// Items of an ARRAY or fields of an OBJECT; 0 for the other types.
	public int Count { get { return (type == Type.ARRAY || type == Type.OBJECT) ? items.Count : 0; } }

	public JSONObject this[int index] {
		get { return items[index]; }
		set { items[index] = value; }
	}
	public JSONObject this[string index] {
		get { return GetField(index); }
		set { SetField(index, value); }
	}

	// False for a null reference, so "if (jo)" tests that a value was found.
	public static implicit operator bool(JSONObject o) { return (object)o != null; }

	// Parses JSON text; null when the text is empty or not JSON. The depth/excess/strict knobs of the
	// asset are kept for the callers; strict only turns off trailing commas and comments here.
	public static JSONObject Create(string val, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false) {
		if (string.IsNullOrEmpty(val)) return null;
		var opt = new JsonDocumentOptions {
			MaxDepth = 256,
			AllowTrailingCommas = !strict,
			CommentHandling = strict ? JsonCommentHandling.Disallow : JsonCommentHandling.Skip
		};
		try {
			using (JsonDocument doc = JsonDocument.Parse(val, opt)) return FromElement(doc.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	static JSONObject FromElement(JsonElement e) {
		var o = new JSONObject();
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			o.type = Type.OBJECT;
			foreach (JsonProperty p in e.EnumerateObject()) { o.keys.Add(p.Name); o.items.Add(FromElement(p.Value)); }
			break;
		case JsonValueKind.Array:
			o.type = Type.ARRAY;
			foreach (JsonElement i in e.EnumerateArray()) o.items.Add(FromElement(i));
			break;
		case JsonValueKind.String: o.type = Type.STRING; o.str = e.GetString(); break;
		case JsonValueKind.Number:
			o.type = Type.NUMBER;
			long l;
			if (e.TryGetInt64(out l)) o.n = l;
			else {
				// A fraction or a number past long's range: cut to an integer, held at long's ends.
				double d = System.Math.Truncate(e.GetDouble());
				o.n = d >= 9.2233720368547758E18 ? long.MaxValue : d <= -9.2233720368547758E18 ? long.MinValue : (long)d;
			}
			break;
		case JsonValueKind.True: o.type = Type.BOOL; o.b = true; break;
		case JsonValueKind.False: o.type = Type.BOOL; o.b = false; break;
		}
		return o;
	}

	// Appends to an array (a NULL value becomes an empty array first).
	public void Add(JSONObject obj) {
		if (type == Type.NULL) type = Type.ARRAY;
		items.Add(obj ?? new JSONObject());
	}

	// Appends a field (a NULL value becomes an empty object first). A null string is stored as JSON null.
	public void AddField(string name, JSONObject obj) {
		if (type == Type.NULL) type = Type.OBJECT;
		keys.Add(name);
		items.Add(obj ?? new JSONObject());
	}
	public void AddField(string name, string val) { AddField(name, Str(val)); }
	public void AddField(string name, bool val) { AddField(name, Bool(val)); }
	public void AddField(string name, int val) { AddField(name, Num(val)); }
	public void AddField(string name, long val) { AddField(name, Num(val)); }

	// Replaces the named field's value, or adds the field when it is missing.
	public void SetField(string name, JSONObject obj) {
		int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
		if (i < 0) AddField(name, obj);
		else items[i] = obj ?? new JSONObject();
	}
	public void SetField(string name, string val) { SetField(name, Str(val)); }
	public void SetField(string name, bool val) { SetField(name, Bool(val)); }
	public void SetField(string name, int val) { SetField(name, Num(val)); }
	public void SetField(string name, long val) { SetField(name, Num(val)); }

	// The value of the first field with that name; null when missing or when this is not an object.
	public JSONObject GetField(string name) {
		int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
		return i < 0 ? null : items[i];
	}
	public bool HasField(string name) { return type == Type.OBJECT && keys.Contains(name); }

	static JSONObject Str(string s) { return s == null ? new JSONObject() : new JSONObject(Type.STRING) { str = s }; }
	static JSONObject Bool(bool v) { return new JSONObject(Type.BOOL) { b = v }; }
	static JSONObject Num(long v) { return new JSONObject(Type.NUMBER) { n = v }; }

	// Compact JSON. Quotes, backslashes and control characters are escaped; other characters
	// (Japanese text included) are written as they are.
	public override string ToString() {
		var buf = new ArrayBufferWriter<byte>();
		using (var w = new Utf8JsonWriter(buf, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) Write(w);
		return Encoding.UTF8.GetString(buf.WrittenSpan);
	}

	void Write(Utf8JsonWriter w) {
		switch (type) {
		case Type.OBJECT:
			w.WriteStartObject();
			for (int i = 0; i < items.Count; i++) { w.WritePropertyName(keys[i]); items[i].Write(w); }
			w.WriteEndObject();
			break;
		case Type.ARRAY:
			w.WriteStartArray();
			foreach (JSONObject i in items) i.Write(w);
			w.WriteEndArray();
			break;
		case Type.STRING:
			if (str == null) w.WriteNullValue(); else w.WriteStringValue(str);
			break;
		case Type.NUMBER: w.WriteNumberValue(n); break;
		case Type.BOOL: w.WriteBooleanValue(b); break;
		default: w.WriteNullValue(); break;
		}
	}
}
