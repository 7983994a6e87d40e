// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.Alert.Service): the warnings of one scan.
using System.Collections.Generic;

namespace Norrano.SIV.Profile.HardwareMonitor.Alert.Service
{
    public class NotifyObjectCollection : List<NotifyObject>
    {
    }
}
