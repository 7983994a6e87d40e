// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the temperature inputs a
// fan curve can follow; only the external sensors are named by the code.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public enum FanTemperatureInput
    {
        ExternalSensor1 = 1,
        ExternalSensor2 = 2,
        ExternalSensor3 = 3,
    }
}
