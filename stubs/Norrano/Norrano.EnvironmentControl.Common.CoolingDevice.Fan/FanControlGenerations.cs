// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the generation of the
// board's fan controller (Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.FanControlPlatformAnalyst reads it from
// the group number).
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public enum FanControlGenerations
    {
        // No fan control: NA (007), UNKNOWN (004), GenerationNone (005).
        NA = 0,
        UNKNOWN = 0,
        GenerationNone = 0,

        // First generation: GNxxxx (007), GenerationGNXXX, First, Gen_1 (005).
        GNxxxx = 1,
        GenerationGNXXX = 1,
        First = 1,
        Gen_1 = 1,

        // Second generation, multi-curve profiles: A4Axx (007), Generation2 (004), GenerationSmartFan2, SecondGeneration, Gen_2 (005).
        A4Axx = 2,
        Generation2 = 2,
        GenerationSmartFan2 = 2,
        SecondGeneration = 2,
        Gen_2 = 2,

        // Third generation, data-point profiles: WLCPXX (007), Generation3 (004), GenerationSmartFan3, ThirdGeneration, Gen_3 (005).
        WLCPXX = 3,
        Generation3 = 3,
        GenerationSmartFan3 = 3,
        ThirdGeneration = 3,
        Gen_3 = 3,
    }
}
