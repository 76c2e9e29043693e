/*
 * Reads settings from an INI file named by FileConfiguracion in the process's current working
 * directory, through one INIFile instance created lazily and shared by every member. Callers set
 * Seccion first, because every setting getter reads its key from that section. Each getter queries
 * the loaded INI object again on every access, and ValidateSectionValues requires all five
 * settings to be non-empty. FileIniExists only tests the path and loads nothing.
 */
using System;
using System.IO;
using INISettings;

namespace MiviDex
{
    static class Configuracion
    {
        private static INIFile _iniFile = null;

        private static string _FileConfiguracion = "MiviDex.ini";
        public static string FileConfiguracion
        {
            get { return _FileConfiguracion; }
        }

 
        /// <summary>
        /// Checks the disk directly, so it can run before anything is loaded; the path is rebuilt
        /// from the current directory on each call.
        /// </summary>
        public static bool FileIniExists()
        {
            return File.Exists(getAppPath() + "\\" + _FileConfiguracion);
        }

        /// <summary>
        /// Appends every section name followed by a newline, so sections A and B give "A\nB\n", and
        /// a file with no sections gives an empty string.
        /// </summary>
        public static string GetSecciones()
        {
            confReader();
            string[] nombres = _iniFile.getSectionNames();
            string secciones = "";
            foreach (string nombre in nombres)
            {
                secciones += nombre + "\n";
            }
            return secciones;
        }

        /// <summary>
        /// Uses exact string equality, so the match is case-sensitive.
        /// </summary>
        public static bool ExistSection(string section)
        {
            confReader();
            string[] nombres = _iniFile.getSectionNames();
            foreach (string nombre in nombres)
            {
                if (nombre == section)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ValidateSectionValues()
        {
            // Each property read here does a fresh lookup; a missing key comes back as "" and
            // fails the check.
            if (CertificadoPath == "" || UrlWSAA == "" || UrlWSFEV1 == "" || PathTAXML == "" || PathLogServer == "")
            {
                return false;
            }
            return true;
        }

        #region variables de configuracion

        #region CertificadoPath
        private static string _CertificadoPath = null;
        public static string CertificadoPath
        {
            get
            {
                confReader();
                // The backing field is overwritten on every read, so it holds only the last value
                // returned and is never used as a cache.
                _CertificadoPath = getValue(_Seccion, "CertificadoPath", "");
                return _CertificadoPath;
            }

        }
        #endregion

        #region UrlWSAA
        private static string _UrlWSAA = null;
        public static string UrlWSAA
        {
            get
            {
                confReader();
                _UrlWSAA = getValue(_Seccion, "UrlWSAA", "");
                return _UrlWSAA;
            }

        }
        #endregion

        #region UrlWSFEV1
        private static string _UrlWSFEv1 = null;
        public static string UrlWSFEV1
        {
            get
            {
                confReader();
                _UrlWSFEv1 = getValue(_Seccion, "UrlWSFEV1", "");
                return _UrlWSFEv1;
            }

        }
        #endregion

        #region PathTAXML
        private static string _PathTAXML = null;
        public static string PathTAXML
        {
            get
            {
                confReader();
                _PathTAXML = getValue(_Seccion, "PathTAXML", "");
                return _PathTAXML;
            }

        }
        #endregion

        #region PathLogServer
        private static string _PathLogServer = null;
        public static string PathLogServer
        {
            get
            {
                confReader();
                _PathLogServer = getValue(_Seccion, "PathLogServer", "");
                return _PathLogServer;
            }
        }
        #endregion

        #endregion

        private static string _AppPath = null;
        public static string getAppPath()
        {
            // Uses the working directory, not the executable's folder, so the INI file is looked
            // up wherever the process was started.
            _AppPath = Environment.CurrentDirectory;
            return _AppPath;
        }

        //Chequeamos si el archivo de configuracion esta en lal memoria
        private static void confReader()
        {
            //Si las variables no estan en memoria leemos el archivo ini.
            if (_iniFile == null)
            {
                // Created once and never reset, so later changes to the current directory do not
                // move it to another path.
                _iniFile = new INIFile(getAppPath() + "\\" + _FileConfiguracion);
            }
        }

        //obtenemos el valor de cada variable de configuracion
        private static string getValue(string section, string key, string defaultValue)
        {
            confReader();
            return _iniFile.getValue(section, key, defaultValue);
        }

        /// <summary>
        /// Set this before reading any setting, since every getter passes it as the section name.
        /// </summary>
        private static string _Seccion = "";

        public static string Seccion
        {
            get { return _Seccion; }
            set { _Seccion = value; }
        }
    }
}
