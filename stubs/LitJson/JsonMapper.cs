// LitJson replacement for the game's scripts: written from their calls; parsing handed on to System.Text.Json.
// JsonMapper: turns JSON text into a JsonData tree.

using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        /// <summary>
        /// Parses JSON text. Empty text (an unset PlayerPrefs string) gives null; malformed text
        /// throws System.Text.Json.JsonException.
        /// </summary>
        public static JsonData ToObject(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;

            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Build(doc.RootElement);
            }
        }

        private static JsonData Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonData obj = new JsonData(JsonType.Object);
                    foreach (JsonProperty p in e.EnumerateObject())
                        obj[p.Name] = Build(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonData arr = new JsonData(JsonType.Array);
                    foreach (JsonElement item in e.EnumerateArray())
                        arr.Append(Build(item));
                    return arr;
                case JsonValueKind.String:
                    return new JsonData(e.GetString());
                case JsonValueKind.Number:
                    int i;
                    long l;
                    if (e.TryGetInt32(out i))
                        return new JsonData(i);
                    if (e.TryGetInt64(out l))
                        return new JsonData(l);
                    return new JsonData(e.GetDouble());
                case JsonValueKind.True:
                    return new JsonData(true);
                case JsonValueKind.False:
                    return new JsonData(false);
                default:
                    return null;
            }
        }
    }
}
