using System.Windows;
using System.Windows.Media;
using Norrano.SkinColor;

// One file for both programs that skin their windows this way: HwmConsole compiles it as HwmConsole.Themes, and
// ThermalConsole links it with THERMALCONSOLE defined, as ThermalConsole.Themes.
#if THERMALCONSOLE
namespace ThermalConsole.Themes
#else
namespace HwmConsole.Themes
#endif
{
    /// <summary>
    /// The window brushes of a board product line. With bFollowAccent the brush is the MahApps accent brush; otherwise
    /// the gaming lines have their own dark background and red glow, and the other lines take the theme's window
    /// background (WhiteBrush) and the accent glow.
    /// </summary>
    static class AppColorThemeFinder
    {
        public static Brush FindWindowGlowBrush(FrameworkElement element, MotherboardProductTypes productType, bool bFollowAccent)
        {
            if (!bFollowAccent && IsGamingLine(productType))
            {
                return new SolidColorBrush(Color.FromRgb(0xC8, 0x10, 0x2E));
            }
            return element.TryFindResource("AccentColorBrush") as Brush;
        }

        public static Brush FindWindowBackgroundBrush(FrameworkElement element, MotherboardProductTypes productType, bool bFollowAccent)
        {
            if (bFollowAccent)
            {
                return element.TryFindResource("AccentColorBrush") as Brush;
            }
            if (IsGamingLine(productType))
            {
                return new SolidColorBrush(Color.FromRgb(0x14, 0x14, 0x14));
            }
            return element.TryFindResource("WhiteBrush") as Brush;
        }

        private static bool IsGamingLine(MotherboardProductTypes productType)
        {
            return productType == MotherboardProductTypes.Gaming
                || productType == MotherboardProductTypes.Enthusiast
                || productType == MotherboardProductTypes.Workstation;
        }
    }
}
