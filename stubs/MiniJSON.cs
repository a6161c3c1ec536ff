// Stand-in for MiniJSON: hands the parsing on to System.Text.Json and returns plain objects: objects as
// Dictionary<string, object>, arrays as List<object>, strings, numbers (long or double), bools and null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON {
    public static class Json {
        public static object Deserialize(string json) {
            using (JsonDocument document = JsonDocument.Parse(json)) {
                return Plain(document.RootElement);
            }
        }

        static object Plain(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Plain(p.Value);
                    return dict;
                case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
