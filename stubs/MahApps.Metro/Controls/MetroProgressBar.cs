// Stand-in for MahApps.Metro's MetroProgressBar: a progress bar (IsIndeterminate for a busy bar) with the default look.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroProgressBar : ProgressBar
    {
    }
}
