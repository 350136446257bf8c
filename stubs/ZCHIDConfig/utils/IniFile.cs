// Stand-in for the reader maker's library ZCHIDConfig: reads .ini files.
namespace ZCHIDConfig.utils
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public static class IniFile
    {
        /// <summary>Each key=value line with its [section]; blank lines and ; or # comments are skipped.</summary>
        public static IEnumerable<(string Section, string Key, string Value)> Read(string path)
        {
            string section = null;
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                {
                    continue;
                }

                if (line[0] == '[' && line[^1] == ']')
                {
                    section = line[1..^1].Trim();
                    continue;
                }

                var equals = line.IndexOf('=');
                if (section == null || equals <= 0)
                {
                    throw new FormatException($"Not an ini line: {line}");
                }

                yield return (section, line[..equals].Trim(), line[(equals + 1)..].Trim());
            }
        }
    }
}
