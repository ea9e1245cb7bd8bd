/*
 * Checks that JsonConvertOps.GetWritableSamples turns a C1Samples tree into JSON holding every
 * edition and its samples. It does this by searching the output for property text. It touches no
 * folders or Globals, so it does not use the shared base.
 */
using GrapeCity.Installers.WijmoInstaller.SampleOps.Containers;
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WijmoInstaller.Tests
{
    public class JsonConvertOpsTests
    {
        [Fact]
        public void GetWritableSamplesSerializesEveryEditionThroughTheEmbeddedPackage()
        {
            var samples = new C1Samples
            {
                Samples = new List<EditionSamples>
                {
                    new EditionSamples { Edition = "Wijmo3", Samples = new List<Sample> { new Sample { SampleName = "Grid" } } },
                    new EditionSamples { Edition = "Wijmo5", Samples = new List<Sample>() }
                }
            };

            string json = JsonConvertOps.GetWritableSamples(samples);

            // Matching the compact text means the output has no spaces around colons. Wijmo5 must
            // still appear even though its sample list is empty.
            Assert.Contains("\"Edition\":\"Wijmo3\"", json);
            Assert.Contains("\"Edition\":\"Wijmo5\"", json);
            Assert.Contains("\"SampleName\":\"Grid\"", json);
        }
    }
}
