using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Xml.Linq;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    /// <summary>
    /// The log, the application's resource strings, the product catalogue and the shared MSI
    /// package.
    /// </summary>
    internal static class GlobalOps
    {
        /// <summary>
        /// The log's file name in the system temp folder.
        /// </summary>
        internal const string LogFileName = "WijmoInstallerLog.xml";

        /// <summary>
        /// Deletion tasks log from several threads at once, so entries are added under this lock.
        /// </summary>
        private static readonly object logLock = new object();

        /// <summary>
        /// Adds one entry under pelem, or under the log's root element.
        /// </summary>
        internal static void AddToLog(string key, string value, XElement pelem = null)
        {
            lock (logLock)
            {
                (pelem ?? Globals.LogDocument.Root).Add(new XElement("Log", new XAttribute("key", key), new XAttribute("value", value ?? "")));
            }
        }

        /// <summary>
        /// Saves the log to the system temp folder, where a user can find it.
        /// </summary>
        internal static void WriteLog()
        {
            lock (logLock)
            {
                Globals.LogDocument.Save(Path.Combine(Path.GetTempPath(), LogFileName));
            }
        }

        /// <summary>
        /// Returns the string with that key from the application's resources (App.xaml).
        /// </summary>
        internal static string GetResourceString(string key)
        {
            return Application.Current.FindResource(key) as string;
        }

        /// <summary>
        /// True when the link, an http(s) address or a local path, answers.
        /// </summary>
        internal static bool CheckIfOnInternet(string link)
        {
            try
            {
                using (WebClient client = CreateWebClient())
                using (client.OpenRead(link))
                {
                }
                AddToLog("Checking link " + link, "true");
                return true;
            }
            catch (Exception ex)
            {
                AddToLog("Checking link " + link, "false");
                AddToLog("Exception", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fetches the catalogue into a new temp folder and fills ProductXml, DelDirs and CommonMSI
        /// from it.
        /// </summary>
        internal static bool GetProductXml()
        {
            try
            {
                string tempdir;
                if (!DirectoryOps.CreateTempDirectory(out tempdir))
                    return false;
                string file = Path.Combine(tempdir, "products.xml");
                DownloadFile(Globals.ProductsXmlLink, file);
                Globals.ProductXml = XDocument.Load(file);
                Globals.DelDirs.Clear();
                DirectoryOps.PopulateDeletableDirs(Globals.ProductXml.Root.Elements("DelDir").ToList());
                XElement msi = Globals.ProductXml.Root.Element("CommonMsi");
                string destination = Path.Combine(tempdir, Path.GetFileName(msi.Attribute("link").Value));
                Globals.CommonMSI = new CommonMsi
                {
                    Source = msi.Attribute("link").Value,
                    PID = msi.Attribute("pid").Value,
                    InstallLogger = bool.Parse(msi.Attribute("logger").Value),
                    Destination = destination,
                    Log = Path.ChangeExtension(destination, ".log")
                };
                AddToLog("Getting products.xml from " + Globals.ProductsXmlLink, "true");
                return true;
            }
            catch (Exception ex)
            {
                AddToLog("Getting products.xml from " + Globals.ProductsXmlLink, "false");
                AddToLog("Exception", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks every Zip link and the CommonMsi link of the catalogue.
        /// </summary>
        internal static bool CheckProductLinks()
        {
            var links = Globals.ProductXml.Root.Descendants("Zip").Concat(Globals.ProductXml.Root.Elements("CommonMsi")).Select(e => e.Attribute("link").Value);
            // CheckIfOnInternet logs the link that fails.
            return links.All(CheckIfOnInternet);
        }

        /// <summary>
        /// Fetches the shared package once and installs it quietly; 3010 means a restart is needed.
        /// </summary>
        internal static bool InstallCommonMsi()
        {
            try
            {
                if (!Globals.CommonMSI.Downloaded)
                {
                    DownloadFile(Globals.CommonMSI.Source, Globals.CommonMSI.Destination);
                    Globals.CommonMSI.Downloaded = true;
                }
                return RunMsiExec("/i \"" + Globals.CommonMSI.Destination + "\"", 0, 3010);
            }
            catch (Exception ex)
            {
                AddToLog("Installing common msi", "false");
                AddToLog("Exception", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Uninstalls the shared package quietly; 1605 means it was not installed.
        /// </summary>
        internal static bool UninstallCommonMsi()
        {
            try
            {
                return RunMsiExec("/x " + Globals.CommonMSI.PID, 0, 3010, 1605);
            }
            catch (Exception ex)
            {
                AddToLog("Uninstalling common msi", "false");
                AddToLog("Exception", ex.Message);
                return false;
            }
        }

        private static bool RunMsiExec(string action, params int[] successCodes)
        {
            string arguments = action + " /qn" + (Globals.CommonMSI.InstallLogger ? " /l*v \"" + Globals.CommonMSI.Log + "\"" : "");
            using (Process process = Process.Start(new ProcessStartInfo("msiexec", arguments) { UseShellExecute = false, CreateNoWindow = true }))
            {
                process.WaitForExit();
                AddToLog("msiexec " + arguments, process.ExitCode.ToString());
                return successCodes.Contains(process.ExitCode);
            }
        }

        /// <summary>
        /// Fetches a link, an http(s) address or a local path, to a file.
        /// </summary>
        internal static void DownloadFile(string link, string file)
        {
            using (WebClient client = CreateWebClient())
            {
                client.DownloadFile(link, file);
            }
        }

        /// <summary>
        /// Every request goes through the proxy the user gave, when there is one.
        /// </summary>
        private static WebClient CreateWebClient()
        {
            WebClient client = new WebClient();
            if (!string.IsNullOrEmpty(Globals.ProxyUri))
            {
                client.Proxy = new WebProxy(Globals.ProxyUri) { Credentials = new NetworkCredential(Globals.DomainUser, Globals.DomainUserPassword) };
            }
            return client;
        }
    }
}
