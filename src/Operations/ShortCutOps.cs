/*
 * Creates shortcuts to the product folder under Program Files, in the start-menu folder that Misc
 * gives and, on Windows versions above 6.0, on the desktop, through the shell's COM object. A
 * single catch covers the whole run, so a failure leaves any shortcut made before it in place.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    /// <summary>
    /// Creates the shortcuts that ProgressControl.UnInstall deletes.
    /// </summary>
    internal static class ShortCutOps
    {
        private const string ShortCutName = "VelteNor Wijmo.lnk";

        internal static void CreateShortCuts()
        {
            try
            {
                // The target is a folder, so the shortcut opens that folder.
                string target = Path.Combine(Misc.GetPgmFiles(), "VelteNor", "Wijmo");
                string menuDir = Path.Combine(Misc.GetC1ShortCutMenuPath(), "Wijmo");
                // CreateDirectory does nothing when the folder already exists, so repeated
                // installs pass here.
                Directory.CreateDirectory(menuDir);
                CreateShortCut(Path.Combine(menuDir, ShortCutName), target);
                // The version is parsed with the invariant culture so the dot works under any
                // locale. "6.1" gets a desktop shortcut but "6.0" does not, and text that isn't a
                // number throws into the catch.
                if (double.Parse(Misc.GetWindowsVersion(), CultureInfo.InvariantCulture) > 6.0)
                {
                    CreateShortCut(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), ShortCutName), target);
                }
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog("Creating shortcuts", "false");
                GlobalOps.AddToLog("Exception", ex.Message);
            }
        }

        /// <summary>
        /// Uses the Windows shell's shortcut object, late-bound through its ProgID.
        /// </summary>
        private static void CreateShortCut(string link, string target)
        {
            object shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
            object shortCut = shell.GetType().InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] { link });
            shortCut.GetType().InvokeMember("TargetPath", BindingFlags.SetProperty, null, shortCut, new object[] { target });
            // The shortcut is written to disk only when Save runs, and it is logged only after
            // that.
            shortCut.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, shortCut, null);
            GlobalOps.AddToLog("Creating shortcut " + link, "true");
        }
    }
}
