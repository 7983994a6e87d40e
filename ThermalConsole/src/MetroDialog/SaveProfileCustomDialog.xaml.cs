using System;
using System.IO;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;

namespace ThermalConsole.MetroDialog
{
    /// <summary>
    /// Asks where to save the fan profiles: a folder (the board's export folder at first) and an
    /// XML file name. The owner reads them with GetInfo on ApplyClick and hides the dialog.
    /// </summary>
    public partial class SaveProfileCustomDialog : BaseMetroDialog
    {
        public event EventHandler ApplyClick;

        public event EventHandler CancelClick;

        public SaveProfileCustomDialog(MetroWindow parentWindow)
            : this(parentWindow, null)
        {
        }

        public SaveProfileCustomDialog(MetroWindow parentWindow, MetroDialogSettings settings)
            : base(parentWindow, settings)
        {
            InitializeComponent();

            _txtDirectoryPath.Text = SmartFanConfigProfileImportExportManagement.GetExportPath();
        }

        /// <summary>
        /// The folder and the file name, which always ends in .xml.
        /// </summary>
        public void GetInfo(out string pDirectoryPath, out string pFileName)
        {
            pDirectoryPath = _txtDirectoryPath.Text.Trim();
            pFileName = _txtFileName.Text.Trim();

            if (!string.IsNullOrEmpty(pFileName) && !pFileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
            {
                pFileName += ".xml";
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFolderDialog folderDialog = new Microsoft.Win32.OpenFolderDialog() { InitialDirectory = _txtDirectoryPath.Text };

            if (folderDialog.ShowDialog() == true)
            {
                _txtDirectoryPath.Text = folderDialog.FolderName;
            }
        }

        /// <summary>
        /// A folder that doesn't exist yet is made before the owner writes into it.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            string strDirectoryPath = string.Empty;
            string strFileName = string.Empty;

            this.GetInfo(out strDirectoryPath, out strFileName);
            try
            {
                if (!string.IsNullOrEmpty(strDirectoryPath))
                {
                    Directory.CreateDirectory(strDirectoryPath);
                }
            }
            catch (Exception ex)
            {
                // The owner's write then fails and is logged there.
                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Warning);
            }

            if (ApplyClick != null)
            {
                ApplyClick(this, EventArgs.Empty);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (CancelClick != null)
            {
                CancelClick(this, EventArgs.Empty);
            }
        }
    }
}
