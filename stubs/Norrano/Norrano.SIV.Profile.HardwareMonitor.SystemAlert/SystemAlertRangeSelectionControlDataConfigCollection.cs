// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): the range alert rows of a list view.
using System.Collections.ObjectModel;

namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public class SystemAlertRangeSelectionControlDataConfigCollection : ObservableCollection<SystemAlertRangeSelectionControlDataConfig>
    {
    }
}
