// Stand-in for the maker's framework (Norrano.SkinColor): the base theme of the programs' skin.
namespace Norrano.SkinColor
{
    public enum AppThemeTypes
    {
        // Dark: BaseDark is its MahApps theme name (HwmConsole), Dark the short name (ThermalConsole.UserControls).
        BaseDark = 0,
        Dark = 0,

        // Light: BaseLight is its MahApps theme name (HwmConsole passes the enum's name to MahApps).
        BaseLight = 1,
        Light = 1,
    }
}
