// Stand-in for the maker's framework (Norrano.Engine): tells whether the board differs from the one a product last saw,
// by the board's group number, kept per product in the data folder (HardwareState.txt: "<product>=<group number>").
using System.Globalization;

using Norrano.Simulation;

namespace Norrano.Engine
{
    public static class HardwareAid
    {
        private const string FileName = "HardwareState.txt";

        // True when a board was seen before and this one is another; the current board is stored for next time.
        public static bool IsDifferentState(string productName)
        {
            string current = SimulatedBoard.Instance.GroupNumber.ToString("X", CultureInfo.InvariantCulture);
            string stored = StoredFile.ReadSetting(FileName, productName, null);
            if (stored != current)
            {
                StoredFile.WriteSetting(FileName, productName, current);
            }
            return stored != null && stored != current;
        }
    }
}
