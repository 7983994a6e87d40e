// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard): the filled memory slots, in slot order.
using System.Collections.Generic;

namespace Norrano.EnvironmentControl.Common.Mainboard
{
    public class MemoryInfoCollection : List<MemoryInfo>
    {
    }
}
