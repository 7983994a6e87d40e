// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): the alert rows of a list view.
using System.Collections.ObjectModel;

namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public class SystemAlertControlDataConfigCollection : ObservableCollection<SystemAlertControlDataConfig>
    {
        // Index of the row of that device id; -1 when there is none.
        public static int IndexOf(ushort deviceUUID, ref SystemAlertControlDataConfigCollection rows)
        {
            return SystemAlertControlDataConfig.IndexOf(deviceUUID, rows);
        }
    }
}
