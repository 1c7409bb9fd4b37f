/*
 * Checks that the shared Definitions profile survives a write and read of its XML file, and that a
 * file ReadXML cannot parse leaves the defaults of a new Parameters. Both tests change the
 * singleton, so each puts values back at its end for the tests that follow.
 */
using System.IO;
using BellaRia.RunwayCam;
using Xunit;

namespace BellaRia.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void ProfileWrittenAtQuitIsReadBackAtStart()
        {
            TestSupport.OpenMainWindow();
            Definitions profile = Definitions.Instance;
            profile.RadarRange = 120;
            profile.Datasource = DATASOURCE.REALTRAFFIC;
            profile.mode = OPERATION_MODE.HYBRID;
            profile.GeLivePath = "/tmp/ge";
            profile.SavedObservers.Add(new Observer("Runway 36L", new GeoLocation(52.33, 4.71)));
            profile.WriteXML();

            // These are changed after the write, so the asserts below pass only if ReadXML
            // replaced them from the file.
            profile.RadarRange = 5;
            profile.Datasource = DATASOURCE.NONE;
            profile.ReadXML();
            Assert.Equal(120, profile.RadarRange);
            Assert.Equal(DATASOURCE.REALTRAFFIC, profile.Datasource);
            Assert.Equal(OPERATION_MODE.HYBRID, profile.mode);
            Assert.Equal("/tmp/ge", profile.GeLivePath);
            Assert.Equal(52.33, profile.SavedObservers[0].ownLoc.Latitude);
            profile.SavedObservers.Clear();
            profile.RadarRange = 80;
            profile.mode = OPERATION_MODE.LIVE;
        }

        [Fact]
        public void UnreadableProfileGivesTheDefaults()
        {
            TestSupport.OpenMainWindow();
            Definitions profile = Definitions.Instance;
            Parameters saved = profile.parameters;
            // The file is cut off inside an element, so it cannot be parsed as XML.
            File.WriteAllText(profile.configFile, "<Parameters><radarRange>x");
            profile.ReadXML();
            Assert.Equal(new Parameters().radarRange, profile.RadarRange);
            Assert.Equal(OPERATION_MODE.LIVE, profile.mode);
            Assert.Equal(profile.documentsPath, profile.GeLivePath);
            // The parameters object held before the read is put back and written, so later tests
            // find a readable file again.
            profile.parameters = saved;
            profile.WriteXML();
        }
    }
}
