/*
 * Maps an app feature and a motherboard product type to a resource key string. The two
 * GetResourceKeyword overloads pick a key set by product type, then delegate to
 * GetStandardResourceKeyword or GetSelteviaResourceKeyword. Those two methods choose the key by
 * feature and, for the two smart-fan features, by UI version. The class is static and holds no
 * state, so its methods can be called in any order.
 */
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SkinColor;

namespace ThermalConsole.Themes.Buttons.AppFuncButtons
{
    static class AppFuncButtonConverter
    {
        /// <summary>
        /// This overload has no version argument and always asks for the Version5 keys, so a caller
        /// that needs the SmartFan6 keys must use the three-argument overload.
        /// </summary>
        public static string GetResourceKeyword(AppFeatures targetAppFeature, MotherboardProductTypes targetMotherboardProductType)
        {
            // Every case below assigns this, so the result is whatever the chosen key-set method
            // returns, including its empty string for an unlisted feature.
            string resourceKeyword = string.Empty;
            switch (targetMotherboardProductType)
            {
                // ItemD is routed to the standard set, which gives the same key as the default
                // branch.
                case MotherboardProductTypes.ItemD:
                    resourceKeyword = GetStandardResourceKeyword(targetAppFeature, SmartFanUIVersion.Version5);
                    break;
                // Gen1, Gen2 and Gen3 share the Seltevia key set; every other product type,
                // including values not listed, falls to the standard set.
                case MotherboardProductTypes.Gen1:
                case MotherboardProductTypes.Gen2:
                case MotherboardProductTypes.Gen3:
                    resourceKeyword = GetSelteviaResourceKeyword(targetAppFeature, SmartFanUIVersion.Version5);
                    break;
                default:
                    resourceKeyword = GetStandardResourceKeyword(targetAppFeature, SmartFanUIVersion.Version5);
                    break;
            }
            return resourceKeyword;
        }

        /// <summary>
        /// Same routing by product type as the two-argument overload, but the UI version is passed
        /// through unchanged; e.g. Gen2 with Version6 and SmartFanAuto yields
        /// "AppFeatureSmartFan6AutoSelteviaToggleButton".
        /// </summary>
        public static string GetResourceKeyword(AppFeatures targetAppFeature, MotherboardProductTypes targetMotherboardProductType, SmartFanUIVersion newSmartFanUIVersion)
        {
            string resourceKeyword = string.Empty;
            // Only the version argument differs from the overload above; the choice of key set is
            // identical.
            switch (targetMotherboardProductType)
            {
                case MotherboardProductTypes.ItemD:
                    resourceKeyword = GetStandardResourceKeyword(targetAppFeature, newSmartFanUIVersion);
                    break;
                case MotherboardProductTypes.Gen1:
                case MotherboardProductTypes.Gen2:
                case MotherboardProductTypes.Gen3:
                    resourceKeyword = GetSelteviaResourceKeyword(targetAppFeature, newSmartFanUIVersion);
                    break;
                default:
                    resourceKeyword = GetStandardResourceKeyword(targetAppFeature, newSmartFanUIVersion);
                    break;
            }
            return resourceKeyword;
        }

        /// <summary>
        /// Looks the key up by feature alone, except for the two smart-fan features, where the
        /// version picks between the 5 and 6 keys.
        /// </summary>
        public static string GetStandardResourceKeyword(AppFeatures targetAppFeature, SmartFanUIVersion targetSmartFanUIVersion)
        {
            // This stays empty when the feature has no case, so callers get string.Empty rather
            // than an exception for an unmapped feature.
            string resourceKeyword = string.Empty;
            switch(targetAppFeature)
            {
                case AppFeatures.SystemInformation:
                    resourceKeyword = "AppFeatureSystemInfoToggleButton";
                    break;
                case AppFeatures.SmartFanAuto:
                    // Only Version6 selects a SmartFan6 key; Version5 or any other version value
                    // falls to the SmartFan5 key.
                    if (targetSmartFanUIVersion == SmartFanUIVersion.Version6)
                    {
                        resourceKeyword = "AppFeatureSmartFan6AutoToggleButton";
                    }
                    else
                    {
                        resourceKeyword = "AppFeatureSmartFan5AutoToggleButton";
                    }
                    break;
                case AppFeatures.SmartFanAdvanced:
                    if (targetSmartFanUIVersion == SmartFanUIVersion.Version6)
                    {
                        resourceKeyword = "AppFeatureSmartFan6AdvancedToggleButton";
                    }
                    else
                    {
                        resourceKeyword = "AppFeatureSmartFan5AdvancedToggleButton";
                    }
                    break;
                case AppFeatures.SystemAlert:
                    resourceKeyword = "AppFeatureSystemAlertToggleButton";
                    break;
                case AppFeatures.HardwareMonitorRecorder:
                    resourceKeyword = "AppFeatureHardwareMonitorRecorderToggleButton";
                    break;
                // Any feature without a case leaves the key empty.
                default:
                    break;
            }
            return resourceKeyword;
        }

        /// <summary>
        /// Seltevia key set: each key is the standard key with "Seltevia" inserted before
        /// "ToggleButton", e.g. "AppFeatureSystemInfoToggleButton" becomes
        /// "AppFeatureSystemInfoSelteviaToggleButton". Keep both sets in step when adding a feature.
        /// </summary>
        public static string GetSelteviaResourceKeyword(AppFeatures targetAppFeature, SmartFanUIVersion targetSmartFanUIVersion)
        {
            // This stays empty when no case matches, as in the standard set.
            string resourceKeyword = string.Empty;
            switch (targetAppFeature)
            {
                case AppFeatures.SystemInformation:
                    resourceKeyword = "AppFeatureSystemInfoSelteviaToggleButton";
                    break;
                case AppFeatures.SmartFanAuto:
                    // Same rule as the standard set: only Version6 gives a SmartFan6 key, and
                    // every other version gives the SmartFan5 key.
                    if (targetSmartFanUIVersion == SmartFanUIVersion.Version6)
                    {
                        resourceKeyword = "AppFeatureSmartFan6AutoSelteviaToggleButton";
                    }
                    else
                    {
                        resourceKeyword = "AppFeatureSmartFan5AutoSelteviaToggleButton";
                    }
                    break;
                case AppFeatures.SmartFanAdvanced:
                    if (targetSmartFanUIVersion == SmartFanUIVersion.Version6)
                    {
                        resourceKeyword = "AppFeatureSmartFan6AdvancedSelteviaToggleButton";
                    }
                    else
                    {
                        resourceKeyword = "AppFeatureSmartFan5AdvancedSelteviaToggleButton";
                    }
                    break;
                case AppFeatures.SystemAlert:
                    resourceKeyword = "AppFeatureSystemAlertSelteviaToggleButton";
                    break;
                case AppFeatures.HardwareMonitorRecorder:
                    resourceKeyword = "AppFeatureHardwareMonitorRecorderSelteviaToggleButton";
                    break;
                default:
                    break;
            }
            return resourceKeyword;
        }

        /// <summary>
        /// Always uses the Seltevia keys with Version5, whatever the board.
        /// </summary>
        public static string GetGamingResourceKeyword(AppFeatures targetAppFeature)
        {
            // The fixed Version5 means the smart-fan features always map to SmartFan5 keys; e.g.
            // SmartFanAdvanced gives "AppFeatureSmartFan5AdvancedSelteviaToggleButton".
            return GetSelteviaResourceKeyword(targetAppFeature, SmartFanUIVersion.Version5);
        }
    }
}
