// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice): what is plugged into a fan header.
namespace Norrano.EnvironmentControl.Common.CoolingDevice
{
    public enum CoolingDeviceTypes
    {
        Unknown = 0,

        // A fan: Normal, Fan, FanTachometer.
        Normal = 1,
        Fan = 1,
        FanTachometer = 1,

        // A coolant flow meter: FlowIndicator, Flow_Indicator, CoolantFlowIndicator, and Liquid (calibration writes it for
        // a header found to carry a flow indicator).
        FlowIndicator = 2,
        Flow_Indicator = 2,
        CoolantFlowIndicator = 2,
        Liquid = 2,

        SmartBlower = 3,
    }
}
