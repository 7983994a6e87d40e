// Stand-in for the maker's framework (Norrano.SkinColor): the product line of the board, which picks the skin's logo,
// glow and backgrounds. The numbers of Standard..Workstation are the app-bar logo selection codes (HwmConsole casts them).
namespace Norrano.SkinColor
{
    public enum MotherboardProductTypes
    {
        Unknown_Unknown = 0,

        // The ordinary desktop board: each file's default line (ThermalConsole hardware-monitor window, advanced fan page, main menu).
        Standard = 1,
        OrdinaryMotherboardProduct = 1,
        Generic_Desktop = 1,
        CommercialDesktop = 1,
        Vision3DX = 1,

        // The gaming line.
        Gaming = 2,
        Motherboard_Gaming = 2,
        XtremeGaming = 2,

        // The higher gaming lines.
        Enthusiast = 3,
        Motherboard_Elite_Gaming = 3,
        Workstation = 5,
        Motherboard_Professional_Gaming = 5,

        // The creator line.
        Creator = 4,
        VisionD_Series = 4,

        // Each of the following is kept apart: the code does not show it to be one of the lines above.
        AiBook = 6,
        ItemD = 7,
        Gen1 = 8,
        Gen2 = 9,
        Gen3 = 10,
    }
}
