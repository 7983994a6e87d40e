// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the generation of the
// board's fan controller (Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.FanControlPlatformAnalyst reads it from
// the group number).
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public enum FanControlGenerations
    {
        // No fan control: NA (thermald), UNKNOWN (sensord), GenerationNone (ThermalConsole).
        NA = 0,
        UNKNOWN = 0,
        GenerationNone = 0,

        // First generation: GNxxxx (thermald), GenerationGNXXX, First, Gen_1 (ThermalConsole).
        GNxxxx = 1,
        GenerationGNXXX = 1,
        First = 1,
        Gen_1 = 1,

        // Second generation, multi-curve profiles: A4Axx (thermald), Generation2 (sensord), GenerationSmartFan2, SecondGeneration, Gen_2 (ThermalConsole).
        A4Axx = 2,
        Generation2 = 2,
        GenerationSmartFan2 = 2,
        SecondGeneration = 2,
        Gen_2 = 2,

        // Third generation, data-point profiles: WLCPXX (thermald), Generation3 (sensord), GenerationSmartFan3, ThirdGeneration, Gen_3 (ThermalConsole).
        WLCPXX = 3,
        Generation3 = 3,
        GenerationSmartFan3 = 3,
        ThirdGeneration = 3,
        Gen_3 = 3,
    }
}
