/*
 * Checks FanTachometerTitleManagement, which maps fan header indexes to titles and back for one
 * fan control generation. The expected generation is worked out the way the program does, from the
 * simulated board's group number, so the assertions follow whichever board the environment sets
 * up.
 */
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using ThermalConsole.Utilities.Fan;
using Xunit;

namespace ThermalConsole.Tests.Utilities.Fan
{
    public class FanTachometerTitleManagementTests
    {
        // The generation of the simulated board (THERMALCONSOLE_BOARD_GROUP), as the program finds it.
        private static FanControlGenerations BoardGeneration()
        {
            ulong groupNumber;
            new SmartFanEmbeddedControlSwitchModule().GetGroupNumber(out groupNumber);
            // A group number of 0 means GenerationNone; any other is interpreted by
            // FanControlPlatformAnalyst.
            return groupNumber == 0 ? FanControlGenerations.GenerationNone : FanControlPlatformAnalyst.Interpret(groupNumber);
        }

        // The board's generation is found from its group number; titles and indexes map both ways, case aside.
        [Fact]
        public void TitlesAndIndexesMapBothWaysOnTheBoardsGeneration()
        {
            FanTachometerTitleManagement titles = new FanTachometerTitleManagement();
            int index;
            string title;

            // Support is exactly whether the board has a generation; without one the test stops
            // here, as no title would map.
            Assert.Equal(BoardGeneration() != FanControlGenerations.GenerationNone, titles.IsSupported);
            if (!titles.IsSupported)
            {
                return;
            }
            Assert.Equal(BoardGeneration(), titles.SmartFanControlGeneration);
            Assert.True(titles.GetFanControlTitle(2, out title));
            // Index 2's title, looked up in lower case, still maps back to 2, so the lookup
            // ignores case.
            Assert.True(titles.GetFanControlIndex(title.ToLowerInvariant(), out index));
            Assert.Equal(2, index);
            Assert.True(titles.GetFanControlTitle(0, out title));
            Assert.True(titles.IsProcessorFanControlTitle(0));
            // An unknown title fails and sets the index to -1.
            Assert.False(titles.GetFanControlIndex("NO SUCH FAN", out index));
            Assert.Equal(-1, index);
        }

        // Asked for another generation than the board's controller, nothing is supported and no title maps.
        [Fact]
        public void AnotherGenerationThanTheBoardsMapsNothing()
        {
            // Picks a generation sure to differ from the board's: GNXXX, unless the board is
            // GNXXX, then SmartFan3.
            FanControlGenerations other = BoardGeneration() == FanControlGenerations.GenerationGNXXX
                ? FanControlGenerations.GenerationSmartFan3 : FanControlGenerations.GenerationGNXXX;
            FanTachometerTitleManagement titles = new FanTachometerTitleManagement(other);
            int index;
            string title;

            // With the generation not matching, every query fails, even index 0 and the CPU title.
            Assert.False(titles.IsSupported);
            Assert.False(titles.GetFanControlTitle(0, out title));
            Assert.False(titles.GetFanControlIndex("CPU", out index));
            Assert.False(titles.IsProcessorFanControlTitle(0));
        }
    }
}
