// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard.GroupNumber): reads a board group
// number. Its low 32 bits identify the board (MGID, 0xPVCCTTRR): P, their top hex digit, is the platform number; TT,
// bits 8-15, is the count of temperature inputs (0x4008090A: 9). Identifications up to 0xFFFF are older health numbers.
// The digit above the low 32 bits is the fan-control generation (Norrano.Simulation.SimulatedBoard).
namespace Norrano.EnvironmentControl.Common.Mainboard.GroupNumber
{
    public static class MotherboardGroupBasicParser
    {
        // Null when the number identifies no board.
        public static void ToDescription(ulong groupNumber, out MotherboardGroupIdentificationBasicDescription pDescription)
        {
            ulong identification = groupNumber & 0xFFFFFFFFUL;

            pDescription = null;
            if (identification <= 0xFFFFUL)
            {
                return;
            }
            pDescription = new MotherboardGroupIdentificationBasicDescription
            {
                GroupNumber = groupNumber,
                PlatformNumber = (int)(identification >> 28),
                TemperatureInputCount = (int)((identification >> 8) & 0xFF),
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
