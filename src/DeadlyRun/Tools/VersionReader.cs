/*
 * Loads the build's version time once from a text resource into a static property, which stays at
 * its default until LoadVersion succeeds.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace DeadlyRun.Tools
{
    /// <summary>
    /// Reads the build's version date from Resources/version.txt (e.g. "2017-08-14 16:30").
    /// </summary>
    public static class VersionReader
    {
        public static DateTime CurrentVersionDateTime { get; private set; }

        public static void LoadVersion()
        {
            var version = Resources.Load<TextAsset>("version");
            // A missing resource is logged and leaves CurrentVersionDateTime at DateTime.MinValue.
            if (version == null)
            {
                Debug.LogError("No version file in Resources");
                return;
            }

            // Trim drops a trailing newline; the invariant culture parses alike on every device
            // locale, and unparsable text throws.
            CurrentVersionDateTime = DateTime.Parse(version.text.Trim(), CultureInfo.InvariantCulture);
        }
    }
}
