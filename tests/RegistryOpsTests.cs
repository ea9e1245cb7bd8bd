/*
 * Checks RegistryOps against the live registry: the uninstall entry that CheckIfInstalled reads
 * back, and Visual Studio's JavaScript reference list. Each test creates the keys it needs and
 * removes them in finally, because registry keys outlive the test process. CheckIfInstalled
 * compares the catalogue's product version with the version stored in the entry. Reloading the
 * catalogue with another version therefore changes the outcome without touching the registry.
 */
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using Microsoft.Win32;
using Xunit;

namespace WijmoInstaller.Tests
{
    public class RegistryOpsTests : InstallerTestBase
    {
        /// <summary>
        /// Only the version differs between the catalogues these tests load.
        /// </summary>
        private void LoadVersion(string version)
        {
            LoadCatalogue($"<Product name=\"W5\" type=\"5\" version=\"{version}\" />");
        }

        [Fact]
        public void TheUninstallEntryIsFoundAtTheSameVersionUntilRemoved()
        {
            LoadVersion("20181.2");
            // With Licensed left false by the base class, an entry at the catalogue's own version
            // is classed EvalSameVersion.
            RegistryOps.MakeBaseControlPanelEntry(false);
            try
            {
                RegistryOps.CheckIfInstalled();

                Assert.True(Globals.IsInstalled);
                Assert.Equal("20181.2", Globals.Version);
                Assert.Equal(InstallType.EvalSameVersion, Globals.InstallTp);
            }
            finally
            {
                // Removing the entry in finally keeps it from leaking into later tests even when
                // an assertion fails.
                Assert.True(RegistryOps.RemoveUninstallRegistry());
            }

            RegistryOps.CheckIfInstalled();

            Assert.False(Globals.IsInstalled);
            Assert.Equal(InstallType.NotInstalled, Globals.InstallTp);
            // Removing an entry that is not there succeeds.
            Assert.True(RegistryOps.RemoveUninstallRegistry());
        }

        [Fact]
        public void AnEntryOfAnotherVersionIsOlderOrNewer()
        {
            LoadVersion("20181.2");
            RegistryOps.MakeBaseControlPanelEntry(false);
            try
            {
                // As plain text, 20181.10 would sort before 20181.2, but the stored 20181.2 counts
                // as older here, so versions are not compared as plain text. 20173.9 is lower than
                // the stored version, which gives NewVersion.
                LoadVersion("20181.10");
                RegistryOps.CheckIfInstalled();
                Assert.Equal(InstallType.OlderVersion, Globals.InstallTp);

                LoadVersion("20173.9");
                RegistryOps.CheckIfInstalled();
                Assert.Equal(InstallType.NewVersion, Globals.InstallTp);
            }
            finally
            {
                // Called with true in finally as this test's cleanup of the entry.
                RegistryOps.MakeBaseControlPanelEntry(true);
            }
        }

        [Fact]
        public void UpdateJsIntelliSenseAddsTheFileOnceAndRemovesItAlone()
        {
            const string groups = @"Software\Microsoft\VisualStudio\98.0\JavaScriptLanguageService\ReferenceGroups";
            const string other = "/lib/other.js";
            string file = ProgramFiles + "/wijmo.intellisense.js";
            // The value is seeded with another path so the test shows that paths are joined with
            // '|' and that the existing path is kept.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(groups))
                key.SetValue("Implicit (Web)", other);
            try
            {
                RegistryOps.UpdateJsIntelliSense(file, "98.0", true);
                // A second add of the same file leaves a single copy in the list.
                RegistryOps.UpdateJsIntelliSense(file, "98.0", true);
                Assert.Equal(other + "|" + file, Registry.CurrentUser.OpenSubKey(groups).GetValue("Implicit (Web)"));

                RegistryOps.UpdateJsIntelliSense(file, "98.0", false);
                Assert.Equal(other, Registry.CurrentUser.OpenSubKey(groups).GetValue("Implicit (Web)"));

                // A version without the key is skipped, not created.
                RegistryOps.UpdateJsIntelliSense(file, "99.0", true);
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\VisualStudio\99.0"));
            }
            finally
            {
                // Passing false means no exception is thrown if the key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\VisualStudio\98.0", false);
            }
        }
    }
}
