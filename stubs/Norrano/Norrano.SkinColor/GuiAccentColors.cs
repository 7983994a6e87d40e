// Stand-in for the maker's framework (Norrano.SkinColor): the accent colours of the programs' skin.
namespace Norrano.SkinColor
{
    // HwmConsole names its accent and icon folder with ToString(), which gives Blue, Green, Orange and Red (.NET 10).
    public enum GuiAccentColors
    {
        // Not read yet (ThermalConsole.UserControls history control).
        Unknown = 0,

        // Blue: DodgerBlue (Norrano.OxyPlotControls OxyPlotConfig), Cyan (ThermalConsole.UserControls), both drawn 0,165,255; Default (the chart's default accent).
        Blue = 1,
        DodgerBlue = 1,
        Cyan = 1,
        Default = 1,

        // Green: BlueGreen (Norrano.OxyPlotControls) and Lime (ThermalConsole.UserControls), both drawn 125,225,0.
        Green = 2,
        BlueGreen = 2,
        Lime = 2,

        // Orange: Gold (Norrano.OxyPlotControls), drawn 255,100,0.
        Orange = 3,
        Gold = 3,

        // Red: Crimson (Norrano.OxyPlotControls), drawn 255,0,0.
        Red = 4,
        Crimson = 4,

        // Only ThermalConsole's fan test chart names it, beside Red, Green and Blue; kept apart as the code does not show which it is.
        Yellow = 5,
    }
}
