/*
 * Reads the key=value lines of the "Localization" text resource into a dictionary the first time
 * Instance is used, and Get looks keys up there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DeadShell.Client
{
    /// <summary>
    /// Strings of the game from the key=value text resource "Localization".
    /// </summary>
    public class LocalizationManager
    {
        private static LocalizationManager instance;
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        private LocalizationManager()
        {
            foreach (string line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
            {
                int i = line.IndexOf('=');
                // Lines without '=' or starting with it are skipped; a repeated key keeps its last
                // value.
                if (i > 0)
                {
                    // Trim also strips the '\r' of CRLF lines, so " a = b\r" stores key "a" with
                    // value "b".
                    strings[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
        }

        public static LocalizationManager Instance
        {
            get { return instance ?? (instance = new LocalizationManager()); }
        }

        /// <summary>
        /// A missing key comes back as itself.
        /// </summary>
        public string Get(string key)
        {
            string value;
            return strings.TryGetValue(key, out value) ? value : key;
        }
    }
}
