/*
 * Defines a tool-entry record (title, meta file, three image strings, an unsaved-changes flag) and
 * an ObservableCollection of them that notifies WPF bindings of changes.
 */
using System.Collections.ObjectModel;

namespace ThermalConsole
{
    class ToolMeta {
        public string Title { get; set; }
        public string MetaFile { get; set; }
        public string NormalImage { get; set; }
        public string ActiveImage { get; set; }
        public string HoverImage { get; set; }
        public bool CheckUnsavedChanges { get; set; }
        public ToolMeta() { }
    }
    class ToolMetaCollection : ObservableCollection<ToolMeta>
    {
        public ToolMetaCollection() { }
    }
}
