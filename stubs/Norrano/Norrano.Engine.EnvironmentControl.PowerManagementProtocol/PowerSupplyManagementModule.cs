// Stand-in for the maker's engine (Norrano.Engine.EnvironmentControl.PowerManagementProtocol): the link to digital power
// supplies. The simulated board (Norrano.Simulation.SimulatedBoard) has none, so it is not supported and no unit exists.
namespace Norrano.Engine.EnvironmentControl.PowerManagementProtocol
{
    public class PowerSupplyManagementModule
    {
        public bool IsSupported
        {
            get { return false; }
        }

        public bool IsExist(int powerSupplyIndex)
        {
            return false;
        }
    }
}
