using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using ThermalConsole.Utilities.Fan;
using Xunit;

namespace ThermalConsole.Tests.Part005
{
    public class FanTachometerTitleManagementTests
    {
        // The generation of the simulated board (THERMALCONSOLE_BOARD_GROUP), as the program finds it.
        private static FanControlGenerations BoardGeneration()
        {
            ulong groupNumber;
            new SmartFanEmbeddedControlSwitchModule().GetGroupNumber(out groupNumber);
            return groupNumber == 0 ? FanControlGenerations.GenerationNone : FanControlPlatformAnalyst.Interpret(groupNumber);
        }

        // The board's generation is found from its group number; titles and indexes map both ways, case aside.
        [Fact]
        public void TitlesAndIndexesMapBothWaysOnTheBoardsGeneration()
        {
            FanTachometerTitleManagement titles = new FanTachometerTitleManagement();
            int index;
            string title;

            Assert.Equal(BoardGeneration() != FanControlGenerations.GenerationNone, titles.IsSupported);
            if (!titles.IsSupported)
            {
                return;
            }
            Assert.Equal(BoardGeneration(), titles.SmartFanControlGeneration);
            Assert.True(titles.GetFanControlTitle(2, out title));
            Assert.True(titles.GetFanControlIndex(title.ToLowerInvariant(), out index));
            Assert.Equal(2, index);
            Assert.True(titles.GetFanControlTitle(0, out title));
            Assert.True(titles.IsProcessorFanControlTitle(0));
            Assert.False(titles.GetFanControlIndex("NO SUCH FAN", out index));
            Assert.Equal(-1, index);
        }

        // Asked for a generation the board's controller is not, nothing is supported and no title maps.
        [Theory]
        [InlineData(FanControlGenerations.GenerationGNXXX)]
        [InlineData(FanControlGenerations.GenerationSmartFan2)]
        [InlineData(FanControlGenerations.GenerationSmartFan3)]
        public void AnotherGenerationThanTheBoardsMapsNothing(FanControlGenerations generation)
        {
            FanTachometerTitleManagement titles = new FanTachometerTitleManagement(generation);
            int index;
            string title;

            Assert.Equal(generation == BoardGeneration(), titles.IsSupported);
            if (generation != BoardGeneration())
            {
                Assert.False(titles.GetFanControlTitle(0, out title));
                Assert.False(titles.GetFanControlIndex("CPU", out index));
                Assert.False(titles.IsProcessorFanControlTitle(0));
            }
        }
    }
}
