/*
 * Looks up Visual Studio install folders in HKLM each time a property is read, with no caching,
 * and derives from each one the path of the extensions.configurationchanged file. A missing key or
 * value gives "", and the ExCn properties pass that "" through instead of building a path.
 */
using Microsoft.Win32;
using System.IO;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    /// <summary>
    /// The IDE folders (Common7\IDE) of the installed Visual Studio versions, "" for a version
    /// that is not installed, and the file each one watches for extension changes.
    /// </summary>
    internal class VSVersions
    {
        /// <summary>
        /// InstallDir already points at the IDE folder; ISVS2K17 instead reads a root folder and
        /// appends Common7\IDE to it.
        /// </summary>
        internal string ISVS2K10 { get { return ReadValue(@"VisualStudio\10.0", "InstallDir"); } }
        internal string ISVS2K12 { get { return ReadValue(@"VisualStudio\11.0", "InstallDir"); } }
        internal string ISVS2K13 { get { return ReadValue(@"VisualStudio\12.0", "InstallDir"); } }
        internal string ISVS2K15 { get { return ReadValue(@"VisualStudio\14.0", "InstallDir"); } }
        internal string ISVS2012Express { get { return ReadValue(@"WDExpress\11.0", "InstallDir"); } }
        internal string ISVS2013Express { get { return ReadValue(@"WDExpress\12.0", "InstallDir"); } }

        internal string ISVS2K17
        {
            get
            {
                // Here the version is a value name under SxS\VS7, not a subkey, and the value
                // holds the install root.
                string dir = ReadValue(@"VisualStudio\SxS\VS7", "15.0");
                return dir == "" ? "" : Path.Combine(dir, @"Common7\IDE");
            }
        }

        internal string ExCnVS2K10 { get { return GetConfigurationChanged(ISVS2K10); } }
        internal string ExCnVS2K12 { get { return GetConfigurationChanged(ISVS2K12); } }
        internal string ExCnVS2K13 { get { return GetConfigurationChanged(ISVS2K13); } }
        internal string ExCnVS2K15 { get { return GetConfigurationChanged(ISVS2K15); } }
        internal string ExCnVS2K17 { get { return GetConfigurationChanged(ISVS2K17); } }

        /// <summary>
        /// Reads from the 32-bit registry view, as Misc does.
        /// </summary>
        private static string ReadValue(string key, string name)
        {
            // On a 64-bit system the Wow6432Node path is spelled out, so VisualStudio\14.0 becomes
            // SOFTWARE\Wow6432Node\Microsoft\VisualStudio\14.0.
            string regkey = (Misc.CheckIf64() ? @"SOFTWARE\Wow6432Node\Microsoft\" : @"SOFTWARE\Microsoft\") + key;
            using (RegistryKey localKey = Registry.LocalMachine.OpenSubKey(regkey, false))
            {
                return localKey == null ? "" : localKey.GetValue(name, "").ToString();
            }
        }

        private static string GetConfigurationChanged(string ideDir)
        {
            // For example, "C:\VS\Common7\IDE" gives
            // "C:\VS\Common7\IDE\Extensions\extensions.configurationchanged".
            return ideDir == "" ? "" : Path.Combine(ideDir, "Extensions", "extensions.configurationchanged");
        }
    }
}
