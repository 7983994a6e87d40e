// Stand-in for the maker's framework (Norrano.Processor): the processor of the simulated board, read from
// THERMALCONSOLE_CPU_VENDOR ("Intel", the default, or "AMD"); no CPUID is run.
using System;

namespace Norrano.Processor
{
    public static class ProcessorInterpretor
    {
        public const string VendorVariable = "THERMALCONSOLE_CPU_VENDOR";

        // The family is the one the vendor's current desktop processors report (Intel 6, AMD 17h).
        public static void GetProcessorManufacturerByPreparation(out ProcessorVendors pVendor, out uint pFamily)
        {
            string text = Environment.GetEnvironmentVariable(VendorVariable);
            bool amd = !string.IsNullOrWhiteSpace(text) && text.Trim().StartsWith("AMD", StringComparison.OrdinalIgnoreCase);
            pVendor = amd ? ProcessorVendors.AMD : ProcessorVendors.Intel;
            pFamily = amd ? 0x17u : 6u;
        }
    }
}
