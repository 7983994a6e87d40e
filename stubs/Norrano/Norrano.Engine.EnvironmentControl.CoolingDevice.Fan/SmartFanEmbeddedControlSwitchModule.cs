// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.CoolingDevice.Fan): the switch of the board's
// embedded fan control, on the simulated board (Norrano.Simulation.SimulatedBoard).
using Norrano.Simulation;

namespace Norrano.Engine.EnvironmentControl.CoolingDevice.Fan
{
    public class SmartFanEmbeddedControlSwitchModule
    {
        // Off, the board runs the fans that follow its own curves at full speed.
        public void Enable(bool bEnable)
        {
            SimulatedBoard.Instance.EmbeddedControl = bEnable;
        }

        public void GetGroupNumber(out ulong pGroupNumber)
        {
            pGroupNumber = SimulatedBoard.Instance.GroupNumber;
        }
    }
}
