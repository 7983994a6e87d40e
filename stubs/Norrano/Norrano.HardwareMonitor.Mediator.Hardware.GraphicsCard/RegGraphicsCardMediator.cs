// Stand-in for the maker's framework (Norrano.HardwareMonitor.Mediator.Hardware.GraphicsCard): the user interface's side
// of the graphics card's shared state that sensord writes (RegGraphicsCardManagement's GraphicsCard.txt): whether a card
// is there, its temperature reading, and the use flag the two hand each other. Raises DataAvailable when sensord has
// written a new reading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.HardwareMonitor.Hardware;
using Norrano.HardwareMonitor.Hardware.GraphicsCard;
using Norrano.Simulation;

namespace Norrano.HardwareMonitor.Mediator.Hardware.GraphicsCard
{
    public class RegGraphicsCardMediator
    {
        private static readonly Lazy<RegGraphicsCardMediator> s_instance = new Lazy<RegGraphicsCardMediator>(() => new RegGraphicsCardMediator());

        private readonly FileSystemWatcher m_watcher;
        private string m_lastReading = string.Empty;

        public event EventHandler<HardwareMonitoredDataAvailableEventArgs> DataAvailable;

        private RegGraphicsCardMediator()
        {
            m_watcher = StoredFile.Watch(RegGraphicsCardManagement.FileName, StoredState_Changed);
        }

        public static RegGraphicsCardMediator Instance
        {
            get { return s_instance.Value; }
        }

        public bool IsExist()
        {
            bool bExist;
            return bool.TryParse(StoredFile.ReadSetting(RegGraphicsCardManagement.FileName, "Exist", string.Empty), out bExist) && bExist;
        }

        public void ReadUseFlag(out HardwareMonitorUseFlags pUseFlag)
        {
            RegGraphicsCardManagement.Instance.ReadUseFlag(out pUseFlag);
        }

        public bool WriteUseFlag(HardwareMonitorUseFlags useFlag)
        {
            return RegGraphicsCardManagement.Instance.WriteUseFlag(useFlag);
        }

        // The card's temperature reading, when sensord has written one.
        public void Read(ref List<HardwareMonitoredData> pDatas)
        {
            double value;
            pDatas.Clear();
            string title = StoredFile.ReadSetting(RegGraphicsCardManagement.FileName, "Title", "VGA");
            if (double.TryParse(StoredFile.ReadSetting(RegGraphicsCardManagement.FileName, "Temperature", string.Empty),
                                NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                pDatas.Add(new HardwareMonitoredData
                {
                    Type = SensorTypes.Temperature,
                    Title = title,
                    Value = value,
                    Unit = "℃",
                    DetectionTime = StoredFile.LastWriteTime(RegGraphicsCardManagement.FileName).ToLocalTime(),
                    DisplayItem = true,
                });
            }
        }

        private void StoredState_Changed()
        {
            List<HardwareMonitoredData> datas = new List<HardwareMonitoredData>();
            if (!IsExist())
            {
                return;
            }
            Read(ref datas);
            string reading = datas.Count == 0 ? string.Empty : datas[0].Title + "=" + datas[0].Value.ToString(CultureInfo.InvariantCulture);
            if (datas.Count == 0 || reading == m_lastReading)
            {
                return;
            }
            m_lastReading = reading;
            HardwareMonitoredDataCollection newData = new HardwareMonitoredDataCollection();
            newData.AddRange(datas);
            DataAvailable?.Invoke(this, new HardwareMonitoredDataAvailableEventArgs(newData));
        }
    }
}
