// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the mode a fan header of a
// board must keep whatever profile is chosen. On the simulated board the last header carries a flow meter, which can
// only be read (Tachometer); every other header follows its curve (Smart).
using Norrano.Simulation;

namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public static class FanConfigModeSelection
    {
        public static void GetFanConfigMode(ulong groupNumber, int fanControlIndex, out FanConfigMode pMode)
        {
            bool flowMeter = groupNumber == SimulatedBoard.Instance.GroupNumber && fanControlIndex == SimulatedBoard.FlowMeterHeader;
            pMode = flowMeter ? FanConfigMode.Tachometer : FanConfigMode.Smart;
        }
    }
}
