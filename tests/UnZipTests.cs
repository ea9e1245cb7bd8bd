/*
 * Runs UnZip.UnZipFiles on real zips written into the test folder. The tests cover which products
 * are extracted, whether existing files are replaced, and how a corrupt archive is reported. Each
 * Zip in the catalogue yields an entry in Globals.Zips, whose Completed and Error flags are read
 * after the call. UnZipCompleted is counted to see how many zips finished.
 */
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.IO;
using Xunit;

namespace WijmoInstaller.Tests
{
    public class UnZipTests : InstallerTestBase
    {
        /// <summary>
        /// Builds one Product holding one Zip. The overwrite flag is lowercased because
        /// bool.ToString gives "True" or "False".
        /// </summary>
        private static string Product(string type, string zipName, string link, string val, bool overwrite)
        {
            return $"<Product name=\"W{type}\" type=\"{type}\" version=\"20181.2\">"
                + $"<Zip name=\"{zipName}\" link=\"{link}\" base=\"PgmFls\" val=\"{val}\" overwrite=\"{overwrite.ToString().ToLower()}\" /></Product>";
        }

        [Fact]
        public void UnZipFilesExtractsOnlyTheChosenProducts()
        {
            string w3 = WriteZip("W3.zip", ("w3.js", "3"));
            string w5 = WriteZip("W5.zip", ("dist/w5.js", "5"));
            LoadCatalogue(Product("3", "W3.zip", w3, "Wijmo/W3", true), Product("5", "W5.zip", w5, "Wijmo/W5", true));
            // Only Wijmo 5 stays chosen, so W3.zip must be skipped entirely.
            Globals.InstallWijmo3 = false;
            int unzipped = 0;
            EventHandler counter = (s, e) => unzipped++;
            UnZip.UnZipCompleted += counter;
            try
            {
                Assert.True(UnZip.UnZipFiles());
            }
            finally
            {
                UnZip.UnZipCompleted -= counter;
            }

            Assert.Equal("5", File.ReadAllText(Path.Combine(ProgramFiles, "Wijmo/W5/dist/w5.js")));
            Assert.False(Directory.Exists(Path.Combine(ProgramFiles, "Wijmo/W3")));
            // Globals.Zips holds only the chosen product's zip, marked completed.
            Assert.True(Assert.Single(Globals.Zips).Completed);
            Assert.Equal(1, unzipped);
        }

        [Fact]
        public void OverwriteDecidesWhetherAnExistingFileIsReplaced()
        {
            string keep = WriteZip("Keep.zip", ("kept.txt", "new"));
            string replace = WriteZip("Replace.zip", ("replaced.txt", "new"));
            string kept = WriteFile("ProgramFiles/Samples/kept.txt", "old");
            string replaced = WriteFile("ProgramFiles/Samples/replaced.txt", "old");
            // Both zips unpack into the same Samples folder over files that hold "old": Keep.zip
            // has overwrite false and Replace.zip has overwrite true.
            LoadCatalogue(Product("3", "Keep.zip", keep, "Samples", false), Product("5", "Replace.zip", replace, "Samples", true));

            Assert.True(UnZip.UnZipFiles());

            Assert.Equal("old", File.ReadAllText(kept));
            Assert.Equal("new", File.ReadAllText(replaced));
        }

        [Fact]
        public void AFileThatIsNoZipFailsWithAnError()
        {
            string broken = WriteFile("source/Broken.zip", "not a zip");
            LoadCatalogue(Product("5", "Broken.zip", broken, "Wijmo", true));

            // A file that is not a zip makes the run return false instead of throwing, and its Zip
            // entry is marked with Error set and Completed left clear.
            Assert.False(UnZip.UnZipFiles());

            var zip = Assert.Single(Globals.Zips);
            Assert.True(zip.Error);
            Assert.False(zip.Completed);
        }
    }
}
