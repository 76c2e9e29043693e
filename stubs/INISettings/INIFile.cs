// Replacement of the outside library INISettings: only the members that Configuracion calls.
// The file is read once, when the object is created, by the package ini-parser-netstandard.
using System.IO;
using System.Linq;
using IniParser;
using IniParser.Model;

namespace INISettings
{
    public class INIFile
    {
        private IniData _datos;

        /// <summary>
        /// A missing file reads as a file with no sections.
        /// </summary>
        public INIFile(string path)
        {
            _datos = File.Exists(path) ? new FileIniDataParser().ReadFile(path) : new IniData();
        }

        public string[] getSectionNames()
        {
            return _datos.Sections.Select(s => s.SectionName).ToArray();
        }

        /// <summary>
        /// A missing section or key gives defaultValue.
        /// </summary>
        public string getValue(string section, string key, string defaultValue)
        {
            if (!_datos.Sections.ContainsSection(section) || !_datos[section].ContainsKey(key))
            {
                return defaultValue;
            }
            return _datos[section][key];
        }
    }
}
