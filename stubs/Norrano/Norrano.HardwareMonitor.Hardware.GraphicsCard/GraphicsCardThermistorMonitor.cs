// Stand-in for the graphics card's driver (Norrano.HardwareMonitor.Hardware.GraphicsCard): the simulated card's two
// temperature sensors, read every Interval milliseconds on a worker thread and handed on through DataAvailable.
using System;
using System.Collections.Generic;
using System.Timers;

namespace Norrano.HardwareMonitor.Hardware.GraphicsCard
{
    public class GraphicsCardThermistorMonitor
    {
        private readonly Timer m_timer = new Timer();
        private readonly DateTime m_start = DateTime.Now;

        public event EventHandler<TemperatureSensorDataAvailableEventArgs> DataAvailable;

        public GraphicsCardThermistorMonitor()
        {
            m_timer.Elapsed += Timer_Elapsed;
        }

        public double Interval
        {
            get { return m_timer.Interval; }
            set { m_timer.Interval = value; }
        }

        public bool Start()
        {
            m_timer.Start();
            return true;
        }

        public void Stop()
        {
            m_timer.Stop();
        }

        public bool IsRunning()
        {
            return m_timer.Enabled;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The core follows a slow load cycle; the hot spot runs a few degrees above it.
            double core = Math.Round(58 + 12 * Math.Sin((DateTime.Now - m_start).TotalSeconds / 40), 1);
            List<TemperatureSensorData> datas = new List<TemperatureSensorData>
            {
                new TemperatureSensorData { Title = "GPU Core", Value = core },
                new TemperatureSensorData { Title = "GPU Hot Spot", Value = core + 8 },
            };
            DataAvailable?.Invoke(this, new TemperatureSensorDataAvailableEventArgs(datas));
        }
    }
}
