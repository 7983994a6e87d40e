// Stand-in for MahApps.Metro's DialogManager: shows and hides metro dialogs on the overlay layer of a MetroWindow.
using System.Threading.Tasks;

namespace MahApps.Metro.Controls.Dialogs
{
    public static class DialogManager
    {
        /// <summary>The dialog is on the window once this returns (there is no animation to wait for).</summary>
        public static Task ShowMetroDialogAsync(this MetroWindow window, BaseMetroDialog dialog)
        {
            window.AddDialog(dialog);
            return Task.CompletedTask;
        }

        public static Task HideMetroDialogAsync(this MetroWindow window, BaseMetroDialog dialog)
        {
            window.RemoveDialog(dialog);
            return Task.CompletedTask;
        }
    }
}
