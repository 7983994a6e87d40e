using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ThermalConsole.MetroDialog.Structures;

namespace ThermalConsole.MetroDialog
{
    /// <summary>
    /// Lets the user pick the fan headers that take the current header's curve too. The current
    /// header is always included, and a header whose auto fan stop support differs from the current
    /// one's cannot be picked. Apply raises ApplyClick with one flag per header (the owner hides the
    /// dialog); Cancel hides it.
    /// </summary>
    public partial class FanControlConfigurationSynchronizedSelectionDialog : BaseMetroDialog
    {
        private readonly MetroWindow m_parentWindow;

        public event FanControlConfigurationSynchronizedSelectionChangedEventHandler ApplyClick;

        public FanControlConfigurationSynchronizedSelectionDialog(MetroWindow parentWindow)
            : this(parentWindow, null)
        {
        }

        public FanControlConfigurationSynchronizedSelectionDialog(MetroWindow parentWindow, MetroDialogSettings settings)
            : base(parentWindow, settings)
        {
            InitializeComponent();

            m_parentWindow = parentWindow;
        }

        public void Initialize(FanControlConfigurationSynchronizedSelection selection)
        {
            FanControlShortDescription source = selection.Descriptions[selection.Index];

            _pnlFanControls.Children.Clear();
            for (int i = 0; i < selection.Descriptions.Count; i++)
            {
                FanControlShortDescription description = selection.Descriptions[i];

                _pnlFanControls.Children.Add(new CheckBox()
                {
                    Margin = new Thickness(0, 3, 0, 3),
                    Content = description.Title,
                    IsChecked = description.IsSelected || i == selection.Index,
                    IsEnabled = i != selection.Index && description.IsSupported4AutoFanStop == source.IsSupported4AutoFanStop,
                });
            }
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (ApplyClick != null)
            {
                ApplyClick(this, new FanControlConfigurationSynchronizedSelectionChangedEventArgs(_pnlFanControls.Children.OfType<CheckBox>().Select(checkBox => checkBox.IsChecked == true).ToList()));
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            m_parentWindow.HideMetroDialogAsync(this);
        }
    }
}
