// Stand-in for the maker's older framework (Norrano.Themes): the older screens' colour themes.
namespace Norrano.Themes
{
    public enum ThemeColor
    {
        Standard = 0,
        Black = 1,
        White = 2,

        // Orange (the history record window) and ORANGE (the calibration window's icon folder).
        Orange = 3,
        ORANGE = 3,

        BLUE = 4,
        GREEN = 5,
        PURPLE = 6,
    }
}
