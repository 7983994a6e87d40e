// Stand-in for the maker's older framework (Norrano.Themes): the older screens' colour theme, the same stored choice as
// the skin's accent colour (GuiSkinInfo): Blue, Green and Orange give the theme of that name, any other accent Standard.
using System;

using Norrano.SkinColor;

namespace Norrano.Themes
{
    public class ThemeColorManager : IDisposable
    {
        public delegate void ThemeColorChangedEventHandler(object sender, EventArgs e);

        private readonly GuiSkinInfo m_skinInfo = new GuiSkinInfo();

        public event ThemeColorChangedEventHandler ThemeColorChanged;

        public ThemeColorManager()
        {
            m_skinInfo.GuiAccentColorChanged += (sender, e) => ThemeColorChanged?.Invoke(this, EventArgs.Empty);
        }

        public void GetColor(ref ThemeColor pThemeColor)
        {
            GuiAccentColors accentColor;
            m_skinInfo.GetColor(out accentColor);
            if (!Enum.TryParse(accentColor.ToString(), true, out pThemeColor))
            {
                pThemeColor = ThemeColor.Standard;
            }
        }

        public void Dispose()
        {
            m_skinInfo.Dispose();
        }
    }
}
