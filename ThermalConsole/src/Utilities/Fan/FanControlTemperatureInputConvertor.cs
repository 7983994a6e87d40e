/*
 * Turns a FanTemperatureInput value into display text.
 */
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;

namespace ThermalConsole.Utilities.Fan {
    static class FanControlTemperatureInputConvertor {
        /// <summary>
        /// The three external sensors get fixed short titles.
        /// </summary>
        public static string ToTitle(FanTemperatureInput targetFanTemperatureInput) {
            string sRet = string.Empty;

            switch (targetFanTemperatureInput) {
                case FanTemperatureInput.ExternalSensor1:
                    sRet = "E_SENSOR1";
                    break;
                case FanTemperatureInput.ExternalSensor2:
                    sRet = "E_SENSOR2";
                    break;
                case FanTemperatureInput.ExternalSensor3:
                    sRet = "E_SENSOR3";
                    break;
                default:
                    // Every other input shows its enum name. An undefined value shows as its
                    // number, as Enum.ToString does.
                    sRet = targetFanTemperatureInput.ToString();
                    break;
            }

            return sRet;
        }
    }
}
