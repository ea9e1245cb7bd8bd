using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System.Collections.Generic;
using Xunit;

namespace WijmoInstaller.Tests
{
    public class LicenseOperationsTests : InstallerTestBase
    {
        [Fact]
        public void CheckIfLicensedIsFalseThroughTheEmbeddedKeysStandIn()
        {
            LoadCatalogue("<Product name=\"W5\" type=\"5\" version=\"20181.2\" />");
            Globals.MachineSerials = new List<string> { "left from before" };

            Assert.False(LicenseOperations.CheckIfLicensed());

            // The stand-in answered with no keys; a failed load or call would have left the list.
            Assert.Empty(Globals.MachineSerials);
        }
    }
}
