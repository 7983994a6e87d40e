// Stand-in support for the maker's profile creators (Norrano.SIV.Profile.CoolingDevice.Fan): what the Smart Fan Auto
// profile creators of the three generations share: a new profile for every header of the board at the Standard level,
// a level written to every header, and the level the stored profiles are at.
using System;
using System.Collections.Generic;
using System.Text.Json;

using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan
{
    public abstract class SmartFanLevelProfileCreator<T> : IDisposable where T : class
    {
        // The levels the pages offer, in the order they are looked for.
        private static readonly SmartFanLevels[] s_levels = { SmartFanLevels.Silent, SmartFanLevels.Standard, SmartFanLevels.Performance, SmartFanLevels.Turbo };

        private readonly FanProfileStore<T> m_profiles;

        protected SmartFanLevelProfileCreator(FanControllerBase module, FanProfileStore<T> profiles)
        {
            Module = module;
            m_profiles = profiles;
        }

        protected FanControllerBase Module { get; private set; }

        public bool IsExist()
        {
            return m_profiles.IsExist();
        }

        public void CreateNew()
        {
            for (int i = 0; i < Module.FanControlCount; i++)
            {
                string title;
                int temperatureInput;
                FanSpeedControlModes controlMode;
                Module.GetFanControlTitle(i, out title);
                Module.GetTemperatureInputSelection(i, out temperatureInput);
                Module.GetFanSpeedControlMode(i, out controlMode);
                m_profiles.Write(i, NewProfile(i, title, controlMode, temperatureInput));
            }
        }

        public void Write(SmartFanLevels level)
        {
            Write(level, null);
        }

        // devTypes: what each header carries; one that carries a flow indicator keeps its profile.
        public void Write(SmartFanLevels level, List<CoolingDeviceTypes> devTypes)
        {
            for (int i = 0; i < m_profiles.FanControlCount; i++)
            {
                T config = null;
                m_profiles.Read(i, ref config);
                if (config == null || (devTypes != null && i < devTypes.Count && devTypes[i] == CoolingDeviceTypes.FlowIndicator))
                {
                    continue;
                }
                SetLevel(config, level, IsCpuFan(TitleOf(config)));
                m_profiles.Write(i, config);
            }
        }

        // The level every stored header is at, else None. Headers titled in skipTitles are left out; a header titled in
        // minimumDuties runs at no less than that duty (0-255) at any level.
        public void Read(Dictionary<string, int> minimumDuties, List<string> skipTitles, out SmartFanLevels pLevel)
        {
            List<T> configs = new List<T>();
            for (int i = 0; i < m_profiles.FanControlCount; i++)
            {
                T config = null;
                m_profiles.Read(i, ref config);
                if (config != null && (skipTitles == null || !skipTitles.Contains(TitleOf(config))))
                {
                    configs.Add(config);
                }
            }
            pLevel = SmartFanLevels.None;
            foreach (SmartFanLevels level in s_levels)
            {
                if (configs.Count > 0 && configs.TrueForAll(config => IsLevel(config, level, IsCpuFan(TitleOf(config)), MinimumDuty(minimumDuties, TitleOf(config)))))
                {
                    pLevel = level;
                    return;
                }
            }
        }

        public void Dispose()
        {
            m_profiles.Dispose();
        }

        protected abstract T NewProfile(int fanControlIndex, string title, FanSpeedControlModes controlMode, int temperatureInput);

        protected abstract string TitleOf(T config);

        protected abstract void SetLevel(T config, SmartFanLevels level, bool bCpuFan);

        protected abstract bool IsLevel(T config, SmartFanLevels level, bool bCpuFan, int minimumDuty);

        // A header's mode that no level changes (a tachometer-only header), else the curve mode.
        protected FanConfigMode FixedMode(int fanControlIndex)
        {
            FanConfigMode mode;
            FanConfigModeSelection.GetFanConfigMode(Module.GroupNumber, fanControlIndex, out mode);
            return mode;
        }

        protected static bool IsSame(object left, object right)
        {
            return JsonSerializer.Serialize(left) == JsonSerializer.Serialize(right);
        }

        // The CPU headers get the CPU fan's curve of a level, as the advanced page picks it.
        protected static bool IsCpuFan(string title)
        {
            return title.IndexOf("CPU", StringComparison.Ordinal) == 0;
        }

        private static int MinimumDuty(Dictionary<string, int> minimumDuties, string title)
        {
            int duty;
            return minimumDuties != null && minimumDuties.TryGetValue(title, out duty) ? duty : 0;
        }
    }
}
