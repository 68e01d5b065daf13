/*
 * Holds an INI file in memory as a map from section name to a map of key to value. Load merges a
 * file's lines into that map, GetValue reads with a fallback, and SetValue adds or overwrites.
 * Save rewrites the whole file at the path given to the constructor, and Load does not use that
 * path.
 */
using System.Collections.Generic;
using System.IO;

namespace Belote
{
    /// <summary>
    /// A file of [section] headers and key=value lines.
    /// </summary>
    class IniFile
    {
        private string chemin;
        private Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

        public IniFile(string path)
        {
            chemin = path;
        }

        public void Load(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            // Stays null until the first header, so key=value lines that come before any [section]
            // are dropped.
            string section = null;
            foreach (string ligne in File.ReadAllLines(path))
            {
                string l = ligne.Trim();
                // Splitting at the first '=' keeps any later ones in the value, so "a=b=c" gives
                // key "a" and value "b=c". The check egal > 0 drops lines with an empty key or no
                // '='.
                int egal = l.IndexOf('=');
                if (l.StartsWith("[") && l.EndsWith("]"))
                {
                    section = l.Substring(1, l.Length - 2).Trim();
                    AddSection(section);
                }
                else if (section != null && egal > 0)
                {
                    SetValue(section, l.Substring(0, egal).Trim(), l.Substring(egal + 1).Trim());
                }
            }
        }

        public string GetValue(string section, string key, string defaultValue)
        {
            string valeur;
            if (sections.ContainsKey(section) && sections[section].TryGetValue(key, out valeur))
            {
                return valeur;
            }
            return defaultValue;
        }

        public void AddSection(string section)
        {
            if (!sections.ContainsKey(section))
            {
                sections[section] = new Dictionary<string, string>();
            }
        }

        public void SetValue(string section, string key, string value)
        {
            AddSection(section);
            sections[section][key] = value;
        }

        public void Save()
        {
            // A StreamWriter opened on a path replaces any existing file, so keys that were never
            // loaded or set are lost. Sections are written in the order the dictionary enumerates
            // them.
            using (StreamWriter fichier = new StreamWriter(chemin))
            {
                foreach (KeyValuePair<string, Dictionary<string, string>> section in sections)
                {
                    fichier.WriteLine("[" + section.Key + "]");
                    foreach (KeyValuePair<string, string> valeur in section.Value)
                    {
                        fichier.WriteLine(valeur.Key + "=" + valeur.Value);
                    }
                }
            }
        }
    }
}
