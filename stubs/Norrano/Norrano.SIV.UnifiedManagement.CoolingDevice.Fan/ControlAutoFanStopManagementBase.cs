// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan): auto fan stop, letting a fan
// header stop its fan below the first point of its curve, on boards from platform 4 on. The headers it is on for are
// stored in the data folder (AutoFanStop.txt: "<header index>=True"); Setup turns it on for each header whose curve asks
// for a stop zone and whose fan can stop (the caller tells), off for the others; Reset turns it off everywhere.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan
{
    public abstract class ControlAutoFanStopManagementBase<TConfig> : IDisposable
    {
        private const string FileName = "AutoFanStop.txt";

        private readonly FanControlGenerations m_generation;

        protected ControlAutoFanStopManagementBase(FanControlGenerations generation)
        {
            m_generation = generation;
        }

        // The async calls report 10 when they start and 100 when they are done.
        public event ProgressChangedEventHandler EnableProgressChanged;

        // Boards of the manager's generation from platform 4 on (the top hex digit of the group number's low 32 bits).
        public bool IsSupported
        {
            get { return SimulatedBoard.Instance.Generation == (int)m_generation && ((SimulatedBoard.Instance.GroupNumber >> 28) & 0xF) >= 4; }
        }

        public bool Exist
        {
            get { return StoredFile.Exists(FileName); }
        }

        public bool Create(bool bEnable)
        {
            for (int i = 0; i < SimulatedBoard.Instance.FanCount; i++)
            {
                Write(i, bEnable);
            }
            return true;
        }

        public bool Reset()
        {
            return IsSupported && Create(false);
        }

        public bool ResetAsync()
        {
            return IsSupported && RunAsync(() => Reset());
        }

        // Entry i of both lists is fan header i.
        public bool Setup(List<TConfig> configs, List<bool> canStop)
        {
            if (!IsSupported || configs == null || canStop == null)
            {
                return false;
            }
            for (int i = 0; i < configs.Count && i < canStop.Count; i++)
            {
                Write(i, canStop[i] && AsksForStop(configs[i]));
            }
            return true;
        }

        public bool SetupAsync(List<TConfig> configs, List<bool> canStop)
        {
            return IsSupported && RunAsync(() => Setup(configs, canStop));
        }

        // The header is the one the profile's title names.
        public bool SetupAsync(TConfig config, bool bCanStop)
        {
            int index = Array.IndexOf(SimulatedBoard.FanTitles, TitleOf(config));
            return IsSupported && index >= 0 && RunAsync(() => Write(index, bCanStop && AsksForStop(config)));
        }

        public void Dispose()
        {
        }

        // The profile's curve in use starts with a stop zone.
        protected abstract bool AsksForStop(TConfig config);

        protected abstract string TitleOf(TConfig config);

        private static void Write(int fanControlIndex, bool bEnable)
        {
            StoredFile.WriteSetting(FileName, fanControlIndex.ToString(CultureInfo.InvariantCulture), bEnable.ToString(CultureInfo.InvariantCulture));
        }

        private bool RunAsync(Action work)
        {
            Task.Run(() =>
            {
                Report(10);
                work();
                Report(100);
            });
            return true;
        }

        // The progress reaches the user interface's thread where there is one.
        private void Report(int percentage)
        {
            ProgressChangedEventArgs e = new ProgressChangedEventArgs(percentage, null);
            Dispatcher dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher == null)
            {
                EnableProgressChanged?.Invoke(this, e);
                return;
            }
            dispatcher.BeginInvoke(new Action(() => EnableProgressChanged?.Invoke(this, e)));
        }
    }
}
