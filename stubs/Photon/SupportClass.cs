// Stands in for the Photon client library's ExitGames.Client.Photon.SupportClass: its dictionary printer.
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public static class SupportClass
    {
        /// <summary>Lists the entries as {key=value, ...}; nested dictionaries are listed the same way, and
        /// includeTypes puts the type name before each key and value, as in (String)name=(Int32)4.</summary>
        public static string DictionaryToString(IDictionary dictionary, bool includeTypes)
        {
            if (dictionary == null)
            {
                return "null";
            }

            var entries = new List<string>();
            foreach (DictionaryEntry entry in dictionary)
            {
                var value = entry.Value is IDictionary inner ? DictionaryToString(inner, includeTypes) : entry.Value?.ToString() ?? "null";
                entries.Add(includeTypes
                    ? $"({entry.Key.GetType().Name}){entry.Key}=({entry.Value?.GetType().Name ?? "Object"}){value}"
                    : $"{entry.Key}={value}");
            }

            return "{" + string.Join(", ", entries) + "}";
        }
    }
}
