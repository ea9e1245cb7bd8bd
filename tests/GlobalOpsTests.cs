/*
 * Checks GlobalOps' catalogue loading, link checks and log writing, using plain file paths as the
 * catalogue and zip links. GetProductXml fills Globals.ProductXml, DelDirs and CommonMSI from the
 * catalogue. CheckProductLinks walks the Zip entries of the loaded document and records each check
 * in Globals.LogDocument. WriteLog then saves that document under LogFileName.
 */
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace WijmoInstaller.Tests
{
    public class GlobalOpsTests : InstallerTestBase
    {
        [Fact]
        public void GetProductXmlLoadsTheCatalogueWithItsDeletableDirsAndCommonMsi()
        {
            string delDir = "<DelDir base=\"PgmFls\" val=\"VelteNor/Wijmo\" newval=\"VelteNor/Wijmo.bak\" type=\"5\" />";
            LoadCatalogue("<Product name=\"W5\" type=\"5\" version=\"20181.2\" />", delDir);
            // The connection-error page's Retry loads it again: the list is filled afresh.
            Assert.True(GlobalOps.GetProductXml());

            Assert.Equal("W5", Globals.ProductXml.Root.Element("Product").Attribute("name").Value);
            var dir = Assert.Single(Globals.DelDirs);
            // Base PgmFls resolves to the ProgramFiles variable that the base class set, and val
            // and newval are joined onto it.
            Assert.Equal(Path.Combine(ProgramFiles, "VelteNor/Wijmo"), dir.SourceDir);
            Assert.Equal(Path.Combine(ProgramFiles, "VelteNor/Wijmo.bak"), dir.DestDir);
            Assert.Equal("5", dir.Type);
            // Source keeps the catalogue's link as written, while Destination and Log are built in
            // Globals.TempDir, with Destination keeping the file name Common.msi.
            Assert.Equal(Path.Combine(Root, "source", "Common.msi"), Globals.CommonMSI.Source);
            Assert.Equal("{11111111-2222-3333-4444-555555555555}", Globals.CommonMSI.PID);
            Assert.True(Globals.CommonMSI.InstallLogger);
            Assert.Equal(Path.Combine(Globals.TempDir, "Common.msi"), Globals.CommonMSI.Destination);
            Assert.Equal(Globals.TempDir, Path.GetDirectoryName(Globals.CommonMSI.Log));
        }

        [Fact]
        public void GetProductXmlAndCheckIfOnInternetAreFalseForAMissingLink()
        {
            // A path with no file behind it stands for an unreachable link: both calls report
            // false rather than throwing.
            Globals.ProductsXmlLink = Path.Combine(Root, "missing", "products.xml");

            Assert.False(GlobalOps.CheckIfOnInternet(Globals.ProductsXmlLink));
            Assert.False(GlobalOps.GetProductXml());
        }

        [Fact]
        public void CheckProductLinksFailsWhenOneZipLinkIsMissing()
        {
            string zip = WriteFile("source/A.zip", "zip");
            string missing = Path.Combine(Root, "source", "B.zip");
            LoadCatalogue($"<Product name=\"W5\" type=\"5\" version=\"20181.2\"><Zip name=\"A.zip\" link=\"{zip}\" base=\"PgmFls\" val=\"A\" overwrite=\"true\" /></Product>");
            Assert.True(GlobalOps.CheckProductLinks());

            // The Zip is added straight into the loaded document without reloading, which shows
            // that CheckProductLinks reads Globals.ProductXml afresh on each call.
            Globals.ProductXml.Root.Element("Product").Add(XElement.Parse($"<Zip name=\"B.zip\" link=\"{missing}\" base=\"PgmFls\" val=\"B\" overwrite=\"true\" />"));

            Assert.False(GlobalOps.CheckProductLinks());
            // Each link check is logged with key "Checking link " plus the link and value "true"
            // or "false", so the failing link must appear with "false".
            Assert.Contains(Globals.LogDocument.Root.Elements(), e => (string)e.Attribute("key") == "Checking link " + missing && (string)e.Attribute("value") == "false");
        }

        [Fact]
        public void WriteLogSavesTheEntriesAddedToTheLog()
        {
            XElement step = new XElement("Step");
            Globals.LogDocument.Root.Add(step);
            // Without a parent element the entry goes under the log root; passing the Step element
            // puts the second entry inside Step instead.
            GlobalOps.AddToLog("Checking", "true");
            GlobalOps.AddToLog("Nested", "false", step);

            GlobalOps.WriteLog();

            // The file is read back from Path.GetTempPath() joined with LogFileName, and both
            // entries must keep their nesting.
            XDocument written = XDocument.Load(Path.Combine(Path.GetTempPath(), GlobalOps.LogFileName));
            Assert.Contains(written.Root.Elements(), e => (string)e.Attribute("key") == "Checking" && (string)e.Attribute("value") == "true");
            Assert.Equal("Nested", (string)written.Root.Element("Step").Elements().Single().Attribute("key"));
        }
    }
}
