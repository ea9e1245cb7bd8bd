/*
 * Gives every test a fresh environment: xUnit builds a new instance for each test method, so the
 * constructor runs before each test and Dispose after it. The helpers write plain files, zips and
 * a catalogue into the test's own folder. LoadCatalogue is the only helper that also drives
 * GlobalOps.GetProductXml, so that Globals reflects the catalogue. Because the setup changes
 * process-wide environment variables, registry keys and static Globals, the tests rely on the
 * assembly attribute that turns off parallel runs.
 */
using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using Xunit;

namespace WijmoInstaller.Tests
{
    /// <summary>
    /// Gives each test its own folder, sets what Windows would hold (the variables temp and
    /// ProgramFiles, the processor's identifier) and resets the Globals the tests use.
    /// </summary>
    public abstract class InstallerTestBase : IDisposable
    {
        /// <summary>
        /// A new Guid makes the folder unique per instance, so tests never share files even when an
        /// earlier Dispose could not delete its folder.
        /// </summary>
        protected readonly string Root;
        protected readonly string ProgramFiles;

        protected InstallerTestBase()
        {
            Root = Path.Combine(Path.GetTempPath(), "wijmo-tests-" + Guid.NewGuid());
            ProgramFiles = Path.Combine(Root, "ProgramFiles");
            Directory.CreateDirectory(ProgramFiles);
            // Both program-files variables point at the same folder, so paths resolved through
            // either one land inside Root.
            Environment.SetEnvironmentVariable("temp", Root);
            Environment.SetEnvironmentVariable("ProgramFiles", ProgramFiles);
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", ProgramFiles);
            // Writing under HKEY_LOCAL_MACHINE needs administrator rights. An existing Identifier
            // is kept, and only a missing one is filled with an x86 value.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0"))
            {
                if (key.GetValue("Identifier") == null)
                    key.SetValue("Identifier", "x86 Family 6 Model 1");
            }
            // Globals are static, so each field a test may change is reset here; otherwise a value
            // such as InstallWijmo3 = false set by one test would carry into the next.
            Globals.LogDocument = new XDocument(new XElement("Logs"));
            Globals.ProductsXmlLink = "";
            Globals.ProxyUri = null;
            Globals.DelDirs = new List<DeletableDir>();
            Globals.InstallationMode = InstallMode.INSTALL;
            Globals.InstallWijmo3 = true;
            Globals.InstallWijmo5 = true;
            Globals.DisplayUnzipping = false;
            Globals.Licensed = false;
        }

        /// <summary>
        /// Writes a catalogue holding these elements and its CommonMsi, and loads it as App does.
        /// </summary>
        protected void LoadCatalogue(params string[] elements)
        {
            // Common.msi is written first so that the CommonMsi element links to a file that
            // exists.
            string msi = WriteFile("source/Common.msi", "msi");
            // The doubled braces in the interpolated string keep the pid's literal braces.
            Globals.ProductsXmlLink = WriteFile("source/products.xml",
                "<Products>" + string.Join("", elements) + $"<CommonMsi link=\"{msi}\" pid=\"{{11111111-2222-3333-4444-555555555555}}\" logger=\"true\" /></Products>");
            // Asserting here stops a test at once if its catalogue fails to load.
            Assert.True(GlobalOps.GetProductXml());
        }

        protected string WriteFile(string relative, string text)
        {
            string path = Path.Combine(Root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Writes a zip whose entries hold the given texts; returns its path.
        /// </summary>
        protected string WriteZip(string name, params (string Entry, string Text)[] files)
        {
            string path = Path.Combine(Root, "source", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // An entry name may include a folder part, such as dist/w5.js, which the extraction
            // tests expect to become a subfolder.
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (var file in files)
                {
                    // Disposing the writer closes the entry stream before the next entry is
                    // created; an archive in Create mode allows only one open entry at a time.
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(file.Entry).Open()))
                        writer.Write(file.Text);
                }
            }
            return path;
        }

        public void Dispose()
        {
            // Only an IOException is swallowed, for example when a file is still held open; the
            // folder is then left behind, and any other exception fails the test.
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
