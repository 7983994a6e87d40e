using System;
using System.IO;

namespace ThermalConsole.Tests
{
    // A fresh data folder for each test of a class whose stores live there. The environment names the folder for the
    // whole process, so such classes share the collection "DataFolder" and never run at the same time.
    public abstract class DataFolderTest : IDisposable
    {
        protected readonly string m_dataFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected DataFolderTest()
        {
            Environment.SetEnvironmentVariable("THERMALCONSOLE_DATA_DIR", m_dataFolder);
            Directory.CreateDirectory(m_dataFolder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("THERMALCONSOLE_DATA_DIR", null);
            Directory.Delete(m_dataFolder, true);
        }
    }
}
