// Stand-in for the maker's framework (Norrano.SkinColor): the colours of an accent, as the charts draw it (Blue
// 0,165,255, Green 125,225,0, Orange 255,100,0, Red 255,0,0, Yellow 255,255,0), and the darker one of menu borders.
using System.Windows.Media;

namespace Norrano.SkinColor
{
    public static class GuiSkinInfoConverter
    {
        public static Color ToColor(GuiAccentColors accentColor, byte alpha)
        {
            switch (accentColor)
            {
                case GuiAccentColors.Green:
                    return Color.FromArgb(alpha, 125, 225, 0);
                case GuiAccentColors.Orange:
                    return Color.FromArgb(alpha, 255, 100, 0);
                case GuiAccentColors.Red:
                    return Color.FromArgb(alpha, 255, 0, 0);
                case GuiAccentColors.Yellow:
                    return Color.FromArgb(alpha, 255, 255, 0);
                default:
                    return Color.FromArgb(alpha, 0, 165, 255);
            }
        }

        // The accent at half its brightness.
        public static Color ToMenuBorderColor(GuiAccentColors accentColor, byte alpha)
        {
            Color color = ToColor(accentColor, alpha);
            return Color.FromArgb(alpha, (byte)(color.R / 2), (byte)(color.G / 2), (byte)(color.B / 2));
        }
    }
}
