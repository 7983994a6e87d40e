// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan): a fan's calibration table, its points in
// the order they were measured (from full duty down).
using System.Collections.Generic;

namespace Norrano.SIV.Profile.CoolingDevice.Fan
{
    public class FanSpeedDataCollection : List<FanSpeedData>
    {
    }
}
