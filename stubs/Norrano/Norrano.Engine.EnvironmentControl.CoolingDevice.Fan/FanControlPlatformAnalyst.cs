// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.CoolingDevice.Fan): the fan-control generation
// of a board group number: the hex digit above its low 32 bits, 1 first (GNxxxx), 2 second (A4Axx), 0 or 3 third
// (WLCPXX), any other none (see Norrano.Simulation.SimulatedBoard.GenerationOf).
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.Engine.EnvironmentControl.CoolingDevice.Fan
{
    public static class FanControlPlatformAnalyst
    {
        public static FanControlGenerations Interpret(ulong groupNumber)
        {
            return (FanControlGenerations)SimulatedBoard.GenerationOf(groupNumber);
        }
    }
}
