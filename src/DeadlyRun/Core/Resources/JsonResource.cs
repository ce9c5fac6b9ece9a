using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace DeadlyRun.Core.Resources
{
    /// <summary>
    /// Reads JSON text assets from Resources.
    /// </summary>
    public static class JsonResource
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            Converters = { new JsonStringEnumConverter() }
        };

        /// <summary>
        /// Path is relative to a Resources folder, without extension. A missing asset throws.
        /// </summary>
        public static T Load<T>(string path)
        {
            var asset = UnityEngine.Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                throw new FileNotFoundException("No text asset in Resources", path);
            }

            return JsonSerializer.Deserialize<T>(asset.text, Options);
        }
    }
}
