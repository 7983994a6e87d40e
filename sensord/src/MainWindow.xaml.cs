/*
 * Relays graphics card temperature readings into the motherboard's smart fan input and into
 * registry state, but starts the reader only when a fan profile uses a GPU temperature as its
 * input. The constructor first resets the registry flags. It then checks that the board is
 * supported and builds the profile manager for the board's fan-control generation. After that it
 * either waits on WMI for a video driver or, if a card is already present, checks the profiles and
 * starts monitoring. Driver-availability, registry use-flag and profile-change events start or
 * stop one shared GraphicsCardThermistorMonitor, whose access is serialized by a lock. Each batch
 * of readings is reduced to one chosen reading and written to both the transmitter and the
 * registry on the dispatcher thread.
 */
using Norrano.EnvironmentControl.Common;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.HardwareMonitor.Hardware;
using Norrano.HardwareMonitor.Hardware.GraphicsCard;
using Norrano.HardwareMonitor.Hardware.Mainboard;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace sensord
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        private const string STR_MESSAGEBOX_TITLE = "SIV";
        private const string STR_MESSAGEBOX_TITLE2 = "System Information Viewer";

        private const string STR_TITLE_VGA = "VGA";


        /// <summary>
        /// GraphicsCardThermistorMonitor class object lock
        /// </summary>
        private object m_gpuThermistorMonitorLocker;

        /// <summary>
        /// GraphicsCardThermistorMonitor class object
        /// </summary>
        private GraphicsCardThermistorMonitor m_gpuThermistorMonitor;

        /// <summary>
        /// Writes GPU temperatures into the board's smart fan input; its IsSupported and
        /// SmartFanControlGeneration values decide how far the constructor gets.
        /// </summary>
        private MotherboardTemperatureTransmitter m_mbTemperatureTransmitter;

        /// <summary>
        /// Generation2 (multi-curve) profile manager, created by
        /// InitSmartFanProfileObject4Generation2; the Generation2 retrieve path dereferences it
        /// without a null check, so it must be initialized first.
        /// </summary>
        private SmartFanMultiCurveConfigProfileManagement m_fanConfigProfileManager;

        /// <summary>
        /// Watches for a video controller driver when none exists at startup; its
        /// DriverAvailabilityChanged event takes over the startup steps the constructor skipped.
        /// </summary>
        private WmiVideoControllerCheck m_WmiVideoControllerChecker;

        /// <summary>
        /// Registry singleton holding the card's Exist value and the shared use flag; its
        /// UseFlagChanged event starts or stops the monitor.
        /// </summary>
        private RegGraphicsCardManagement m_regGraphicsCardWriter;

        /// <summary>
        /// Generation3 (data-point) profile manager, created by
        /// InitSmartFanProfileObject4Generation3 and read by the data-point retrieve path.
        /// </summary>
        private SmartFanDataPointConfigProfileManagement m_fanConfigProfileManager3;

        public MainWindow()
        {
            InitializeComponent();

            // The lock object must exist before any path that calls Start, Stop or Check on the
            // monitor, all of which lock on it.
            m_gpuThermistorMonitorLocker = new object();

            m_gpuThermistorMonitor = null;

            m_mbTemperatureTransmitter = null;
            m_fanConfigProfileManager = null;
            m_WmiVideoControllerChecker = null;
            m_regGraphicsCardWriter = null;
            m_fanConfigProfileManager3 = null;


            // Registry state is reset to "no card, not in use" before detection, so it only
            // reports a card once the steps below find one.
            m_regGraphicsCardWriter = RegGraphicsCardManagement.Instance;

            m_regGraphicsCardWriter.WriteExist(false);

            m_regGraphicsCardWriter.WriteUseFlag(HardwareMonitorUseFlags.NotInUse);

            // From here on, any change of the registry use flag starts or stops the monitor
            // through RegGraphicsCardWriter_UseFlagChanged.
            m_regGraphicsCardWriter.UseFlagChanged += RegGraphicsCardWriter_UseFlagChanged;


            m_mbTemperatureTransmitter = new MotherboardTemperatureTransmitter();


            // On an unsupported board the window closes and the return skips all remaining setup,
            // so no watcher or monitor is created.
            if (!m_mbTemperatureTransmitter.IsSupported)
            {
                Close();

                return;
            }


            // Only Generation2 and Generation3 initialize successfully; for any other generation
            // the constructor returns here without closing, so the window stays open with no video
            // check and no monitor.
            if (!InitSmartFanProfileObject(m_mbTemperatureTransmitter.SmartFanControlGeneration))
            {
                return;
            } // if (!InitSmartFanProfileObject(m_mbTemperatureTransmitter.SmartFanControlGeneration))


            m_WmiVideoControllerChecker = new WmiVideoControllerCheck();


            // Check
            if (m_WmiVideoControllerChecker.IsAnyExist() == false)
            {
                // The handler is attached before Start so a driver appearing right after startup
                // is not missed; that handler later writes Exist and may start the monitor.
                m_WmiVideoControllerChecker.DriverAvailabilityChanged += WmiVideoControllerCheck_DriverAvailabilityChanged;


                // If the WMI watcher cannot start, there is no way to learn of a driver later, so
                // the window closes.
                if (!m_WmiVideoControllerChecker.Start())
                {
                    Close();
                }
            }
            else
            {
                // A controller already exists, so Exist is set now instead of waiting for a driver
                // event.
                m_regGraphicsCardWriter.WriteExist(true);


                // Monitoring is only worth running when at least one fan profile takes its
                // temperature from the GPU; otherwise the card is recorded as present but the use
                // flag stays NotInUse.
                if (CheckSmartFanProfile4AnyGpuTemperatureInput(m_mbTemperatureTransmitter.SmartFanControlGeneration))
                {
                    ChangeUseFlag(HardwareMonitorUseFlags.InUse);


                    // 5 * 1000 gives 5000, the same 5-second interval as the parameter default.
                    StartGPUThermistorMonitor(5 * 1000);
                }
                
            } // if (m_WmiVideoControllerChecker.IsAnyExist())
        }


        /// <summary>
        /// Start GPUThermistorMonitor
        /// </summary>
        /// <param name="newInterval"></param>
        /// <returns></returns>
        private bool StartGPUThermistorMonitor(double newInterval = 5000) // 5sec
        {
            // Creates the monitor lazily and then applies the interval and starts it. Returns
            // whatever Start returns. All of this happens under the lock, so concurrent start,
            // stop and status checks see a consistent object.
            bool bRet = false;


            lock (m_gpuThermistorMonitorLocker)
            {
                if (m_gpuThermistorMonitor == null)
                {
                    // The monitor is created and subscribed once; later calls reuse it, so
                    // repeated starts do not attach duplicate DataAvailable handlers.
                    m_gpuThermistorMonitor = new GraphicsCardThermistorMonitor();


                    m_gpuThermistorMonitor.DataAvailable += GPUThermistorMonitor_DataAvailable;
                }


                // The interval is reassigned on every call, so a restart can change the polling
                // period.
                m_gpuThermistorMonitor.Interval = newInterval;


                bRet = m_gpuThermistorMonitor.Start();
            }


            return bRet;
        }//private bool StartGPUThermistorMonitor(double newInterval = 5000)


        /// <summary>
        /// Stop GPUThermistorMonitor
        /// </summary>
        private void StopGPUThermistorMonitor()
        {
            lock (m_gpuThermistorMonitorLocker)
            {
                // A null monitor means it was never started, so there is nothing to stop; after a
                // stop the instance is kept and a later start reuses it.
                if (m_gpuThermistorMonitor == null)
                {
                    return;
                }


                m_gpuThermistorMonitor.Stop();
            } // lock (m_gpuThermistorMonitorLocker)
        }//private void StopGPUThermistorMonitor()


        /// <summary>
        /// Is GPUThermistorMonitor running?
        /// </summary>
        /// <returns></returns>
        private bool CheckGPUThermistorMonitorRunning()
        {
            bool bRet = false;


            lock (m_gpuThermistorMonitorLocker)
            {
                // Reports false when no monitor has been created yet; otherwise returns the
                // monitor's own IsRunning result.
                if (m_gpuThermistorMonitor == null)
                {
                    return bRet;
                }


                bRet = m_gpuThermistorMonitor.IsRunning();
            }


            return bRet;
        }//private bool CheckGPUThermistorMonitorRunning()


        /// <summary>
        /// Notify that the temperature sensor data is available.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> // Sensors' binary data
        private void GPUThermistorMonitor_DataAvailable(object sender, TemperatureSensorDataAvailableEventArgs e)
        {
            // Picks one reading from the batch and hands it to both writers; an empty batch, a
            // missing transmitter or an index of -1 ends the handler with only a console message.
            int idxMax = 0;


            if (e.Data.Count == 0)
            {
                Console.WriteLine("e.Data.Count is empty.");


                return;
            }


            if (m_mbTemperatureTransmitter == null)
            {
                Console.WriteLine("MotherboardTemperatureTransmitter is null.");


                return;
            }


            // Only the entry at the index chosen by FindSensorData.IndexOfMax is forwarded; the
            // other readings in the batch are dropped.
            idxMax = FindSensorData.IndexOfMax(e.Data);


            if (idxMax == -1)
            {
                Console.WriteLine("Index is equal to -1 in FindData.IndexOfMax()");
                return;
            }


            // BeginInvoke queues the writes on the application's dispatcher and returns
            // immediately, so the monitor's callback does not wait on them; the lambda captures e
            // and idxMax.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                // Write failures are only logged, and the registry write still runs when the
                // memory write fails.
                if (!Write2H2RAM(e.Data[idxMax])) // Memory access
                {
                    Console.WriteLine("Write2H2RAM is failed.");
                }


                if (!Write2WinRegistry(e.Data[idxMax]))
                {
                    Console.WriteLine("Write2WinRegistry is failed.");
                }
            }));
        }//private void GPUThermistorMonitor_DataAvailable(object sender, TemperatureSensorDataAvailableEventArgs e)


        /// <summary>
        /// Converts the reading into a SmartFanTemperatureInputData, wraps it in a one-element list
        /// and returns the transmitter's Write result. There is no null check here; the caller
        /// checks m_mbTemperatureTransmitter before dispatching.
        /// </summary>
        private bool Write2H2RAM(TemperatureSensorData newTemperatureSensorData)
        {
            List<SmartFanTemperatureInputData> lstNewSmartFanData = null;
            SmartFanTemperatureInputData newSmartFanData = null;


            newSmartFanData = new SmartFanTemperatureInputData();


            TemperatureSensorDataConverter.To(newTemperatureSensorData, 0, ref newSmartFanData); // Corresponding index number in SmartFanControl_SENSOR_DATA_AND_METADATA


            lstNewSmartFanData = new List<SmartFanTemperatureInputData>();
            lstNewSmartFanData.Add(newSmartFanData);


            return m_mbTemperatureTransmitter.Write(lstNewSmartFanData);
        }//private bool Write2H2RAM(TemperatureSensorData newTemperatureSensorData)


        /// <summary>
        /// Returns false without writing when the registry writer is null; otherwise returns the
        /// writer's own result.
        /// </summary>
        private bool Write2WinRegistry(TemperatureSensorData newTemperatureSensorData)
        {
            bool bRet = false;


            if (m_regGraphicsCardWriter == null)
            {
                return bRet;
            }


            bRet = m_regGraphicsCardWriter.Write(newTemperatureSensorData);


            return bRet;
        }//private bool Write2WinRegistry(TemperatureSensorData newTemperatureSensorData)


        private void WmiVideoControllerCheck_DriverAvailabilityChanged(object sender, WmiVideoControllerDriverAvailabilityChangedEventArgs e)
        {
            // The generation stays UNKNOWN when the transmitter is null, and
            // CheckSmartFanProfile4AnyGpuTemperatureInput returns false for UNKNOWN, so no monitor
            // is started in that case.
            FanControlGenerations SmartFanControlGeneration = FanControlGenerations.UNKNOWN;


            // Exist in the registry mirrors driver availability in both directions.
            RegGraphicsCardManagement.Instance.WriteExist(e.DriverAvailabile);


            if (e.DriverAvailabile)
            {
                if (m_mbTemperatureTransmitter != null)
                {
                    SmartFanControlGeneration = m_mbTemperatureTransmitter.SmartFanControlGeneration;
                }


                if (CheckSmartFanProfile4AnyGpuTemperatureInput(SmartFanControlGeneration))
                {
                    ChangeUseFlag(HardwareMonitorUseFlags.InUse);


                    StartGPUThermistorMonitor(5 * 1000);
                }
            } // if (e.DriverAvailabile)
            else
            {
                // When the driver disappears the flag is set to NotInUse and the monitor stops
                // whatever the profiles say.
                ChangeUseFlag(HardwareMonitorUseFlags.NotInUse);


                if (CheckGPUThermistorMonitorRunning())
                {
                    StopGPUThermistorMonitor();
                }
            }
        }//private void WmiVideoControllerCheck_DriverAvailabilityChanged(object sender, WmiVideoControllerDriverAvailabilityChangedEventArgs e)


        /// <param name="newFlag"></param>
        /// <returns></returns>
        private bool ChangeUseFlag(HardwareMonitorUseFlags newFlag)
        {
            // Convenience overload for callers that do not need to know which flag was actually
            // saved.
            HardwareMonitorUseFlags tmpUseFlag = HardwareMonitorUseFlags.NotInUse;


            return ChangeUseFlag(newFlag, out tmpUseFlag);
        }//private bool ChangeUseFlag(HardwareMonitorUseFlags newFlag)


        /// <param name="newFlag"></param>
        /// <param name="returnSaveFlag"></param>
        /// <returns></returns>
        private bool ChangeUseFlag(HardwareMonitorUseFlags newFlag, out HardwareMonitorUseFlags returnSaveFlag)
        {
            // Reads the current registry flag. If it already equals newFlag, the method returns
            // true with no write. Otherwise HardwareMonitorUseFlagRule maps the requested and
            // current flags to the flag to store, which may differ from newFlag, and writes it.
            // returnSaveFlag gets the stored flag only when the write succeeds; after a failed
            // write or an early return it holds newFlag.
            bool bRet = false;

            HardwareMonitorUseFlags sourceFlag = HardwareMonitorUseFlags.NotInUse;
            HardwareMonitorUseFlags actualFlag = HardwareMonitorUseFlags.NotInUse;


            returnSaveFlag = newFlag;


            m_regGraphicsCardWriter.ReadUseFlag(out sourceFlag);


            if (newFlag == sourceFlag)
            {
                return true;
            }


            // The rule combines the requested flag with the current one, so asking for NotInUse
            // can still leave some other value in the registry.
            HardwareMonitorUseFlagRule.ToByBackgroundThread(newFlag, sourceFlag, out actualFlag);


            bRet = m_regGraphicsCardWriter.WriteUseFlag(actualFlag);

            if (bRet)
            {
                returnSaveFlag = actualFlag;
            }


            return bRet;
        }//private bool ChangeUseFlag(HardwareMonitorUseFlags newFlag, out HardwareMonitorUseFlags returnSaveFlag)


        private void RegGraphicsCardWriter_UseFlagChanged(object sender, HardwareMonitorUseFlagChangedEventArgs e)
        {
            // The three InUse variants start the monitor if it is idle. NotInUse and any value not
            // listed stop it if it is running. This keeps the monitor in step with the flag
            // whichever side changed it.
            switch (e.UseFlags)
            {
                case HardwareMonitorUseFlags.InUse:
                case HardwareMonitorUseFlags.InUseNeedReset:
                case HardwareMonitorUseFlags.InUseResetted:
                    {
                        if (!CheckGPUThermistorMonitorRunning())
                        {
                            StartGPUThermistorMonitor(5 * 1000);
                        } // if (!CheckGPUThermistorMonitorRunning())
                    }
                    break;

                case HardwareMonitorUseFlags.NotInUse:
                default:
                    {
                        if (CheckGPUThermistorMonitorRunning())
                        {
                            StopGPUThermistorMonitor();
                        }
                    }
                    break;
            } // switch (e.UseFlags)
        } // RegGraphicsCardWriter_UseFlagChanged(object sender, HardwareMonitorUseFlagChangedEventArgs e)



        /// <param name="currentSmartFanControlGeneration"></param>
        /// <returns></returns>
        private bool InitSmartFanProfileObject(FanControlGenerations currentSmartFanControlGeneration)
        {
            // Dispatches to the per-generation setup; any generation other than Generation2 or
            // Generation3 returns false.
            bool bRet = false;


            switch (currentSmartFanControlGeneration)
            {
                case FanControlGenerations.Generation2:
                    {
                        bRet = InitSmartFanProfileObject4Generation2();
                    }
                    break;

                case FanControlGenerations.Generation3:
                    {
                        bRet = InitSmartFanProfileObject4Generation3();
                    }
                    break;
            } // switch (currentSmartFanControlGeneration)


            return bRet;
        }//private bool InitSmartFanProfileObject(FanControlGenerations currentSmartFanControlGeneration)


        private bool CheckSmartFanProfile4AnyGpuTemperatureInput(FanControlGenerations currentSmartFanControlGeneration)
        {
            // Dispatches to the per-generation profile check; any other generation returns false,
            // meaning no GPU input.
            bool bRet = false;


            switch (currentSmartFanControlGeneration)
            {
                case FanControlGenerations.Generation2:
                    {
                        bRet = CheckSmartFanProfile4AnyGpuTemperatureInputGeneration2();
                    }
                    break;

                case FanControlGenerations.Generation3:
                    {
                        bRet = CheckSmartFanProfile4AnyGpuTemperatureInputGeneration3();
                    }
                    break;
            } // switch (currentSmartFanControlGeneration)


            return bRet;
        }//private bool CheckSmartFanProfile4AnyGpuTemperatureInput(FanControlGenerations currentSmartFanControlGeneration)


        private bool InitSmartFanProfileObject4Generation2()
        {
            // Creates the multi-curve manager once with the supported fan count and subscribes to
            // its profile changes; on later calls it only refreshes the count. Returns true in
            // both branches.
            int supportedFanControlCount = 0;


            supportedFanControlCount = SmartFanMultiCurveConfigProfileManagement.GetCount();


            if (m_fanConfigProfileManager == null)
            {
                m_fanConfigProfileManager = new SmartFanMultiCurveConfigProfileManagement(supportedFanControlCount);


                m_fanConfigProfileManager.ProfilesChanged += SmartFanMultiCurveConfigProfileManagement_ProfilesChanged;
            }
            else
            {
                m_fanConfigProfileManager.FanControlCount = supportedFanControlCount;
            }


            return true;
        }//private bool InitSmartFanProfileObject4Generation2()


        private bool CheckSmartFanProfile4AnyGpuTemperatureInputGeneration2()
        {
            // Reads every fan's profile and returns true as soon as one has a temperature input
            // that maps to NVIDIA_GPU. For example, with three fans where the second uses the GPU,
            // the loop stops after two entries. An empty list returns false.
            bool bRet = false;


            List<SmartFanMultiCurveConfig> currentSmartFanMultiCurveConfigs = null;


            currentSmartFanMultiCurveConfigs = new List<SmartFanMultiCurveConfig>();


            RetrieveSmartFanProfile(ref currentSmartFanMultiCurveConfigs);


            if (currentSmartFanMultiCurveConfigs.Count == 0)
            {
                return bRet;
            }


            foreach (SmartFanMultiCurveConfig cfg in currentSmartFanMultiCurveConfigs)
            {
                if (SmartFanMultiCurveConfigConverter.ToProductDeviceType(cfg.TemperatureInputSelection) == ProductDeviceTypes.NVIDIA_GPU)
                {
                    bRet = true;
                    break;
                }
            } // foreach

            return bRet;
        }//private bool CheckSmartFanProfile4AnyGpuTemperatureInputGeneration2()


        /// <param name="pCurrentSmartFanMultiCurveConfigs"></param>
        private void RetrieveSmartFanProfile(ref List<SmartFanMultiCurveConfig> pCurrentSmartFanMultiCurveConfigs)
        {
            // Refills the caller's list in place with one config per fan control. A null list
            // returns with nothing read.
            int fanControlCount = 0;


            if (pCurrentSmartFanMultiCurveConfigs == null)
            {
                return;
            }


            if (pCurrentSmartFanMultiCurveConfigs.Count > 0)
            {
                // The list is cleared first so repeated calls with the same list do not accumulate
                // entries.
                pCurrentSmartFanMultiCurveConfigs.Clear();
            } // if (pCurrentSmartFanMultiCurveConfigs.Count > 0)


            // A stored count of 0 triggers a fresh GetCount, which is saved back for later calls.
            // For example, a count of 4 reads indices 0 through 3 into four new configs.
            if (m_fanConfigProfileManager.FanControlCount == 0)
            {
                fanControlCount = SmartFanMultiCurveConfigProfileManagement.GetCount();
                m_fanConfigProfileManager.FanControlCount = fanControlCount;
            }
            else
            {
                fanControlCount = m_fanConfigProfileManager.FanControlCount;
            }


            for (int idx = 0; idx < fanControlCount; idx++)
            {
                SmartFanMultiCurveConfig newSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();


                m_fanConfigProfileManager.Read(idx, ref newSmartFanMultiCurveConfig);

                pCurrentSmartFanMultiCurveConfigs.Add(newSmartFanMultiCurveConfig);
            } // for (int idx = 0; idx < fanControlCount; idx++)
        }//private void RetrieveSmartFanProfile(ref List<SmartFanMultiCurveConfig> pCurrentSmartFanMultiCurveConfigs)


        /// <summary>
        /// Notify the temperature input data changed when user apply the profile into System Information Viewer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmartFanMultiCurveConfigProfileManagement_ProfilesChanged(object sender, EventArgs e)
        {
            // Re-evaluates GPU use on the dispatcher whenever the multi-curve profiles change. If
            // a GPU input is present, the flag is set to InUse and an idle monitor is started.
            // Otherwise NotInUse is requested.
            HardwareMonitorUseFlags savFlag = HardwareMonitorUseFlags.NotInUse;


            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                if (CheckSmartFanProfile4AnyGpuTemperatureInputGeneration2())
                {
                    ChangeUseFlag(HardwareMonitorUseFlags.InUse);


                    if (!CheckGPUThermistorMonitorRunning())
                    {
                        StartGPUThermistorMonitor(5 * 1000);
                    }
                } // if (CheckSmartFanProfile4AnyGpuTemperatureInputGeneration2())
                else
                {
                    ChangeUseFlag(HardwareMonitorUseFlags.NotInUse, out savFlag);


                    // The monitor stops only if savFlag ends as NotInUse. That is the case when
                    // the flag was already NotInUse, when the write failed, or when the rule
                    // stored NotInUse. It keeps running if the rule stored a different flag.
                    if (savFlag == HardwareMonitorUseFlags.NotInUse)
                    {
                        if (CheckGPUThermistorMonitorRunning())
                        {
                            StopGPUThermistorMonitor();
                        }
                    }
                }
            }));
        }//private void SmartFanMultiCurveConfigProfileManagement_ProfilesChanged(object sender, EventArgs e)


        /// <returns></returns>
        private bool InitSmartFanProfileObject4Generation3()
        {
            // Creates the data-point manager with the supported fan count and subscribes to its
            // profile changes, then returns true.
            int supportedFanControlCount = 0;


            supportedFanControlCount = SmartFanDataPointConfigProfileManagement.GetCount();


            if (m_fanConfigProfileManager3 == null)
            {
                m_fanConfigProfileManager3 = new SmartFanDataPointConfigProfileManagement(supportedFanControlCount);


                m_fanConfigProfileManager3.ProfilesChanged += SmartFanDataPointConfigProfileManagement_ProfilesChanged;
            }
            else
            {
                m_fanConfigProfileManager.FanControlCount = supportedFanControlCount;
            }


            return true;
        }//private bool InitSmartFanProfileObject4Generation3()
        

        private bool CheckSmartFanProfile4AnyGpuTemperatureInputGeneration3()
        {
            // Same test as the Generation2 check, applied to the data-point configs: true on the
            // first config whose TemperatureInputSelection maps to NVIDIA_GPU through
            // SmartFanMultiCurveConfigConverter, false for an empty list.
            bool bRet = false;


            List<SmartFanDataPointConfig> currentSmartFanConfigs = null;


            currentSmartFanConfigs = new List<SmartFanDataPointConfig>();


            RetrieveSmartFanProfile(ref currentSmartFanConfigs);


            if (currentSmartFanConfigs.Count == 0)
            {
                return bRet;
            }


            foreach (SmartFanDataPointConfig cfg in currentSmartFanConfigs)
            {
                if (SmartFanMultiCurveConfigConverter.ToProductDeviceType(cfg.TemperatureInputSelection) == ProductDeviceTypes.NVIDIA_GPU)
                {
                    bRet = true;
                    break;
                }
            } // foreach (SmartFanDataPointConfig cfg in currentSmartFanConfigs)
        

            return bRet;
        }//private bool CheckSmartFanProfile4AnyGpuTemperatureInputGeneration3()


        /// <param name="pCurrentSmartFanConfigs"></param>
        private void RetrieveSmartFanProfile(ref List<SmartFanDataPointConfig> pCurrentSmartFanConfigs)
        {
            // Refills the caller's list with one data-point config per fan control from
            // m_fanConfigProfileManager3, clearing it first. A stored count of 0 is re-queried
            // through GetCount and saved. A null list returns with nothing read.
            int fanControlCount = 0;


            if (pCurrentSmartFanConfigs == null)
            {
                return;
            }


            if (pCurrentSmartFanConfigs.Count > 0)
            {
                pCurrentSmartFanConfigs.Clear();
            } // if (pCurrentSmartFanConfigs.Count > 0)


            if (m_fanConfigProfileManager3.FanControlCount == 0)
            {
                fanControlCount = SmartFanDataPointConfigProfileManagement.GetCount();
                m_fanConfigProfileManager3.FanControlCount = fanControlCount;
            }
            else
            {
                fanControlCount = m_fanConfigProfileManager3.FanControlCount;
            }


            for (int idx = 0; idx < fanControlCount; idx++)
            {
                SmartFanDataPointConfig newSmartFanConfig = new SmartFanDataPointConfig();


                m_fanConfigProfileManager3.Read(idx, ref newSmartFanConfig);

                pCurrentSmartFanConfigs.Add(newSmartFanConfig);
            } // for (int idx = 0; idx < fanControlCount; idx++)
        }//private void RetrieveSmartFanProfile(ref List<SmartFanDataPointConfig> pCurrentSmartFanConfigs)
        

        /// <summary>
        /// Notify the temperature input data changed when user apply the profile into System Information Viewer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmartFanDataPointConfigProfileManagement_ProfilesChanged(object sender, EventArgs e)
        {
            // Generation3 counterpart of the multi-curve profile handler: it runs on the
            // dispatcher, uses the data-point check, and stops the monitor only when the saved
            // flag ends as NotInUse.
            HardwareMonitorUseFlags savFlag = HardwareMonitorUseFlags.NotInUse;


            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                if (CheckSmartFanProfile4AnyGpuTemperatureInputGeneration3())
                {
                    ChangeUseFlag(HardwareMonitorUseFlags.InUse);


                    if (!CheckGPUThermistorMonitorRunning())
                    {
                        StartGPUThermistorMonitor(5 * 1000);
                    }
                } // if (CheckSmartFanProfile4AnyGpuTemperatureInputGeneration3())
                else
                {
                    ChangeUseFlag(HardwareMonitorUseFlags.NotInUse, out savFlag);


                    if (savFlag == HardwareMonitorUseFlags.NotInUse)
                    {
                        if (CheckGPUThermistorMonitorRunning())
                        {
                            StopGPUThermistorMonitor();
                        }
                    }
                }
            }));
        }//private void SmartFanDataPointConfigProfileManagement_ProfilesChanged(object sender, EventArgs e)
    }//public partial class MainWindow : Window
}
