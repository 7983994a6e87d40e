// Stand-in support for the maker's framework: the one store of stored fan profiles that every program shares. The
// profiles of a kind are one JSON list in the data folder (FanProfiles/<name>.json), entry i for fan header i;
// every instance raises ProfilesChanged when any process writes or deletes it (the file is watched from the first
// handler on).
using System;
using System.Collections.Generic;
using System.IO;

namespace Norrano.Simulation
{
    public abstract class FanProfileStore : IDisposable
    {
        protected readonly string m_fileName;

        private FileSystemWatcher m_watcher;
        private EventHandler m_profilesChanged;

        protected FanProfileStore(string fileName, int fanControlCount)
        {
            m_fileName = fileName;
            FanControlCount = fanControlCount;
        }

        public event EventHandler ProfilesChanged
        {
            add
            {
                if (m_watcher == null)
                {
                    m_watcher = StoredFile.Watch(m_fileName, () => m_profilesChanged?.Invoke(this, EventArgs.Empty));
                }
                m_profilesChanged += value;
            }
            remove { m_profilesChanged -= value; }
        }

        public int FanControlCount { get; set; }

        public void Dispose()
        {
            m_watcher?.Dispose();
            m_watcher = null;
        }
    }

    public abstract class FanProfileStore<T> : FanProfileStore where T : class
    {
        protected FanProfileStore(string fileName, int fanControlCount) : base(fileName, fanControlCount)
        {
        }

        public bool IsExist()
        {
            return Count(m_fileName) > 0;
        }

        // A profile is stored for the header.
        public bool IsExist(int fanControlIndex)
        {
            List<T> profiles = StoredFile.Load<List<T>>(m_fileName);
            return fanControlIndex >= 0 && fanControlIndex < profiles.Count && profiles[fanControlIndex] != null;
        }

        // Leaves the config as it is when no profile is stored for the header.
        public void Read(int fanControlIndex, ref T config)
        {
            List<T> profiles = StoredFile.Load<List<T>>(m_fileName);
            if (fanControlIndex >= 0 && fanControlIndex < profiles.Count && profiles[fanControlIndex] != null)
            {
                config = profiles[fanControlIndex];
            }
        }

        public void Write(int fanControlIndex, T config)
        {
            StoredFile.Change<List<T>>(m_fileName, profiles =>
            {
                while (profiles.Count <= fanControlIndex)
                {
                    profiles.Add(null);
                }
                profiles[fanControlIndex] = config;
            });
        }

        // The number of fan headers the store has room for: the last header with a stored profile, plus one.
        protected static int Count(string fileName)
        {
            return StoredFile.Exists(fileName) ? StoredFile.Load<List<T>>(fileName).Count : 0;
        }

        protected static void Delete(string fileName)
        {
            StoredFile.Delete(fileName);
        }
    }
}
