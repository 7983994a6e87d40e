// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan): software fan control on a
// first-generation (GNxxxx) board. Its controller has no curve for the CPU OPT header, so software runs that header at
// the CPU fan's duty, or at full speed when the user asked for it (AppClientRequest).
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;
using Norrano.SIV.Profile.Preferences;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan
{
    public class ControlFanSpeed1stGenerationManagement : ControlFanSpeedManagementBase
    {
        public ControlFanSpeed1stGenerationManagement() : base(FanControlGenerations.GNxxxx, null)
        {
        }

        protected override void ReadSoftwareFans(List<SoftwareFan> softwareFans)
        {
            int cpuOpt = System.Array.IndexOf(SimulatedBoard.FanTitles, "CPU OPT");
            int cpu = System.Array.IndexOf(SimulatedBoard.FanTitles, "CPU");
            if (cpuOpt < 0 || cpu < 0)
            {
                return;
            }
            bool fullSpeed = new AppClientRequest().IsEnable4CPUOPTFanAlwaysFullSpeed();
            softwareFans.Add(new SoftwareFan
            {
                FanControlIndex = cpuOpt,
                Title = SimulatedBoard.FanTitles[cpuOpt],
                TemperatureInput = SimulatedBoard.CpuTemperatureInput,
                DutyAt = temperature => fullSpeed ? 100 : SimulatedBoard.Instance.ReadDuty(cpu),
            });
        }
    }
}
