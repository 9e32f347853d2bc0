// Stand-in for the JSONParse plugin's json class, written from the game's calls. Parsing and
// printing are handed on to System.Text.Json. A missing field reads as null, or 0 as a number;
// a number written as a string reads as that number.
using System.Globalization;
using System.Text.Json.Nodes;

public class json
{
	readonly JsonNode node;

	json(JsonNode node) { this.node = node; }

	public static json fromString(string text) => new json(JsonNode.Parse(text));

	JsonNode Field(string key) => node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode value) ? value : null;

	public bool has(string key) => node is JsonObject o && o.ContainsKey(key);

	public string getString(string key) =>
		Field(key) is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : null;

	public double getNumber(string key)
	{
		if (!(Field(key) is JsonValue v))
			return 0;
		if (v.TryGetValue(out double d))
			return d;
		return v.TryGetValue(out string s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
	}

	public json getArray(string key) => Field(key) is JsonArray a ? new json(a) : null;

	public json getObject(string key) => Field(key) is JsonObject o ? new json(o) : null;

	public json getObject(int index) => new json(node.AsArray()[index]);

	public int length() => node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0;

	public string stringify() => node.ToJsonString();
}
