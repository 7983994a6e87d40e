// Stand-in for the maker's framework (Norrano.Processor): the maker of a processor.
namespace Norrano.Processor
{
    public enum ProcessorVendors
    {
        Unknown = 0,
        Intel = 1,
        AMD = 2,
    }
}
