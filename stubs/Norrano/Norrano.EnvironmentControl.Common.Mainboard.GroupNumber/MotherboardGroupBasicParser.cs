// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard.GroupNumber): reads a board group
// number (MGID). Its low 32 bits are 0xPVCCTTRR: P, the top hex digit, is the platform number (also the fan-control
// generation of Norrano.Simulation.SimulatedBoard); TT, bits 8-15, is the count of temperature inputs (0x4008090A: 9).
// Numbers up to 0xFFFF are older health numbers, not group numbers.
namespace Norrano.EnvironmentControl.Common.Mainboard.GroupNumber
{
    public static class MotherboardGroupBasicParser
    {
        // Null when the number is no group number.
        public static void ToDescription(ulong groupNumber, out MotherboardGroupIdentificationBasicDescription pDescription)
        {
            pDescription = null;
            if (groupNumber <= 0xFFFFUL)
            {
                return;
            }
            pDescription = new MotherboardGroupIdentificationBasicDescription
            {
                GroupNumber = groupNumber,
                PlatformNumber = (int)((groupNumber >> 28) & 0xF),
                TemperatureInputCount = (int)((groupNumber >> 8) & 0xFF),
            };
        }

        // A board whose fans may take any of its temperature inputs: one with a group number that names its inputs.
        public static bool IsSupportTemperatureInputSelection(ulong groupNumber)
        {
            MotherboardGroupIdentificationBasicDescription description;
            ToDescription(groupNumber, out description);
            return description != null && description.TemperatureInputCount > 0;
        }
    }
}
