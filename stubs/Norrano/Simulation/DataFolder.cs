// Stand-in support for the maker's framework: the one folder under which every stand-in store keeps its files.
using System;
using System.IO;

namespace Norrano.Simulation
{
    internal static class DataFolder
    {
        public const string VariableName = "THERMALCONSOLE_DATA_DIR";

        /// <summary>The folder (created on first use): THERMALCONSOLE_DATA_DIR, else CommonApplicationData/Norrano/ThermalConsole.</summary>
        public static string Path
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(VariableName);
                if (string.IsNullOrEmpty(folder))
                {
                    folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                    "Norrano", "ThermalConsole");
                }
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>Full path of a file in the data folder; sub-folders in the name are created.</summary>
        public static string File(string name)
        {
            string full = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
            return full;
        }
    }
}
