// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): an alert row whose alert is a
// range (a voltage): a reading outside SelectionRange raises it.
namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public class SystemAlertRangeSelectionControlDataConfig : SystemAlertControlDataConfig
    {
        public SystemAlertControlDataRange SelectionRange { get; set; } = new SystemAlertControlDataRange();

        // Index of the row of that device id; -1 when there is none.
        public static int IndexOf(ushort deviceUUID, ref SystemAlertRangeSelectionControlDataConfigCollection rows)
        {
            return IndexOf(deviceUUID, rows);
        }
    }
}
