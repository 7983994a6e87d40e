// Stand-in for the maker's framework (Norrano.SIV.Profile.Preferences): the programs' preferences, stored in the data
// folder (AppPreferences.txt: "DebugMode=True" shows thermald's debug log). Raises DebugModeChanged when any process
// changes the stored debug mode.
using System;
using System.IO;

using Norrano.Simulation;

namespace Norrano.SIV.Profile.Preferences
{
    public class AppPreferences : IDisposable
    {
        private const string FileName = "AppPreferences.txt";

        private FileSystemWatcher m_watcher;

        public event EventHandler DebugModeChanged;

        public AppPreferences()
        {
            m_watcher = StoredFile.WatchValue(FileName, () => IsDebugMode().ToString(), () => DebugModeChanged?.Invoke(this, EventArgs.Empty));
        }

        public bool IsDebugMode()
        {
            return string.Equals(StoredFile.ReadSetting(FileName, "DebugMode", "False"), "True", StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
            m_watcher?.Dispose();
            m_watcher = null;
        }
    }
}
