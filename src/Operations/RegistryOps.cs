/*
 * Reads and writes the program's uninstall entry under HKLM and edits the per-user JavaScript
 * reference groups of Visual Studio. CheckIfInstalled compares the entry's DisplayVersion with the
 * version of the first Product in Globals.ProductXml, so the catalogue must be loaded first.
 * MakeBaseControlPanelEntry writes that same catalogue version back, together with a Licensed
 * value that CheckIfInstalled later reads to tell a full install from an evaluation. The writing
 * methods catch and log their errors, and RemoveUninstallRegistry also returns whether it
 * succeeded.
 */
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Variables;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    /// <summary>
    /// The program's own uninstall entry and the JavaScript IntelliSense references of Visual
    /// Studio.
    /// </summary>
    internal static class RegistryOps
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\VelteNorWijmo";
        /// <summary>
        /// Name of the registry value holding the '|'-separated list of script paths that
        /// UpdateJsIntelliSense edits.
        /// </summary>
        private const string ImplicitWeb = "Implicit (Web)";

        /// <summary>
        /// Compares the installed entry, if any, with the catalogue's version.
        /// </summary>
        internal static void CheckIfInstalled()
        {
            // The key is opened read-only, and a missing key means nothing is installed.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey, false))
            {
                Globals.IsInstalled = key != null;
                // A missing entry leaves Version empty; a missing DisplayVersion value does the
                // same.
                Globals.Version = key == null ? "" : key.GetValue("DisplayVersion", "").ToString();
                if (key == null)
                {
                    Globals.InstallTp = InstallType.NotInstalled;
                }
                else
                {
                    // Both strings must parse as System.Version, and this call is outside any
                    // catch, so an empty or malformed installed version throws here. For example,
                    // installed "4.0.20" against catalogue "4.0.21" compares negative, which gives
                    // OlderVersion.
                    int compared = new Version(Globals.Version).CompareTo(new Version(GetCatalogueVersion()));
                    // When the versions are equal, the stored Licensed value decides the result;
                    // only the exact text "True" counts as a full install.
                    if (compared != 0)
                        Globals.InstallTp = compared < 0 ? InstallType.OlderVersion : InstallType.NewVersion;
                    else
                        Globals.InstallTp = key.GetValue("Licensed", "").ToString() == bool.TrueString ? InstallType.FullSameVersion : InstallType.EvalSameVersion;
                }
            }
            // The entry is written after the key is closed, for example "4.0.20 OlderVersion".
            GlobalOps.AddToLog("Installed version", Globals.Version + " " + Globals.InstallTp);
        }

        /// <summary>
        /// Deletes the uninstall entry; true when it is gone or was never there.
        /// </summary>
        internal static bool RemoveUninstallRegistry()
        {
            try
            {
                // Because throwOnMissingSubKey is false, a missing key is not an error, so a
                // second call also returns true.
                Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
                GlobalOps.AddToLog("Removing uninstall registry", "true");
                return true;
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog("Removing uninstall registry", "false");
                GlobalOps.AddToLog("Exception", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the control panel's entry, or removes it; errors are logged, never thrown.
        /// </summary>
        internal static void MakeBaseControlPanelEntry(bool remove)
        {
            // Removal reuses RemoveUninstallRegistry and ignores its result, because that method
            // already logs the outcome.
            if (remove)
            {
                RemoveUninstallRegistry();
                return;
            }
            try
            {
                // CreateSubKey opens the key when it already exists, so a reinstall overwrites the
                // values in place.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey))
                {
                    key.SetValue("DisplayName", "VelteNor Wijmo");
                    key.SetValue("DisplayVersion", GetCatalogueVersion());
                    key.SetValue("Publisher", "VelteNor");
                    // The copy that Misc.CopyExe makes.
                    key.SetValue("UninstallString", "\"" + Path.Combine(Misc.GetProgramDataPath(), @"Package Cache\{D1B9EAD9-FDA0-4BA3-B6FF-6BCC8B9AFC8C}", "C1WijmoInstaller.exe") + "\" -u");
                    // This is stored as "True" or "False"; CheckIfInstalled compares it with
                    // bool.TrueString.
                    key.SetValue("Licensed", Globals.Licensed.ToString());
                }
                GlobalOps.AddToLog("Making control panel entry", "true");
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog("Making control panel entry", "false");
                GlobalOps.AddToLog("Exception", ex.Message);
            }
        }

        /// <summary>
        /// Adds or removes file in the implicit web reference group of that Visual Studio version;
        /// a version without the key is skipped.
        /// </summary>
        internal static void UpdateJsIntelliSense(string file, string vsVersion, bool add)
        {
            try
            {
                // The key is opened writable under HKCU, and the version forms the path, for
                // example Software\Microsoft\VisualStudio\14.0\...
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey($@"Software\Microsoft\VisualStudio\{vsVersion}\JavaScriptLanguageService\ReferenceGroups", true))
                {
                    if (key == null)
                        return;
                    // Empty pieces are dropped, and file is removed in any letter case, so adding
                    // never duplicates it and removing takes out every copy. For example,
                    // "a.js|B.js" with file "b.js" and add true becomes "a.js|b.js".
                    var paths = key.GetValue(ImplicitWeb, "").ToString().Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(p => !string.Equals(p, file, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (add)
                        paths.Add(file);
                    key.SetValue(ImplicitWeb, string.Join("|", paths));
                    GlobalOps.AddToLog($"Updating IntelliSense of {vsVersion}", "true");
                }
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog($"Updating IntelliSense of {vsVersion}", "false");
                GlobalOps.AddToLog("Exception", ex.Message);
            }
        }

        private static string GetCatalogueVersion()
        {
            // This takes the first Product anywhere in the catalogue and throws when there is none
            // or when it has no version attribute.
            return Globals.ProductXml.Root.Descendants("Product").First().Attribute("version").Value;
        }
    }
}
