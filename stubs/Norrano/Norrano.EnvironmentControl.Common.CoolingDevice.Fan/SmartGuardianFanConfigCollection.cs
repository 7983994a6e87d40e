// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the vectors of one fan curve, in order.
using System.Collections.Generic;

namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public class SmartGuardianFanConfigCollection : List<SmartGuardianFanConfig>
    {
    }
}
