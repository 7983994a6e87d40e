// Stand-in for the maker's framework (Norrano.SIV.Profile.Preferences): a close request flag that one program sets for
// another, stored in the data folder (AppClose.txt: "CloseStatus=True"). Raises CloseStatusChanged when any process
// changes it.
using System;
using System.IO;

using Norrano.Simulation;

namespace Norrano.SIV.Profile.Preferences
{
    public class CloseStatusChangedEventArgs : EventArgs
    {
    }

    public class AppCloseInfo : IDisposable
    {
        private const string FileName = "AppClose.txt";

        private FileSystemWatcher m_watcher;

        public event EventHandler<CloseStatusChangedEventArgs> CloseStatusChanged;

        public AppCloseInfo()
        {
            m_watcher = StoredFile.WatchValue(FileName, () => IsCloseStatus().ToString(),
                                              () => CloseStatusChanged?.Invoke(this, new CloseStatusChangedEventArgs()));
        }

        private bool IsCloseStatus()
        {
            return string.Equals(StoredFile.ReadSetting(FileName, "CloseStatus", "False"), "True", StringComparison.OrdinalIgnoreCase);
        }

        public void EnableCloseStatus(bool bEnable)
        {
            StoredFile.WriteSetting(FileName, "CloseStatus", bEnable.ToString());
        }

        public void Dispose()
        {
            m_watcher?.Dispose();
            m_watcher = null;
        }
    }
}
