// Stand-in for the maker's older framework (Norrano.EnvironmentControl.Mainboard): the older API's system information
// reader, the engine's SystemInfoControlModule on the simulated board.
using Norrano.Engine.EnvironmentControl.Mainboard;

namespace Norrano.EnvironmentControl.Mainboard
{
    public class SystemInfoControl : SystemInfoControlModule
    {
    }
}
