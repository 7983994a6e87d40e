/*
 * Looks up the displayed titles of fan controls and maps them to control indexes, over whichever
 * of three fan-control backend generations the machine supports. Constructors either adopt a
 * supported backend module passed in or detect the generation through the embedded-control switch
 * module's group number. They then create the matching module and record IsSupported and
 * SmartFanControlGeneration. The public lookups check IsSupported and then dispatch on
 * SmartFanControlGeneration to a per-generation title reader. That reader caches each title by
 * index in one dictionary shared for the object's lifetime, so a title is fetched from the backend
 * once and never refreshed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ThermalConsole.Utilities.Fan
{
    using global::Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
    using global::Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;

    public class FanTachometerTitleManagement
    {
        #region variables

        /// <summary>
        /// Only the backend matching SmartFanControlGeneration is expected to be set; the title
        /// readers return an empty title when their own backend field is null.
        /// </summary>
        private FanControlModule m_fanControlGNXXXXManager;
        private SmartGuardianFanControlModule m_fanControlManager;
        private SmartGuardianFanControlCoordinateSystemModule m_fanControlCoordinateSystemManager;
        /// <summary>
        /// Cache of titles keyed by control index, created lazily on the first title lookup. Blank
        /// titles are cached as well, so a blank result is not retried.
        /// </summary>
        private Dictionary<int, string> m_fanControlTitleTable;

        #endregion

        #region constructors

        /// <summary>
        /// Delegates with GenerationNone, which makes the next constructor detect the generation
        /// from the hardware.
        /// </summary>
        public FanTachometerTitleManagement()
            : this(FanControlGenerations.GenerationNone)
        {
        }

        /// <summary>
        /// An explicit generation skips detection, and GenerationNone triggers it.
        /// SmartFanControlGeneration is assigned only when the created backend reports support. For
        /// an unsupported or unknown generation, IsSupported is false and every lookup returns
        /// false or an empty title.
        /// </summary>
        public FanTachometerTitleManagement(FanControlGenerations smartFanControlGeneration)
        {
            Boolean bSupported = false;
            FanControlGenerations fanControlGeneration = FanControlGenerations.GenerationNone;

            fanControlGeneration = smartFanControlGeneration;
            if (smartFanControlGeneration == FanControlGenerations.GenerationNone)
            {
                this.RetrieveSmartFanControlGenerations(out fanControlGeneration);
            }
            this.InitObjects(fanControlGeneration, out bSupported);
            this.IsSupported = bSupported;
            if (bSupported)
            {
                this.SmartFanControlGeneration = fanControlGeneration;
            }
        }

        /// <summary>
        /// A non-null, supported module is adopted directly as the GNXXX backend without detection.
        /// Otherwise the generation is detected and a fresh backend is created, which may belong to
        /// any generation.
        /// </summary>
        public FanTachometerTitleManagement(FanControlModule oFanControlManager)
        {
            FanControlGenerations fanControlGeneration = FanControlGenerations.GenerationNone;
            Boolean bSupported = false;
            if (oFanControlManager != null && oFanControlManager.IsSupported)
            {
                this.m_fanControlGNXXXXManager = oFanControlManager;
                this.SmartFanControlGeneration = FanControlGenerations.GenerationGNXXX;
                this.IsSupported = this.m_fanControlGNXXXXManager.IsSupported;
                return;
            }
            this.SmartFanControlGeneration = FanControlGenerations.GenerationNone;
            this.RetrieveSmartFanControlGenerations(out fanControlGeneration);
            this.InitObjects(fanControlGeneration, out bSupported);
            this.IsSupported = bSupported;
            if (bSupported)
            {
                this.SmartFanControlGeneration = fanControlGeneration;
            }
        }

        /// <summary>
        /// Same adopt-or-detect pattern as the other module constructors, with the adopted module
        /// treated as SmartFan2.
        /// </summary>
        public FanTachometerTitleManagement(SmartGuardianFanControlModule oFanControlManager)
        {
            FanControlGenerations fanControlGeneration = FanControlGenerations.GenerationNone;
            Boolean bSupported = false;
            if (oFanControlManager != null && oFanControlManager.IsSupported)
            {
                this.m_fanControlManager = oFanControlManager;
                this.SmartFanControlGeneration = FanControlGenerations.GenerationSmartFan2;
                this.IsSupported = this.m_fanControlManager.IsSupported;
                return;
            }
            this.SmartFanControlGeneration = FanControlGenerations.GenerationNone;
            this.RetrieveSmartFanControlGenerations(out fanControlGeneration);
            this.InitObjects(fanControlGeneration, out bSupported);
            this.IsSupported = bSupported;
            if (bSupported)
            {
                this.SmartFanControlGeneration = fanControlGeneration;
            }
        }

        /// <summary>
        /// Same adopt-or-detect pattern, with the adopted module treated as SmartFan3. A later
        /// count lookup replaces this adopted instance with a new one.
        /// </summary>
        public FanTachometerTitleManagement(SmartGuardianFanControlCoordinateSystemModule oFanControlManager)
        {
            FanControlGenerations fanControlGeneration = FanControlGenerations.GenerationNone;
            Boolean bSupported = false;
            if (oFanControlManager != null && oFanControlManager.IsSupported)
            {
                this.m_fanControlCoordinateSystemManager = oFanControlManager;
                this.SmartFanControlGeneration = FanControlGenerations.GenerationSmartFan3;
                this.IsSupported = this.m_fanControlCoordinateSystemManager.IsSupported;
                return;
            }
            this.SmartFanControlGeneration = FanControlGenerations.GenerationNone;
            this.RetrieveSmartFanControlGenerations(out fanControlGeneration);
            this.InitObjects(fanControlGeneration, out bSupported);
            this.IsSupported = bSupported;
            if (bSupported)
            {
                this.SmartFanControlGeneration = fanControlGeneration;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Fixed during construction; all public lookups return false or empty when it is false.
        /// </summary>
        public Boolean IsSupported { get; protected set; }

        public FanControlGenerations SmartFanControlGeneration { get; protected set; }

        #endregion

        #region methods

        /// <summary>
        /// Find the fan control index by title
        /// </summary>
        public Boolean GetFanControlIndex(string targetFanControlTitle, out Int32 pFanControlIndex)
        {
            // Returns the first index whose title equals the target, ignoring case under the
            // invariant culture; for example, "cpu fan" matches a stored "CPU Fan". A blank target
            // or an unsupported instance returns false with the index at -1.
            Boolean bBingo = false;
            Int32 fanControlCount = 0;
            String tempTitle = string.Empty;
            pFanControlIndex = (-1);
            if (string.IsNullOrEmpty(targetFanControlTitle) || string.IsNullOrWhiteSpace(targetFanControlTitle))
            {
                return bBingo;
            }
            if (!this.IsSupported)
            {
                return bBingo;
            }

            // The count comes from the current backend. Each index then goes through the title
            // cache, so a full scan fills the cache for every index up to the match.
            this.RetrieveFanControlCount(out fanControlCount);
            for (int index = 0; index < fanControlCount; ++index)
            {
                this.RetrieveFanControlTitle(this.SmartFanControlGeneration, index, out tempTitle);
                if (string.IsNullOrEmpty(tempTitle) == false && string.IsNullOrWhiteSpace(tempTitle) == false
                    && string.Compare(targetFanControlTitle, tempTitle, true, CultureInfo.InvariantCulture) == 0)
                {
                    pFanControlIndex = index;
                    break;
                }
            }
            bBingo = pFanControlIndex >= 0;
            return bBingo;
        }

        /// <summary>
        /// Get fan control title by index
        /// </summary>
        public Boolean GetFanControlTitle(Int32 fanControlIndex, out string pFanControlTitle)
        {
            // Returns false for an unsupported instance or a blank title; the out value then holds
            // whatever the reader produced, typically an empty string.
            Boolean bRetin = false;
            pFanControlTitle = String.Empty;
            if (!this.IsSupported)
            {
                return bRetin;
            }
            this.RetrieveFanControlTitle(this.SmartFanControlGeneration, fanControlIndex, out pFanControlTitle);
            if (string.IsNullOrEmpty(pFanControlTitle) == false && string.IsNullOrWhiteSpace(pFanControlTitle) == false)
            {
                bRetin = true;
            }
            return bRetin;
        }

        public Boolean IsProcessorFanControlTitle(Int32 fanControlIndex)
        {
            Boolean bRetin = false;
            String title = string.Empty;
            if (this.IsSupported == false)
            {
                return bRetin;
            }
            this.RetrieveFanControlTitle(this.SmartFanControlGeneration, fanControlIndex, out title);
            if (String.IsNullOrEmpty(title) || String.IsNullOrWhiteSpace(title))
            {
                return bRetin;
            }
            // True only when the title begins with CPU. String.IndexOf(string) compares
            // case-sensitively under the current culture, so a title such as "Sys CPU" or "cpu"
            // does not count.
            bRetin = title.IndexOf("CPU") == 0;
            return bRetin;
        }

        /// <summary>
        /// Creates the backend for the given generation and reports its IsSupported. GenerationNone
        /// and unknown values create nothing. An exception during creation is swallowed and leaves
        /// support as it was at that point.
        /// </summary>
        private Boolean InitObjects(FanControlGenerations smartFanControlGeneration, out Boolean pbSupported)
        {
            Boolean result = false;
            pbSupported = false;
            try
            {
                switch (smartFanControlGeneration)
                {
                    case FanControlGenerations.GenerationSmartFan3:
                        this.m_fanControlCoordinateSystemManager = new SmartGuardianFanControlCoordinateSystemModule();
                        pbSupported = this.m_fanControlCoordinateSystemManager.IsSupported;
                        break;
                    case FanControlGenerations.GenerationSmartFan2:
                        this.m_fanControlManager = new SmartGuardianFanControlModule();
                        pbSupported = this.m_fanControlManager.IsSupported;
                        break;
                    case FanControlGenerations.GenerationGNXXX:
                        this.m_fanControlGNXXXXManager = new FanControlModule();
                        pbSupported = this.m_fanControlGNXXXXManager.IsSupported;
                        break;
                    case FanControlGenerations.GenerationNone:
                    default:
                        break;
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                // The finally block records the generation whenever support was reported,
                // including after an exception that followed the support check.
                if (pbSupported)
                {
                    this.SmartFanControlGeneration = smartFanControlGeneration;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieve the smart fan control generation
        /// </summary>
        private void RetrieveSmartFanControlGenerations(out FanControlGenerations pSnartFabCibtrikGeneration)
        {
            // A group number of zero means no recognised platform, and the generation stays
            // GenerationNone. Any other number is mapped by FanControlPlatformAnalyst.Interpret.
            UInt64 iGroup = 0;

            pSnartFabCibtrikGeneration = FanControlGenerations.GenerationNone;
            SmartFanEmbeddedControlSwitchModule smartFanControlSwitch = new SmartFanEmbeddedControlSwitchModule();
            smartFanControlSwitch.GetGroupNumber(out iGroup);
            if (iGroup == 0)
            {
                return;
            }
            pSnartFabCibtrikGeneration = FanControlPlatformAnalyst.Interpret(iGroup);
        }

        /// <summary>
        /// Retrieve the fan control count
        /// </summary>
        private void RetrieveFanControlCount(out Int32 pCurrentFanControlCount)
        {
            pCurrentFanControlCount = 0;
            switch (this.SmartFanControlGeneration)
            {
                case FanControlGenerations.GenerationSmartFan3:
                    // Each call for SmartFan3 builds a new coordinate-system module and stores it
                    // in the field. Later title reads therefore use this new instance, while
                    // titles already cached are kept.
                    this.m_fanControlCoordinateSystemManager = new SmartGuardianFanControlCoordinateSystemModule();
                    if (this.m_fanControlCoordinateSystemManager == null || this.m_fanControlCoordinateSystemManager.IsSupported == false)
                    {
                        return;
                    }
                    pCurrentFanControlCount = this.m_fanControlCoordinateSystemManager.HardwareInfo.FanControlCount;
                    break;
                case FanControlGenerations.GenerationSmartFan2:
                    if (this.m_fanControlManager == null || this.m_fanControlManager.IsSupported == false)
                    {
                        return;
                    }
                    pCurrentFanControlCount = this.m_fanControlManager.FanControlCount;
                    break;
                case FanControlGenerations.GenerationGNXXX:
                    if (this.m_fanControlGNXXXXManager != null && this.m_fanControlGNXXXXManager.IsSupported)
                    {
                        // For GNXXX an unsupported or missing backend simply leaves the count at
                        // zero, ending any index scan immediately.
                        pCurrentFanControlCount = this.m_fanControlGNXXXXManager.FanControlCount;
                    }
                    break;
            }
        }

        private void RetrieveFanControlTitle(FanControlGenerations smartFanControlGeneration, Int32 fanControlIndex, out string pTitle)
        {
            // Generations without a reader, including GenerationNone, produce an empty title.
            switch (smartFanControlGeneration)
            {
                case FanControlGenerations.GenerationSmartFan3:
                    this.RetrieveFanControlTitle4ThirdGen(fanControlIndex, out pTitle);
                    break;
                case FanControlGenerations.GenerationSmartFan2:
                    this.RetrieveFanControlTitle4SecondGen(fanControlIndex, out pTitle);
                    break;
                case FanControlGenerations.GenerationGNXXX:
                    this.RetrieveFanControlTitle4FirstGen(fanControlIndex, out pTitle);
                    break;
                default:
                    pTitle = String.Empty;
                    break;
            }
        }

        /// <summary>
        /// Reads the fan sensor title from the coordinate-system backend. A missing or unsupported
        /// backend, or a zero control count, returns an empty title and caches nothing.
        /// </summary>
        private void RetrieveFanControlTitle4ThirdGen(Int32 fanControlIndex, out string pTitle)
        {
            String title = string.Empty;
            Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes sensorType =
                Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Fan;
            pTitle = String.Empty;
            if (this.m_fanControlCoordinateSystemManager == null)
            {
                return;
            }
            if (this.m_fanControlCoordinateSystemManager.IsSupported == false)
            {
                return;
            }
            if (this.m_fanControlCoordinateSystemManager.HardwareInfo.FanControlCount == 0)
            {
                return;
            }
            // The first lookup creates the cache and stores the title fetched for this index
            // before returning it.
            if (this.m_fanControlTitleTable == null)
            {
                this.m_fanControlTitleTable = new Dictionary<int, string>();
                this.m_fanControlCoordinateSystemManager.GetSensorTitle(sensorType, fanControlIndex, out title);
                this.m_fanControlTitleTable.Add(fanControlIndex, title);
                pTitle = title;
                return;
            }
            // A cached index is answered from the dictionary without asking the backend; only a
            // miss is fetched and added, so Add never sees a duplicate key.
            if (this.m_fanControlTitleTable.TryGetValue(fanControlIndex, out pTitle))
            {
                return;
            }
            this.m_fanControlCoordinateSystemManager.GetSensorTitle(sensorType, fanControlIndex, out title);
            this.m_fanControlTitleTable.Add(fanControlIndex, title);
            pTitle = title;
        }

        /// <summary>
        /// Same cache-then-fetch flow as the third-generation reader, but asks the SmartFan2
        /// backend through GetFanControlTitle and guards on its FanControlCount.
        /// </summary>
        private void RetrieveFanControlTitle4SecondGen(Int32 fanControlIndex, out string pTitle)
        {
            String title = string.Empty;
            pTitle = String.Empty;
            if (this.m_fanControlManager == null)
            {
                return;
            }
            if (this.m_fanControlManager.IsSupported == false)
            {
                return;
            }
            if (this.m_fanControlManager.FanControlCount == 0)
            {
                return;
            }
            if (this.m_fanControlTitleTable == null)
            {
                this.m_fanControlTitleTable = new Dictionary<int, string>();
                this.m_fanControlManager.GetFanControlTitle(fanControlIndex, out title);
                this.m_fanControlTitleTable.Add(fanControlIndex, title);
                pTitle = title;
                return;
            }
            if (this.m_fanControlTitleTable.TryGetValue(fanControlIndex, out pTitle))
            {
                return;
            }
            this.m_fanControlManager.GetFanControlTitle(fanControlIndex, out title);
            this.m_fanControlTitleTable.Add(fanControlIndex, title);
            pTitle = title;
        }

        /// <summary>
        /// Same cache-then-fetch flow, using GetFanControlDisplayName on the GNXXX backend and
        /// guarding on its FanControlCount.
        /// </summary>
        private void RetrieveFanControlTitle4FirstGen(Int32 fanControlIndex, out string pTitle)
        {
            String title = string.Empty;
            pTitle = String.Empty;
            if (this.m_fanControlGNXXXXManager == null)
            {
                return;
            }
            if (this.m_fanControlGNXXXXManager.IsSupported == false)
            {
                return;
            }
            if (this.m_fanControlGNXXXXManager.FanControlCount == 0)
            {
                return;
            }
            if (this.m_fanControlTitleTable == null)
            {
                this.m_fanControlTitleTable = new Dictionary<int, string>();
                this.m_fanControlGNXXXXManager.GetFanControlDisplayName(fanControlIndex, out title);
                this.m_fanControlTitleTable.Add(fanControlIndex, title);
                pTitle = title;
                return;
            }
            if (this.m_fanControlTitleTable.TryGetValue(fanControlIndex, out pTitle))
            {
                return;
            }
            this.m_fanControlGNXXXXManager.GetFanControlDisplayName(fanControlIndex, out title);
            this.m_fanControlTitleTable.Add(fanControlIndex, title);
            pTitle = title;
        }

        #endregion

    }
}
