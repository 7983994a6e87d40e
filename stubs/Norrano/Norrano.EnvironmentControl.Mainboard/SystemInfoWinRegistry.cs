// Stand-in for the maker's older framework (Norrano.EnvironmentControl.Mainboard): the system information a product keeps
// in its registry key, kept in the data folder instead (SystemInfo/<product>.json). Each Refresh stores what the board
// reads now (SystemInfoControlModule); the Reads give what is stored.
using System.IO;

using Norrano.Engine.EnvironmentControl.Mainboard;
using Norrano.EnvironmentControl.Common.Mainboard;
using Norrano.Simulation;

namespace Norrano.EnvironmentControl.Mainboard
{
    public class SystemInfoWinRegistry
    {
        private readonly string m_fileName;

        public SystemInfoWinRegistry(string productName)
        {
            m_fileName = Path.Combine("SystemInfo", productName + ".json");
        }

        public void RefreshClocks()
        {
            string[] clocks = new string[4];
            new SystemInfoControlModule().GetCurrentProcessorFrequency(out clocks[0], out clocks[1], out clocks[2], out clocks[3]);
            StoredFile.Change<StoredSystemInfo>(m_fileName, info => info.Clocks = clocks);
        }

        // Leaves the texts as they are while no clocks are stored.
        public void ReadClocks(ref string pCpuFrequency, ref string pBclkFrequency, ref string pMultiplier, ref string pDramFrequency)
        {
            string[] clocks = StoredFile.Load<StoredSystemInfo>(m_fileName).Clocks;
            if (clocks != null)
            {
                pCpuFrequency = clocks[0];
                pBclkFrequency = clocks[1];
                pMultiplier = clocks[2];
                pDramFrequency = clocks[3];
            }
        }

        public bool IsMotherboardInfoExist()
        {
            return StoredFile.Load<StoredSystemInfo>(m_fileName).Motherboard != null;
        }

        public void RefreshMotherboardInfo()
        {
            MotherboardInfo motherboard = new MotherboardInfo();
            new SystemInfoControlModule().GetMotherboardInfo(ref motherboard);
            StoredFile.Change<StoredSystemInfo>(m_fileName, info => info.Motherboard = motherboard);
        }

        public void ReadMotherboard(ref MotherboardInfo pInfo)
        {
            pInfo = StoredFile.Load<StoredSystemInfo>(m_fileName).Motherboard ?? pInfo;
        }

        public bool IsProcessorInfoExist()
        {
            return StoredFile.Load<StoredSystemInfo>(m_fileName).Processor != null;
        }

        public void RefreshProcessorInfo()
        {
            ProcessorInfo processor = new ProcessorInfo();
            new SystemInfoControlModule().GetProcessorInfo(ref processor);
            StoredFile.Change<StoredSystemInfo>(m_fileName, info => info.Processor = processor);
        }

        public void ReadProcessor(ref ProcessorInfo pInfo)
        {
            pInfo = StoredFile.Load<StoredSystemInfo>(m_fileName).Processor ?? pInfo;
        }

        // The memory modules are stored the first time they are asked for, as the board's driver fills the key.
        public void ReadMemory(ref MemoryInfoCollection pInfos)
        {
            MemoryInfoCollection memory = StoredFile.Load<StoredSystemInfo>(m_fileName).Memory;
            if (memory == null)
            {
                memory = new MemoryInfoCollection();
                new SystemInfoControlModule().GetMemoryInfos(ref memory);
                StoredFile.Change<StoredSystemInfo>(m_fileName, info => info.Memory = memory);
            }
            pInfos = memory;
        }

        public class StoredSystemInfo
        {
            // CPU clock, bus clock, multiplier and memory clock, as the board reads them.
            public string[] Clocks { get; set; }

            public MotherboardInfo Motherboard { get; set; }

            public ProcessorInfo Processor { get; set; }

            public MemoryInfoCollection Memory { get; set; }
        }
    }
}
