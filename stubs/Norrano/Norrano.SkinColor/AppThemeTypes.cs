// Stand-in for the maker's framework (Norrano.SkinColor): the base theme of the programs' skin.
namespace Norrano.SkinColor
{
    public enum AppThemeTypes
    {
        // Dark: BaseDark is its MahApps theme name (003), Dark the short name (006).
        BaseDark = 0,
        Dark = 0,

        // Light: BaseLight is its MahApps theme name (003 passes the enum's name to MahApps).
        BaseLight = 1,
        Light = 1,
    }
}
