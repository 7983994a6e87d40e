/*
 * Checks FanControlTitleReader against the multi-curve fan profile store in the shared data
 * folder. Titles written through SmartFanMultiCurveConfigProfileManagement are read back in index
 * order, and with no stored profiles the reader reports no support.
 */
using System.Collections.Generic;
using HwmConsole.Utilities.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;
using Xunit;

namespace ThermalConsole.Tests.Utilities.Fan
{
    /// <summary>
    /// Being in the DataFolder collection keeps xUnit from running this class in parallel with the
    /// other tests that write the same store.
    /// </summary>
    [Collection("DataFolder")]
    public class FanControlTitleReaderTests : DataFolderTest
    {
        [Fact]
        public void Read_GivesTheTitlesOfTheStoredFanProfiles()
        {
            // The store is sized for two profiles, and its using block ends before the reader is
            // created, so writing and reading do not overlap.
            using (SmartFanMultiCurveConfigProfileManagement profiles = new SmartFanMultiCurveConfigProfileManagement(2))
            {
                profiles.Write(0, new SmartFanMultiCurveConfig { Title = "CPU" });
                profiles.Write(1, new SmartFanMultiCurveConfig { Title = "W_FLOW" });
            }

            using (FanControlTitleReader reader = new FanControlTitleReader())
            {
                List<string> titles = new List<string>();
                string title;
                reader.Read(ref titles);
                reader.Read(1, out title);

                Assert.True(reader.IsSupported);
                Assert.Equal(new[] { "CPU", "W_FLOW" }, titles);
                Assert.Equal("W_FLOW", title);
            }
        }

        [Fact]
        public void WithoutStoredFanProfiles_TheReaderIsUnsupportedAndReadsNoTitle()
        {
            using (FanControlTitleReader reader = new FanControlTitleReader())
            {
                // The list is seeded so the test shows Read clears it rather than appending; the
                // title read for index 0 is an empty string, not null.
                List<string> titles = new List<string> { "stale" };
                string title;
                reader.Read(ref titles);
                reader.Read(0, out title);

                Assert.False(reader.IsSupported);
                Assert.Empty(titles);
                Assert.Equal(string.Empty, title);
            }
        }
    }
}
