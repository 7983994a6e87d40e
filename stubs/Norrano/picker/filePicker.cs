// Stand-in for the file picker the code imports (picker): picks one or more files with the standard open-file dialog.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Win32;

namespace picker
{
    public class filePicker
    {
        private List<string> m_selectedItems = new List<string>();

        public SelectionMode SeletMode { get; set; }

        /// <summary>File patterns separated by '|', e.g. "*.xml|*.*": each is one choice of the dialog, the first chosen at the start.</summary>
        public string FileFilter { get; set; }

        public string Title { get; set; }

        public string DefaultPath { get; set; }

        public bool? ShowDialog()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Title = Title,
                InitialDirectory = DefaultPath,
                Multiselect = (SeletMode != SelectionMode.Single),
                Filter = string.Join("|", (FileFilter ?? "*.*").Split('|').Select(pattern => pattern + "|" + pattern))
            };
            bool? result = dialog.ShowDialog();
            m_selectedItems = (result == true) ? dialog.FileNames.ToList() : new List<string>();
            return result;
        }

        /// <summary>The files chosen at the last ShowDialog (none if it was cancelled).</summary>
        public List<string> GetSelectedItems()
        {
            return m_selectedItems;
        }
    }
}
