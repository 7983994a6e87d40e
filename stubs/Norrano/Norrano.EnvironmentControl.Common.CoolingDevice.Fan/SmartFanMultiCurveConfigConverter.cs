// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): which device a fan
// profile's temperature input belongs to. Inputs 0-15 are the board's own sensors; from 16 on they are the external
// inputs that the graphics-card feed (sensord) writes.
using Norrano.Simulation;

namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public static class SmartFanMultiCurveConfigConverter
    {
        public static ProductDeviceTypes ToProductDeviceType(int temperatureInputSelection)
        {
            if (temperatureInputSelection < 0)
            {
                return ProductDeviceTypes.Unknown;
            }
            return temperatureInputSelection >= SimulatedBoard.ExternalInputBase ? ProductDeviceTypes.GraphicsCard : ProductDeviceTypes.Motherboard;
        }
    }
}
