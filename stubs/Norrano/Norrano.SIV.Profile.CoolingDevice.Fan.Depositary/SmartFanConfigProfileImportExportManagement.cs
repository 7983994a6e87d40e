// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.Depositary): where exported fan profiles go
// by default: the data folder's Export folder, one sub-folder per board group number.
using System.Globalization;
using System.IO;

using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.Depositary
{
    public static class SmartFanConfigProfileImportExportManagement
    {
        public static string GetExportRootPath()
        {
            return Path.Combine(DataFolder.Path, "Export");
        }

        // The board's own folder; it need not exist yet.
        public static string GetExportPath()
        {
            return Path.Combine(GetExportRootPath(), SimulatedBoard.Instance.GroupNumber.ToString("X8", CultureInfo.InvariantCulture));
        }
    }
}
