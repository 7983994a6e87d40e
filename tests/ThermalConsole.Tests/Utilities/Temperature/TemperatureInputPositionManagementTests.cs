/*
 * Checks TemperatureInputPositionManagement, which maps a temperature input's index to a board
 * position and back from the processor vendor, the board's group number and the input count. The
 * first theory walks every index of a plain group and demands a distinct position that maps back
 * to the same index. The second pins positions that AMD boards of named groups take from their
 * group's table, and the third pins the fallback answers for empty counts, unnamed indexes and an
 * old health number.
 */
using Norrano.Processor;
using ThermalConsole.Utilities.Temperature;
using Xunit;

namespace ThermalConsole.Tests.Utilities.Temperature
{
    public class TemperatureInputPositionManagementTests
    {
        // A group number that no vendor table names: both rules take their count-based mapping.
        private const ulong PlainGroupNumber = 0x3008090AUL;

        /// <summary>
        /// Intel is checked with 9, 8, 6 and 4 inputs and AMD with 9, 6 and 5.
        /// </summary>
        [Theory]
        [InlineData(ProcessorVendors.Intel, 9)]
        [InlineData(ProcessorVendors.Intel, 8)]
        [InlineData(ProcessorVendors.Intel, 6)]
        [InlineData(ProcessorVendors.Intel, 4)]
        [InlineData(ProcessorVendors.AMD, 9)]
        [InlineData(ProcessorVendors.AMD, 6)]
        [InlineData(ProcessorVendors.AMD, 5)]
        public void EveryInput_GoesToAPositionOfItsOwn_AndBackToItsIndex(ProcessorVendors vendor, int inputCount)
        {
            TemperatureInputPositionManagement management = new TemperatureInputPositionManagement(vendor);
            // Indexed by the position's enum value, so every position an input maps to here must
            // be below 10.
            bool[] taken = new bool[10];

            for (int index = 0; index < inputCount; index++)
            {
                TemperatureInputPositions position;
                int backIndex;
                management.ToPosition(PlainGroupNumber, inputCount, index, out position);
                management.ToTemperatureInputIndex(PlainGroupNumber, inputCount, position, out backIndex);

                Assert.False(taken[(int)position], position + " twice");
                taken[(int)position] = true;
                // Each index must come back unchanged and no two indexes may share a position, so
                // the mapping is one-to-one for this count.
                Assert.Equal(index, backIndex);
            }
        }

        /// <summary>
        /// Each row gives a group number, an input count, an index and the position that group's
        /// table assigns; rows under one comment share a table even where the numbers differ, as
        /// 0x4008090A and 0x90030506 do.
        /// </summary>
        [Theory]
        // The 4XXXXXXX table: nine inputs swap PCH and EC_1, five give PCH and VRM their own slots.
        [InlineData(0x4008090AUL, 9, 1, TemperatureInputPositions.EC_1)]
        [InlineData(0x4008090AUL, 9, 5, TemperatureInputPositions.PCH)]
        [InlineData(0x90030506UL, 5, 3, TemperatureInputPositions.VRM)]
        [InlineData(0x90030506UL, 5, 4, TemperatureInputPositions.PCH)]
        // The 6XXXXXXX table: five inputs put VSOC second.
        [InlineData(0x60030507UL, 5, 1, TemperatureInputPositions.VSOC)]
        public void AmdBoardsOfNamedGroups_TakeTheirGroupsTable(ulong groupNumber, int inputCount, int index, TemperatureInputPositions expected)
        {
            TemperatureInputPositions position;

            new TemperatureInputPositionManagement(ProcessorVendors.AMD).ToPosition(groupNumber, inputCount, index, out position);

            Assert.Equal(expected, position);
        }

        /// <summary>
        /// Run once for each vendor: the fallbacks below are the same for Intel and AMD.
        /// </summary>
        [Theory]
        [InlineData(ProcessorVendors.Intel)]
        [InlineData(ProcessorVendors.AMD)]
        public void OutOfRangeQuestions_GetTheDefaultAnswers(ProcessorVendors vendor)
        {
            TemperatureInputPositionManagement management = new TemperatureInputPositionManagement(vendor);
            TemperatureInputPositions position;
            int index;

            // No inputs, an index that names no position, an index beyond an old health number's inputs: System_1.
            management.ToPosition(PlainGroupNumber, 0, 2, out position);
            Assert.Equal(TemperatureInputPositions.System_1, position);
            management.ToPosition(PlainGroupNumber, 9, 12, out position);
            Assert.Equal(TemperatureInputPositions.System_1, position);
            management.ToPosition(0x1234UL, 3, 5, out position);
            Assert.Equal(TemperatureInputPositions.System_1, position);
            // Under the old health number 0x1234 with three inputs, index 5 falls back to System_1
            // but index 2 is still mapped, to Processor.
            management.ToPosition(0x1234UL, 3, 2, out position);
            Assert.Equal(TemperatureInputPositions.Processor, position);

            // A graphics card's input is the GraphicsCard position.
            management.ToPosition(PlainGroupNumber, 9, (int)TemperatureInputPositions.GraphicsCard, out position);
            // The GraphicsCard value used as an index maps to GraphicsCard itself, even with nine
            // inputs of a plain group.
            Assert.Equal(TemperatureInputPositions.GraphicsCard, position);

            // No inputs, or an old health number: index 0.
            management.ToTemperatureInputIndex(PlainGroupNumber, 0, TemperatureInputPositions.VRM, out index);
            Assert.Equal(0, index);
            management.ToTemperatureInputIndex(0x1234UL, 6, TemperatureInputPositions.VRM, out index);
            Assert.Equal(0, index);
        }
    }
}
