// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): which bound of an alert's range
// is its limit: a reading below LowerValue, or above UpperValue, raises the alert. A voltage alert uses both bounds.
namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public enum TuningSelectingRangeTypes
    {
        Range = 0,
        LowerValue = 1,
        UpperValue = 2,
    }
}
