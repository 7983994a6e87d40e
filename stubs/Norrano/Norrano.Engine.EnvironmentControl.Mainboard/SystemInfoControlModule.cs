// Stand-in for the maker's engine (Norrano.Engine.EnvironmentControl.Mainboard): the system information of the simulated
// board (Norrano.Simulation.SimulatedBoard): its model, BIOS, processor (of the maker Norrano.Processor reads) and two
// memory modules, and the clocks it reads.
using System;
using System.Globalization;

using Norrano.EnvironmentControl.Common.Mainboard;
using Norrano.Processor;
using Norrano.Simulation;

namespace Norrano.Engine.EnvironmentControl.Mainboard
{
    /// <summary>
    /// Reads system information from the simulated board: the CPU, bus and memory clocks as "0.00
    /// MHZ" texts, with the multiplier as the CPU clock over the fixed 100 MHz bus (3600 gives
    /// "36.00"). It also gives a model named by group number, a processor picked by the reported
    /// vendor, and two fixed DDR4 modules.
    /// </summary>
    public class SystemInfoControlModule : IDisposable
    {
        // The simulated board's base clock in MHz.
        private const double BusClock = 100;

        // The clocks as "0.00 MHZ" texts, the multiplier as "0.00".
        public void GetCurrentProcessorFrequency(out string pCurrentClock, out string pBusSpeed, out string pCoreMultiplier, out string pDramFrequency)
        {
            double cpuClock = SimulatedBoard.Instance.ReadCpuClock();
            pCurrentClock = ToMegahertz(cpuClock);
            pBusSpeed = ToMegahertz(BusClock);
            pCoreMultiplier = (cpuClock / BusClock).ToString("F2", CultureInfo.InvariantCulture);
            pDramFrequency = ToMegahertz(SimulatedBoard.MemoryClock);
        }

        public void GetMotherboardInfo(ref MotherboardInfo pInfo)
        {
            pInfo.Model = string.Format(CultureInfo.InvariantCulture, "Simulated board {0:X8}", SimulatedBoard.Instance.GroupNumber);
            pInfo.BiosVersion = "F1";
        }

        public void GetProcessorInfo(ref ProcessorInfo pInfo)
        {
            ProcessorVendors vendor;
            uint family;
            ProcessorInterpretor.GetProcessorManufacturerByPreparation(out vendor, out family);
            bool amd = vendor == ProcessorVendors.AMD;
            pInfo.Name = amd ? "AMD Ryzen 7 (simulated)" : "Intel Core i7 (simulated)";
            pInfo.CodeName = amd ? "Pinnacle Ridge" : "Coffee Lake";
            pInfo.Socket = amd ? "AM4" : "LGA1151";
            pInfo.Technology = amd ? "12 nm" : "14 nm";
            pInfo.Specification = amd ? "AMD Ryzen 7 @ 3.60GHz (simulated)" : "Intel Core i7 @ 3.60GHz (simulated)";
            pInfo.CoreCount = amd ? 8 : 6;
            pInfo.ThreadCount = amd ? 16 : 12;
        }

        public void GetMemoryInfos(ref MemoryInfoCollection pInfos)
        {
            pInfos.Clear();
            for (int slot = 1; slot <= 2; slot++)
            {
                pInfos.Add(new MemoryInfo
                {
                    Title = "DIMM " + slot.ToString(CultureInfo.InvariantCulture),
                    SerialNumber = slot.ToString("X8", CultureInfo.InvariantCulture),
                    Type = "DDR4",
                    Capacity = "8 GB",
                    MaxFrequency = "1600 MHz",
                    Manufacture = "Simulated",
                    Date = "2018/W12",
                });
            }
        }

        public void Dispose()
        {
        }

        private static string ToMegahertz(double value)
        {
            return value.ToString("F2", CultureInfo.InvariantCulture) + " MHZ";
        }
    }
}
