// Stand-in for the JSONObject library: hands the parsing on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject {
    readonly JsonElement root;

    public JSONObject(string str) {
        root = JsonDocument.Parse(str).RootElement;
    }

    /// <summary>The object's fields; a value that is not a string keeps its JSON text.</summary>
    public Dictionary<string, string> ToDictionary() {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach (JsonProperty p in root.EnumerateObject()) {
            dict[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
        }
        return dict;
    }
}
