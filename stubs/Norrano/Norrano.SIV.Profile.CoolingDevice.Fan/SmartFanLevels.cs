// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan): the preset levels of the Smart Fan Auto
// pages, each one fan curve for every header (the profile modulators give the curves).
namespace Norrano.SIV.Profile.CoolingDevice.Fan
{
    public enum SmartFanLevels
    {
        // No preset: the stored curves match none of them (None in the 2nd/3rd-generation pages, NONE in GNxxxx).
        None = 0,
        NONE = 0,

        Silent = 1,

        // The default curve a profile gets when it is made anew: Level3 (advanced page's recovery, 2nd-generation flow
        // indicator), Balanced (the other copy of that flow-indicator code), Custom (3rd-generation calibration's default set).
        Standard = 2,
        Balanced = 2,
        Level3 = 2,
        Custom = 2,

        Performance = 3,

        // Full speed: the pages pass Turbo, the busy text is looked up under Extreme.
        Turbo = 4,
        Extreme = 4,

        // The lowest curve a header may run (zero-RPM mode of the advanced page).
        LowestBound = 5,
    }
}
