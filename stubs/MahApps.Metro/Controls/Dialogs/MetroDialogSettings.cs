// Stand-in for MahApps.Metro's MetroDialogSettings: how a metro dialog is coloured.
namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>Theme: the window's background and text colours; Accented: white text on the accent colour.</summary>
    public enum MetroDialogColorScheme
    {
        Theme = 0,
        Accented = 1
    }

    public class MetroDialogSettings
    {
        public MetroDialogColorScheme ColorScheme { get; set; }
    }
}
