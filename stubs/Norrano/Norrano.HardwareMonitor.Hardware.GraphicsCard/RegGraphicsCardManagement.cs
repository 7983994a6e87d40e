// Stand-in for the maker's framework (Norrano.HardwareMonitor.Hardware.GraphicsCard): the graphics card's shared state,
// written by sensord and read by ThermalConsole, in the data folder (GraphicsCard.txt: "Exist=True", "UseFlag=InUse",
// "Title=GPU Hot Spot", "Temperature=63.5"). Raises UseFlagChanged when any process changes the stored use flag.
using System;
using System.Globalization;
using System.IO;

using Norrano.Simulation;

namespace Norrano.HardwareMonitor.Hardware.GraphicsCard
{
    public class RegGraphicsCardManagement
    {
        public const string FileName = "GraphicsCard.txt";

        private static readonly Lazy<RegGraphicsCardManagement> s_instance = new Lazy<RegGraphicsCardManagement>(() => new RegGraphicsCardManagement());

        private readonly FileSystemWatcher m_watcher;

        public event EventHandler<HardwareMonitorUseFlagChangedEventArgs> UseFlagChanged;

        private RegGraphicsCardManagement()
        {
            m_watcher = StoredFile.WatchValue(FileName, () => StoredFile.ReadSetting(FileName, "UseFlag", string.Empty), () =>
            {
                HardwareMonitorUseFlags useFlag;
                ReadUseFlag(out useFlag);
                UseFlagChanged?.Invoke(this, new HardwareMonitorUseFlagChangedEventArgs(useFlag));
            });
        }

        public static RegGraphicsCardManagement Instance
        {
            get { return s_instance.Value; }
        }

        public void WriteExist(bool bExist)
        {
            StoredFile.WriteSetting(FileName, "Exist", bExist.ToString());
        }

        public bool WriteUseFlag(HardwareMonitorUseFlags useFlag)
        {
            StoredFile.WriteSetting(FileName, "UseFlag", useFlag.ToString());
            return true;
        }

        public void ReadUseFlag(out HardwareMonitorUseFlags pUseFlag)
        {
            if (!Enum.TryParse(StoredFile.ReadSetting(FileName, "UseFlag", string.Empty), out pUseFlag))
            {
                pUseFlag = HardwareMonitorUseFlags.NotInUse;
            }
        }

        // The card's reading that the fan controller is fed.
        public bool Write(TemperatureSensorData data)
        {
            StoredFile.WriteSetting(FileName, "Title", data.Title);
            StoredFile.WriteSetting(FileName, "Temperature", data.Value.ToString(CultureInfo.InvariantCulture));
            return true;
        }
    }
}
