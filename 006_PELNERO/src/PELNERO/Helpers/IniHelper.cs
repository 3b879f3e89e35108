using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PELNERO.Helpers
{
    /// <summary>
    /// Writes key=value settings files such as the global settings file.
    /// </summary>
    public static class IniHelper
    {
        /// <summary>
        /// Writes the key with its value into the file, creating the file if needed and replacing the
        /// key's line when it is already there.
        /// </summary>
        public static void IniWriteValue(string path, string key, string value)
        {
            var lines = File.Exists(path) ? File.ReadAllLines(path).Where(line => !line.StartsWith(key + "=")).ToList() : new List<string>();
            lines.Add(key + "=" + value);
            File.WriteAllLines(path, lines);
        }
    }
}
