// Stand-in for the WMI video-controller query (Norrano.HardwareMonitor.Hardware.GraphicsCard): whether the simulated
// board's graphics card has a working driver ("GraphicsDriverAvailable" in Board.json), watched every 2 s once started.
using System;
using System.Threading;

using Norrano.Simulation;

namespace Norrano.HardwareMonitor.Hardware.GraphicsCard
{
    public class WmiVideoControllerDriverAvailabilityChangedEventArgs : EventArgs
    {
        public WmiVideoControllerDriverAvailabilityChangedEventArgs(bool driverAvailable)
        {
            DriverAvailabile = driverAvailable;
        }

        public bool DriverAvailabile { get; private set; }
    }

    public class WmiVideoControllerCheck
    {
        private Timer m_timer;
        private bool m_driverAvailable;

        public event EventHandler<WmiVideoControllerDriverAvailabilityChangedEventArgs> DriverAvailabilityChanged;

        public bool IsAnyExist()
        {
            return SimulatedBoard.Instance.GraphicsDriverAvailable;
        }

        public bool Start()
        {
            m_driverAvailable = IsAnyExist();
            if (m_timer == null)
            {
                m_timer = new Timer(state => Check(), null, 2000, 2000);
            }
            return true;
        }

        private void Check()
        {
            bool driverAvailable = IsAnyExist();
            if (driverAvailable != m_driverAvailable)
            {
                m_driverAvailable = driverAvailable;
                DriverAvailabilityChanged?.Invoke(this, new WmiVideoControllerDriverAvailabilityChangedEventArgs(driverAvailable));
            }
        }
    }
}
