// Stand-in for the maker's framework (Norrano.SIV.Profile): which set of stored profiles is meant; the programs use only
// the default set, the one the fan pages apply.
namespace Norrano.SIV.Profile
{
    public enum ProfileSaveTypes
    {
        Default = 0,
    }
}
