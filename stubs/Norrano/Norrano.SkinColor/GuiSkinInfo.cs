// Stand-in for the maker's framework (Norrano.SkinColor): the user's skin (accent colour, base theme, board product
// line), stored in the data folder (Skin.txt: "AccentColor=Blue", "AppTheme=BaseDark", "MotherboardProductType=Standard").
// An instance that watches raises its events when any process changes the stored accent colour or theme.
using System;
using System.IO;

using Norrano.Simulation;

namespace Norrano.SkinColor
{
    public delegate void AppAccentColorChangedEventHandler(GuiAccentColors newAccentColor);

    public delegate void AppThemeChangedEventHandler(AppThemeTypes newAppTheme);

    public class GuiAccentColorChangedEventArgs : EventArgs
    {
        public GuiAccentColorChangedEventArgs(GuiAccentColors accentColor)
        {
            AccentColor = accentColor;
        }

        public GuiAccentColors AccentColor { get; private set; }
    }

    public class GuiAppThemeChangedEventArgs : EventArgs
    {
        public GuiAppThemeChangedEventArgs(AppThemeTypes appTheme)
        {
            AppTheme = appTheme;
        }

        public AppThemeTypes AppTheme { get; private set; }
    }

    public class GuiSkinInfo : IDisposable
    {
        private const string FileName = "Skin.txt";

        private FileSystemWatcher m_accentColorWatcher;
        private FileSystemWatcher m_appThemeWatcher;

        public event EventHandler<GuiAccentColorChangedEventArgs> GuiAccentColorChanged;

        public event EventHandler<GuiAppThemeChangedEventArgs> GuiAppThemeChanged;

        public GuiSkinInfo() : this(true)
        {
        }

        // bWatch: follow changes made by other processes (raise the events).
        public GuiSkinInfo(bool bWatch)
        {
            if (bWatch)
            {
                m_accentColorWatcher = StoredFile.WatchValue(FileName, () => StoredFile.ReadSetting(FileName, "AccentColor", null), () =>
                {
                    GuiAccentColors accentColor;
                    GetColor(out accentColor);
                    GuiAccentColorChanged?.Invoke(this, new GuiAccentColorChangedEventArgs(accentColor));
                });
                m_appThemeWatcher = StoredFile.WatchValue(FileName, () => StoredFile.ReadSetting(FileName, "AppTheme", null), () =>
                {
                    AppThemeTypes appTheme;
                    GetAppTheme(out appTheme);
                    GuiAppThemeChanged?.Invoke(this, new GuiAppThemeChangedEventArgs(appTheme));
                });
            }
        }

        public void GetColor(out GuiAccentColors pAccentColor)
        {
            pAccentColor = Read("AccentColor", GuiAccentColors.Blue);
        }

        public void GetAppTheme(out AppThemeTypes pAppTheme)
        {
            pAppTheme = Read("AppTheme", AppThemeTypes.BaseDark);
        }

        public void GetMotherboardType(out MotherboardProductTypes pMotherboardProductType)
        {
            pMotherboardProductType = Read("MotherboardProductType", MotherboardProductTypes.Standard);
        }

        public void Dispose()
        {
            m_accentColorWatcher?.Dispose();
            m_appThemeWatcher?.Dispose();
            m_accentColorWatcher = null;
            m_appThemeWatcher = null;
        }

        private static T Read<T>(string name, T defaultValue) where T : struct
        {
            T value;
            return Enum.TryParse(StoredFile.ReadSetting(FileName, name, string.Empty), true, out value) ? value : defaultValue;
        }
    }
}
