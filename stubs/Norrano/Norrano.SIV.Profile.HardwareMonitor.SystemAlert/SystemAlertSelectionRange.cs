// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): the stored bounds of an alert,
// as whole numbers: the bound is LowerValue / Precision (1100 with a Precision of 1000 is 1.1 V).
namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public class SystemAlertSelectionRange
    {
        public int LowerValue { get; set; }

        public int UpperValue { get; set; }

        public int Precision { get; set; } = 1;
    }
}
