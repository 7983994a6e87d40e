/*
 * Resolves localized text for WPF message boxes and busy indicators. Each getter builds a fresh
 * MultiLanguageResource for the given element, using the shared provider key and language file
 * name, and looks up a node in the language XML, falling back to built-in English strings. One
 * group goes through the exception-swallowing GetString4MultiLanguage overloads. It then replaces
 * an empty or whitespace result, or one equal to the requested node name ignoring case, with its
 * English constant. The other group calls MultiLanguageResource directly with a default text, so
 * exceptions from it reach the caller. No state is kept between calls.
 */
using System.Text;
using Norrano.MultiLanguage;
using Norrano.EnvironmentControl.Common;
using Norrano.EnvironmentControl.Common.HardwareMonitor;

namespace ThermalConsole.Languages
{
    internal static class SmartFanText
    {
        /// <summary>
        /// Every MultiLanguageResource created in this class is built from the language file name
        /// and provider key below.
        /// </summary>
        public const string STR_LANGUAGE_FILE_NAME = "ThermalConsole.xml";
        public const string STR_LANGUAGE_PROVIDER = "languageXmlDataProvider";
        public const string REG_PROJECT_NAME = "ThermalConsole";

        /// <summary>
        /// Title used for the SIV message boxes, including the please-wait indicator and the
        /// fixed-mode calibrate message.
        /// </summary>
        public const string STR_MESSAGEBOX_TITLE = "SIV";
        public const string STR_MESSAGEBOX_TITLE2 = "System Information Viewer";

        /// <summary>
        /// Private English fallbacks, each paired with a node name declared further down; they are
        /// used when the lookup yields nothing usable.
        /// </summary>
        const string STR_MESSAGE_ENGINE_SERVICE_NOT_INSTALL = "EasyTune engine is not installed.";
        const string STR_MESSAGE_ENGINE_SERVICE_IS_STOPED = "EasyTune engine has stopped. This applicaton is going to close.";
        const string STR_MESSAGE_ENGINE_SERVICE_IS_STARTING = "EasyTune engine is re-starting. Please wait.";
        public const string STR_MESSAGE_SETUP_FULLSPEED_NOW = "Please wait while SIV configures Full Speed mode.";
        public const string STR_MESSAGE_SETUP_PERFORMANCE_NOW = "Please wait while SIV configures Performance mode.";
        public const string STR_MESSAGE_SETUP_QUIET_NOW = "Please wait while SIV configures Quiet mode.";
        public const string STR_MESSAGE_SETUP_STANDARD_NOW = "Please wait while SIV configures Standard mode.";
        public const string STR_MESSAGE_PLEASE_WAIT = "Please wait...";
        const string STR_MESSAGE_FIXEDMODE_CALIBRATE_NOW = "SIV will calibrate system fans now.";
        const string STR_MESSAGE_FIXEDMODE_SETUP_NOW = "Please wait while SIV configures RPM fixed mode.";
        const string STR_MESSAGE_IMPORT_FILE_INCOMPATIBLE_MODEL_NAME = "The import file does not contain a compatible model name.";
        const string STR_MESSAGE_MB_MODEL_DIFFERENT = "The fan profiles and system alert configuration are going to restore to default configuration, because the motherboard has been changed.";

        const string STR_MESSAGE_FAN_CABLE_ERROR = "Unable to detect fan speed, because the fan cable is not connect to fan connector.";
        
        /// <summary>
        /// Item names looked up together with a MessageType; the getters also compare the lookup
        /// result against these names to detect a failed translation.
        /// </summary>
        const string STR_NODE_ITEM_ENGINE_SERVICE_NOT_INSTALL = "EngineServiceNotinstalled";
        const string STR_NODE_ITEM_ENGINE_SERVICE_IS_STOPED = "EngineServiceStoped";
        const string STR_NODE_ITEM_ENGINE_SERVICE_IS_STARTING = "EngineServiceStarting";
        public const string STR_TITLE_SMARTFAN_AUTO = "Smart Fan Auto";
        /// <summary>
        /// Full node paths for the path-based GetString overload, used by the Smart Fan Auto busy
        /// indicator; the Extreme level maps to the full-speed text and Silent to the quiet text.
        /// </summary>
        public const string STR_NODE_SETUP_FULLSPEED = "ThermalConsole/Fan/SetupExtremeNow";
        public const string STR_NODE_SETUP_PERFORMANCE = "ThermalConsole/Fan/SetupPerformanceNow";
        public const string STR_NODE_SETUP_QUIET = "ThermalConsole/Fan/SetupSilentNow";
        public const string STR_NODE_SETUP_STANDARD = "ThermalConsole/Fan/SetupStandardNow";
        public const string STR_TITLE_SMARTFAN_ADVANCED = "Smart Fan Advanced";

        const string STR_NODE_FANADVANCED_FIXEDMODE_CALIBRATE_NOW = "ThermalConsole/FanAdvanced/FixedModeCalibrateNow";
        const string STR_NODE_FANADVANCED_FIXEDMODE_SETUP_NOW = "ThermalConsole/FanAdvanced/FixedModeSetupNow";
        /// <summary>
        /// Root path under which GetRecordSensorString appends a sensor type name.
        /// </summary>
        const string STR_NODE_RECORD_ROOT_PATH = "ThermalConsole/HwMonitorHistoryRecordPanel";
        const string STR_NODE_ITEM_MESSAGE_FAN_CABLE_ERROR = "FanCableError";

        const string STR_NODE_ITEM_MESSAGE_PLEASE_WAIT = "PleaseWait";
        const string STR_NODE_ITEM_MESSAGE_IMPORT_FILE_INCOMPATIBLE_MODEL_NAME = "ImportFileIncompatibleModelName";
        const string STR_NODE_ITEM_MB_MODEL_DIFFERENT = "MotherboardModelDifferent1";
        
        /// <summary>
        /// Looks up an item by message type and name, with no default text, so callers must supply
        /// their own fallback. A null, empty or whitespace name returns empty without opening the
        /// language file. Any exception, including one from building the resource, also yields
        /// empty.
        /// </summary>
        public static void GetString4MultiLanguage(System.Windows.FrameworkElement currentWindow, Norrano.MultiLanguage.MessageType messageType, string textNodeName, out string pDisplayText)
        {
            MultiLanguageResource Mulang = null;

            if (string.IsNullOrEmpty(textNodeName) || string.IsNullOrWhiteSpace(textNodeName))
            {
                pDisplayText = string.Empty;
                return;
            }

            pDisplayText = string.Empty;

            try
            {
                // The resource is constructed inside the try so that a missing file or provider
                // failure is caught like a failed lookup.
                Mulang = new MultiLanguageResource(currentWindow, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);
                Mulang.GetString(messageType, textNodeName, out pDisplayText);
            }
            catch
            {
                pDisplayText = string.Empty;
            }
        }

        /// <summary>
        /// Path-based lookup. A blank path returns the caller's default directly, but an exception
        /// returns empty rather than the default. For this reason, callers such as
        /// GetSmartFanAdvancedFixedModeCalibrateNowString still check for an empty result.
        /// </summary>
        public static void GetString4MultiLanguage(System.Windows.FrameworkElement currentWindow, string textNodePath, string defaultDisplayText, out string pDisplayText)
        {
            MultiLanguageResource Mulang = null;

            if (string.IsNullOrEmpty(textNodePath) || string.IsNullOrWhiteSpace(textNodePath))
            {
                pDisplayText = defaultDisplayText;
                return;
            }

            pDisplayText = string.Empty;

            try
            {
                Mulang = new MultiLanguageResource(currentWindow, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);
                Mulang.GetString(textNodePath, defaultDisplayText, out pDisplayText);
            }
            catch
            {
                pDisplayText = string.Empty;
            }
        }

        /// <summary>
        /// Builds the SIV please-wait indicator text. The title is always set, while the message is
        /// filled only when bStartBusy is true; stopping the indicator yields an empty message. The
        /// resource is created outside any try, so construction or lookup errors propagate to the
        /// caller.
        /// </summary>
        public static void GetPleaseWaitBusyIndicatorString(System.Windows.FrameworkElement currentWindow, bool bStartBusy, out string pTitle, out string pMessage)
        {
            MultiLanguageResource Mulang = null;

            pTitle = STR_MESSAGEBOX_TITLE;
            pMessage = string.Empty;


            Mulang = new MultiLanguageResource(currentWindow, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);

            if (bStartBusy)
            {
                // This overload takes both a message type and a default, so a missing node still
                // gives "Please wait...".
                Mulang.GetString(MessageType.Alert, STR_NODE_ITEM_MESSAGE_PLEASE_WAIT, STR_MESSAGE_PLEASE_WAIT, out pMessage);
            }
            else
            {
                pMessage = string.Empty;
            }
        }

        /// <summary>
        /// Gets the title and message for an import file whose model name is not compatible. It
        /// uses the exception-safe lookup and then substitutes the English text when the result
        /// cannot be used.
        /// </summary>
        public static void GetImportFileIncompatibleModelNameString(System.Windows.FrameworkElement currentWindow, out string pTitle, out string pMessage)
        {
            string message = string.Empty;
            pTitle = STR_MESSAGEBOX_TITLE;
            pMessage = string.Empty;

            GetString4MultiLanguage(currentWindow, MessageType.Info, STR_NODE_ITEM_MESSAGE_IMPORT_FILE_INCOMPATIBLE_MODEL_NAME, out message);

            // The comparison is case-insensitive under the invariant culture, so a result of
            // "importfileincompatiblemodelname" compares to 0 and is treated as not found, and the
            // English sentence is used instead.
            if (string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message) || string.Compare(message, STR_NODE_ITEM_MESSAGE_IMPORT_FILE_INCOMPATIBLE_MODEL_NAME, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                message = STR_MESSAGE_IMPORT_FILE_INCOMPATIBLE_MODEL_NAME;
            }

            pMessage = message;
        }

        /// <summary>
        /// Same lookup-and-fallback pattern, applied to the message shown when a different
        /// motherboard is detected and fan profiles and alerts are reset.
        /// </summary>
        public static void GetMotherboardModelDifferentString(System.Windows.FrameworkElement currentWindow, out string pTitle, out string pMessage)
        {
            string message = string.Empty;
            pTitle = STR_MESSAGEBOX_TITLE;
            pMessage = string.Empty;

            GetString4MultiLanguage(currentWindow, MessageType.Info, STR_NODE_ITEM_MB_MODEL_DIFFERENT, out message);

            if (string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message) || string.Compare(message, STR_NODE_ITEM_MB_MODEL_DIFFERENT, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                message = STR_MESSAGE_MB_MODEL_DIFFERENT;
            }

            pMessage = message;
        }

        /// <summary>
        /// Same pattern, but the item is requested with MessageType.Warning instead of Info.
        /// </summary>
        public static void GetFanCableErrorString(System.Windows.FrameworkElement currentWindow, out string pTitle, out string pMessage)
        {
            string message = string.Empty;
            pTitle = STR_MESSAGEBOX_TITLE;
            pMessage = string.Empty;

            GetString4MultiLanguage(currentWindow, MessageType.Warning, STR_NODE_ITEM_MESSAGE_FAN_CABLE_ERROR, out message);

            if (string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message) || string.Compare(message, STR_NODE_ITEM_MESSAGE_FAN_CABLE_ERROR, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                message = STR_MESSAGE_FAN_CABLE_ERROR;
            }

            pMessage = message;
        }

        /// <summary>
        /// Same pattern for the message shown when the engine service is not installed.
        /// </summary>
        public static void GetEngineNotInstalledString(System.Windows.FrameworkElement currentWindow, out string pTitle, out string pMessage)
        {
            string message = string.Empty;
            pTitle = STR_MESSAGEBOX_TITLE;
            pMessage = string.Empty;

            GetString4MultiLanguage(currentWindow, MessageType.Info, STR_NODE_ITEM_ENGINE_SERVICE_NOT_INSTALL, out message);

            if (string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message) || string.Compare(message, STR_NODE_ITEM_ENGINE_SERVICE_NOT_INSTALL, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                message = STR_MESSAGE_ENGINE_SERVICE_NOT_INSTALL;
            }

            pMessage = message;
        }

        /// <summary>
        /// Same pattern for the engine-restarting message.
        /// </summary>
        public static void GetEngineServiceStartingString(System.Windows.FrameworkElement currentWindow, out string pTitle, out string pMessage)
        {
            string message = string.Empty;
            pTitle = STR_MESSAGEBOX_TITLE;
            pMessage = string.Empty;

            GetString4MultiLanguage(currentWindow, MessageType.Info, STR_NODE_ITEM_ENGINE_SERVICE_IS_STARTING, out message);

            if (string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message) || string.Compare(message, STR_NODE_ITEM_ENGINE_SERVICE_IS_STARTING, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                message = STR_MESSAGE_ENGINE_SERVICE_IS_STARTING;
            }

            pMessage = message;
        }

        /// <summary>
        /// Same pattern for the engine-stopped message, which tells the user that the application
        /// will close.
        /// </summary>
        public static void GetEngineServiceStopedString(System.Windows.FrameworkElement currentWindow, out string pTitle, out string pMessage)
        {
            string message = string.Empty;
            pTitle = STR_MESSAGEBOX_TITLE;
            pMessage = string.Empty;

            GetString4MultiLanguage(currentWindow, MessageType.Info, STR_NODE_ITEM_ENGINE_SERVICE_IS_STOPED, out message);

            if (string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message) || string.Compare(message, STR_NODE_ITEM_ENGINE_SERVICE_IS_STOPED, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                message = STR_MESSAGE_ENGINE_SERVICE_IS_STOPED;
            }

            pMessage = message;
        }

        /// <summary>
        /// Smart Fan Auto busy text. When bStartBusy is true, the target level selects one of four
        /// setup paths, each with an English default; stopping gives an empty message. As with the
        /// other direct calls, exceptions are not caught here.
        /// </summary>
        public static void GetSmartFanAutoBusyIndicatorString(System.Windows.FrameworkElement currentWindow, bool bStartBusy, Norrano.SIV.Profile.CoolingDevice.Fan.SmartFanLevels targetLevel, out string pTitle, out string pMessage)
        {
            MultiLanguageResource Mulang = null;

            pTitle = STR_TITLE_SMARTFAN_AUTO;
            pMessage = string.Empty;


            Mulang = new MultiLanguageResource(currentWindow, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);

            if (bStartBusy)
            {
                switch (targetLevel)
                {
                    case Norrano.SIV.Profile.CoolingDevice.Fan.SmartFanLevels.Extreme:
                            Mulang.GetString(STR_NODE_SETUP_FULLSPEED, STR_MESSAGE_SETUP_FULLSPEED_NOW, out pMessage);
                        break;
                    case Norrano.SIV.Profile.CoolingDevice.Fan.SmartFanLevels.Performance:
                            Mulang.GetString(STR_NODE_SETUP_PERFORMANCE, STR_MESSAGE_SETUP_PERFORMANCE_NOW, out pMessage);
                        break;
                    case Norrano.SIV.Profile.CoolingDevice.Fan.SmartFanLevels.Silent:
                            Mulang.GetString(STR_NODE_SETUP_QUIET, STR_MESSAGE_SETUP_QUIET_NOW, out pMessage);
                        break;
                    case Norrano.SIV.Profile.CoolingDevice.Fan.SmartFanLevels.Standard:
                            Mulang.GetString(STR_NODE_SETUP_STANDARD, STR_MESSAGE_SETUP_STANDARD_NOW, out pMessage);
                        break;
                    default:
                            // Any level outside the four named cases uses the please-wait item
                            // with MessageType.Alert. Unlike the call in
                            // GetPleaseWaitBusyIndicatorString, this one passes no default text,
                            // so the message depends entirely on the lookup.
                            Mulang.GetString(MessageType.Alert, STR_NODE_ITEM_MESSAGE_PLEASE_WAIT, out pMessage);
                        break;
                }
            }
            else
            {
                pMessage = string.Empty;
            }
        }


        /// <summary>
        /// Busy text for applying RPM fixed mode under the Smart Fan Advanced title; the message is
        /// filled only while starting.
        /// </summary>
        public static void GetSmartFanAdvancedBusyIndicatorString(System.Windows.FrameworkElement currentWindow, bool bStartBusy, out string pTitle, out string pMessage)
        {
            MultiLanguageResource Mulang = null;
            pTitle = STR_TITLE_SMARTFAN_ADVANCED;
            pMessage = string.Empty;


            Mulang = new MultiLanguageResource(currentWindow, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);

            if (bStartBusy)
            {
                Mulang.GetString(STR_NODE_FANADVANCED_FIXEDMODE_SETUP_NOW, STR_MESSAGE_FIXEDMODE_SETUP_NOW, out pMessage);
            }
            else
            {
                pMessage = string.Empty;
            }
        }

        /// <summary>
        /// Calibration notice under the Smart Fan Advanced title. It has no busy flag and always
        /// performs the lookup, with the English sentence as the default.
        /// </summary>
        public static void GetSmartFanAdvancedCalibrateNowString(System.Windows.FrameworkElement currentWindow, out string pTitle, out string pMessage)
        {
            MultiLanguageResource Mulang = null;

            pTitle = STR_TITLE_SMARTFAN_ADVANCED;
            pMessage = string.Empty;


            Mulang = new MultiLanguageResource(currentWindow, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);
            Mulang.GetString(STR_NODE_FANADVANCED_FIXEDMODE_CALIBRATE_NOW, STR_MESSAGE_FIXEDMODE_CALIBRATE_NOW, out pMessage);
        }

        /// <summary>
        /// Same logic as GetPleaseWaitBusyIndicatorString, differing only in the Smart Fan Advanced
        /// title.
        /// </summary>
        public static void GetSmartFanAdvancedPleaseWaitBusyIndicatorString(System.Windows.FrameworkElement currentWindow, bool bStartBusy, out string pTitle, out string pMessage)
        {
            MultiLanguageResource Mulang = null;

            pTitle = STR_TITLE_SMARTFAN_ADVANCED;
            pMessage = string.Empty;


            Mulang = new MultiLanguageResource(currentWindow, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);

            if (bStartBusy)
            {
                Mulang.GetString(MessageType.Alert, STR_NODE_ITEM_MESSAGE_PLEASE_WAIT, STR_MESSAGE_PLEASE_WAIT, out pMessage);
            }
            else
            {
                pMessage = string.Empty;
            }
        }

        /// <summary>
        /// Uses the same node and default as GetSmartFanAdvancedCalibrateNowString, but with the
        /// SIV title and through the exception-safe wrapper. An empty result, or one equal to the
        /// full node path, is replaced with the English sentence.
        /// </summary>
        public static void GetSmartFanAdvancedFixedModeCalibrateNowString(System.Windows.FrameworkElement currentWindow, out string pTitle, out string pMessage)
        {
            string message = string.Empty;
            pTitle = STR_MESSAGEBOX_TITLE;
            pMessage = string.Empty;

            GetString4MultiLanguage(currentWindow, STR_NODE_FANADVANCED_FIXEDMODE_CALIBRATE_NOW, STR_MESSAGE_FIXEDMODE_CALIBRATE_NOW, out message);

            if (string.IsNullOrEmpty(message) || string.IsNullOrWhiteSpace(message) || string.Compare(message, STR_NODE_FANADVANCED_FIXEDMODE_CALIBRATE_NOW, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                message = STR_MESSAGE_FIXEDMODE_CALIBRATE_NOW;
            }

            pMessage = message;
        }

        /// <summary>
        /// Label for a recorded sensor type. Unknown returns empty without any lookup. Otherwise
        /// the enum name is appended to the record root path and also serves as the default text.
        /// For a value whose ToString is "Fan", the path becomes
        /// "ThermalConsole/HwMonitorHistoryRecordPanel/Fan", and a missing node yields "Fan".
        /// </summary>
        public static void GetRecordSensorString(System.Windows.FrameworkElement currentWindow, SensorTypes sensorType, out string pMessage)
        {
            string textNodePath = string.Empty;
            string typeString = string.Empty;
            MultiLanguageResource Mulang = null;
            pMessage = string.Empty;

            if (sensorType == SensorTypes.Unknown)
            {
                return;
            }
            typeString = sensorType.ToString();
            textNodePath = string.Format(@"{0}/{1}", STR_NODE_RECORD_ROOT_PATH, typeString);

            Mulang = new MultiLanguageResource(currentWindow, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);
            Mulang.GetString(textNodePath, typeString, out pMessage);
        }
    }
}
