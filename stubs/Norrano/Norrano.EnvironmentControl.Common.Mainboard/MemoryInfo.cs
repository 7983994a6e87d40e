// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard): the module in one memory slot.
namespace Norrano.EnvironmentControl.Common.Mainboard
{
    public class MemoryInfo
    {
        // The slot's name, shown in the slot list.
        public string Title { get; set; } = string.Empty;

        public string SerialNumber { get; set; } = string.Empty;

        public string Type { get; set; } = string.Empty;

        public string Capacity { get; set; } = string.Empty;

        public string MaxFrequency { get; set; } = string.Empty;

        public string Manufacture { get; set; } = string.Empty;

        public string Date { get; set; } = string.Empty;
    }
}
