/*
 * Clears a file's read-only attribute, returning false and adding two log entries under the given
 * parent element when any exception is thrown.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    internal static class FileOps
    {
        /// <summary>
        /// Clears the file's read-only attribute so it can be moved and deleted.
        /// </summary>
        internal static bool RemoveReadOnly(string file, XElement pelem)
        {
            try
            {
                // Masking out only the ReadOnly bit keeps the other attributes, so
                // ReadOnly|Archive becomes Archive.
                File.SetAttributes(file, File.GetAttributes(file) & ~FileAttributes.ReadOnly);
                return true;
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog("Removing read-only from " + file, "false", pelem);
                GlobalOps.AddToLog("Exception", ex.Message, pelem);
                return false;
            }
        }
    }
}
