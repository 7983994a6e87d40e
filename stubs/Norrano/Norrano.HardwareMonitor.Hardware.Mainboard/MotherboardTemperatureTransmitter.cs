// Stand-in for the maker's framework (Norrano.HardwareMonitor.Hardware.Mainboard): writes temperatures into the
// simulated board's external temperature inputs (second- and third-generation fan controllers have them), where a fan
// curve on such an input (SmartFanMultiCurveConfigConverter: input 16 + slot) follows them.
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.HardwareMonitor.Hardware.Mainboard
{
    public class MotherboardTemperatureTransmitter
    {
        public FanControlGenerations SmartFanControlGeneration
        {
            get { return (FanControlGenerations)SimulatedBoard.Instance.Generation; }
        }

        public bool IsSupported
        {
            get { return SmartFanControlGeneration == FanControlGenerations.Generation2 || SmartFanControlGeneration == FanControlGenerations.Generation3; }
        }

        public bool Write(List<SmartFanTemperatureInputData> inputDatas)
        {
            if (!IsSupported)
            {
                return false;
            }
            foreach (SmartFanTemperatureInputData inputData in inputDatas)
            {
                SimulatedBoard.Instance.WriteExternalTemperature(inputData.Index, inputData.Value);
            }
            return true;
        }
    }
}
