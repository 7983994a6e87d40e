// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard): what is known of the processor.
namespace Norrano.EnvironmentControl.Common.Mainboard
{
    public class ProcessorInfo
    {
        public string Name { get; set; } = string.Empty;

        public string CodeName { get; set; } = string.Empty;

        public string Socket { get; set; } = string.Empty;

        public string Technology { get; set; } = string.Empty;

        public string Specification { get; set; } = string.Empty;

        public int CoreCount { get; set; }

        public int ThreadCount { get; set; }
    }
}
