// Stands in for the Facebook SDK's Facebook.MiniJSON.Json; the parsing is System.Text.Json's.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long (or
        /// double when not whole). Null or invalid JSON gives null.</summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }

            try
            {
                using (var document = JsonDocument.Parse(json))
                {
                    return Convert(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var members = new Dictionary<string, object>();
                    foreach (var member in element.EnumerateObject())
                    {
                        members[member.Name] = Convert(member.Value);
                    }
                    return members;
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    // A whole number too large for a long comes back here as a double, while
                    // MiniJSON keeps any number without a decimal point as a long.
                    return element.TryGetInt64(out var whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
