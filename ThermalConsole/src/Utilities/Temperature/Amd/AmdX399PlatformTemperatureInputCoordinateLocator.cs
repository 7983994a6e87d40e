/*
 * Decides from a motherboard group number whether the AMD X399 layout applies and, if so, gives a
 * WPF margin for each temperature position. The constructor parses the number with
 * MotherboardGroupBasicParser and sets IsSupported and GroupNumber, which ToMargin then reads. An
 * unsupported instance returns one fixed margin for every position.
 */
using System.Windows;
using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber;

namespace ThermalConsole.Utilities.Temperature.Amd
{
    /// <summary>
    /// AMD X399 溫度輸入點位置規則。
    /// </summary>
    internal class AmdX399PlatformTemperatureInputCoordinateLocator : TemperatureInputCoordinateLocatorBase
    {
        /// <summary>
        /// AMD X399 溫度輸入點位置規則。
        /// </summary>
        public AmdX399PlatformTemperatureInputCoordinateLocator(ulong motherboardGroupNumber)
        {
            MotherboardGroupIdentificationBasicDescription pDescription = null;

            // GroupNumber stays 0 and IsSupported stays false when the parser yields no
            // description, or a platform number other than 2 or 5.
            GroupNumber = 0;
            IsSupported = false;
            MotherboardGroupBasicParser.ToDescription(motherboardGroupNumber,
                                                      out pDescription);
            if (pDescription == null)
            {
                return;
            }

            if ((pDescription.PlatformNumber == 2) || (pDescription.PlatformNumber == 5))
            {
                GroupNumber = motherboardGroupNumber;
                IsSupported = true;
            }
        }

        /// <summary>
        /// 轉換為位置內容
        /// </summary>
        /// <param name="newPosition">DPWR溫度輸入點位置</param>
        /// <returns></returns>
        public override Thickness ToMargin(TemperatureInputPositions newPosition)
        {
            // Thickness takes left, top, right and bottom, and every margin here sets only left
            // and top. The starting value, returned when the board is unsupported, equals the
            // Processor margin.
            var topSoftMargin = new Thickness(40, -70, 0, 0); ;

            if (IsSupported == false)
            {
                return topSoftMargin;
            }

            switch (newPosition)
            {
                case TemperatureInputPositions.System_1:
                    topSoftMargin = new Thickness(-90, 140, 0, 0);
                    break;

                case TemperatureInputPositions.PCH:
                    topSoftMargin = new Thickness(160, 160, 0, 0);
                    break;

                case TemperatureInputPositions.Processor:
                    topSoftMargin = new Thickness(40, -70, 0, 0);
                    break;

                case TemperatureInputPositions.PCIEX16_1:
                    topSoftMargin = new Thickness(0, 40, 0, 0);
                    break;

                case TemperatureInputPositions.VRM:
                    topSoftMargin = new Thickness(40, -200, 0, 0);
                    break;

                case TemperatureInputPositions.EC_1:
                    topSoftMargin = new Thickness(120, 200, 0, 0);
                    break;

                case TemperatureInputPositions.PCIEX16_2:
                    topSoftMargin = new Thickness(0, 140, 0, 0);
                    break;

                case TemperatureInputPositions.EC_2:
                    topSoftMargin = new Thickness(210, -180, 0, 0);
                    break;

                case TemperatureInputPositions.System_2:
                    topSoftMargin = new Thickness(200, 190, 0, 0);
                    break;

                // VSOC and any unlisted position share the VRM margin. EC_1 and EC_2 hold the
                // margins that the Intel X299 locator gives to EC_2 and EC_1.
                case TemperatureInputPositions.VSOC:
                default:
                    topSoftMargin = new Thickness(40, -200, 0, 0);
                    break;
            }

            return topSoftMargin;
        }
    }
}
