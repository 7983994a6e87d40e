// Stand-in for the maker's framework (Norrano.Engine.Utilities): the engine service that owns the hardware. A plain
// stand-in: no Windows service is touched. It counts as installed, is stopped until Start() and then runs for the
// life of the process, raising Running on the caller's thread when it starts; nothing stops it, so Stopped stays quiet.
using System;
using System.ServiceProcess;

namespace Norrano.Engine.Utilities
{
    public class EasyTuneEngineServiceAsynchronizeManagement : IDisposable
    {
        // Shared by every manager of the process: the service is one.
        private static ServiceControllerStatus s_status = ServiceControllerStatus.Stopped;

        public event EventHandler Running;

        public event EventHandler Stopped;

        public ServiceControllerStatus Status
        {
            get { return s_status; }
        }

        public bool IsInstall()
        {
            return true;
        }

        public void Start()
        {
            if (s_status == ServiceControllerStatus.Running)
            {
                return;
            }
            s_status = ServiceControllerStatus.Running;
            Running?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Running = null;
            Stopped = null;
        }
    }
}
