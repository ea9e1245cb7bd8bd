/*
 * Builds Globals.Zips from the catalogue's products of the versions the user ticked, writes the
 * bundled 7za.exe to Globals.TempDir and extracts each zip in turn. UnZipCompleted is raised after
 * each zip so the progress bar can advance. Each ZipContainer carries Completed and Error flags,
 * and the run fails when any zip set Error. Globals.ProductXml and Globals.TempDir must be set
 * beforehand.
 */
using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Properties;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    /// <summary>
    /// Fetches the chosen products' zips and extracts them with the embedded 7za.exe.
    /// </summary>
    internal static class UnZip
    {
        /// <summary>
        /// Raised after each zip.
        /// </summary>
        internal static event EventHandler UnZipCompleted = delegate { };

        internal static bool UnZipFiles()
        {
            // Only type "3" or "5" products with their flag set are taken, and each Zip child
            // gives one container. With neither flag set, the list is empty and the method returns
            // true having extracted nothing.
            Globals.Zips = (from product in Globals.ProductXml.Root.Elements("Product")
                            let type = product.Attribute("type").Value
                            where (Globals.InstallWijmo3 && type == "3") || (Globals.InstallWijmo5 && type == "5")
                            from zip in product.Elements("Zip")
                            select new ZipContainer
                            {
                                ZipName = zip.Attribute("name").Value,
                                ExtractPath = Path.Combine(Misc.GetDecodedBase(zip.Attribute("base").Value), zip.Attribute("val").Value),
                                Overwrite = bool.Parse(zip.Attribute("overwrite").Value),
                                DownloadLoc = zip.Attribute("link").Value
                            }).ToList();
            string sevenZip = Path.Combine(Globals.TempDir, "7za.exe");
            // The tool is written on every call, replacing any earlier copy.
            File.WriteAllBytes(sevenZip, Resources._7za);
            foreach (ZipContainer zip in Globals.Zips)
            {
                // As in DirectoryOps, a bad base gives a relative path, which is skipped as done.
                if (!Path.IsPathRooted(zip.ExtractPath))
                    zip.Completed = true;
                else
                    Extract(sevenZip, zip);
                // The event is raised for skipped zips too, so every zip in the list advances the
                // bar once.
                UnZipCompleted(null, EventArgs.Empty);
            }
            // A skipped zip never sets Error, so it counts as success.
            return !Globals.Zips.Any(z => z.Error);
        }

        private static void Extract(string sevenZip, ZipContainer zip)
        {
            try
            {
                // The download goes to TempDir under the zip's catalogue name.
                string file = Path.Combine(Globals.TempDir, zip.ZipName);
                GlobalOps.DownloadFile(zip.DownloadLoc, file);
                // For example, Overwrite true gives: x "C:\Tmp\a.zip" -o"C:\Dest" -y -aoa. Here
                // -aoa replaces existing files, and -aos keeps them.
                string arguments = $"x \"{file}\" -o\"{zip.ExtractPath}\" -y " + (zip.Overwrite ? "-aoa" : "-aos");
                // The extractor's console window appears only when DisplayUnzipping is set.
                ProcessStartInfo info = new ProcessStartInfo(sevenZip, arguments) { UseShellExecute = false, CreateNoWindow = !Globals.DisplayUnzipping };
                using (Process process = Process.Start(info))
                {
                    process.WaitForExit();
                    // Only exit code 0 counts as success; any other code sets Error.
                    zip.Completed = process.ExitCode == 0;
                    zip.Error = !zip.Completed;
                    GlobalOps.AddToLog("Unzipping " + zip.ZipName + " to " + zip.ExtractPath, "exit code " + process.ExitCode);
                }
            }
            catch (Exception ex)
            {
                // A failed download or process start leaves Completed false.
                zip.Error = true;
                GlobalOps.AddToLog("Unzipping " + zip.ZipName + " to " + zip.ExtractPath, "false");
                GlobalOps.AddToLog("Exception", ex.Message);
            }
        }
    }
}
