/*
 * Decides from a motherboard group number whether the Intel X299 layout applies and, if so, gives
 * a WPF margin for each temperature position. The constructor records the group number and sets
 * IsSupported only when the parsed description has platform number 2. ToMargin reads IsSupported
 * and falls back to one fixed margin when it is false.
 */
using System.Windows;
using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber;

namespace ThermalConsole.Utilities.Temperature.Intel
{
    /// <summary>
    /// Intel X299 溫度輸入點位置規則。
    /// </summary>
    internal class IntelX299PlatformTemperatureInputCoordinateLocator : TemperatureInputCoordinateLocatorBase
    {
        /// <summary>
        /// Intel X299 溫度輸入點位置規則。
        /// </summary>
        public IntelX299PlatformTemperatureInputCoordinateLocator(ulong motherboardGroupNumber)
        {
            MotherboardGroupIdentificationBasicDescription pDescription = null;

            // A null description or any other platform number leaves GroupNumber at 0 and
            // IsSupported false. The AMD X399 locator also accepts platform 2, so both locators
            // can report support for the same group number.
            GroupNumber = 0;
            IsSupported = false;
            MotherboardGroupBasicParser.ToDescription(motherboardGroupNumber,
                                                      out pDescription);
            if (pDescription == null)
            {
                return;
            }

            if (pDescription.PlatformNumber != 2)
            {
                return;
            }

            GroupNumber = motherboardGroupNumber;
            IsSupported = true;
        }

        /// <summary>
        /// 轉換為位置內容
        /// </summary>
        /// <param name="newPosition">DPWR溫度輸入點位置</param>
        /// <returns></returns>
        public override Thickness ToMargin(TemperatureInputPositions newPosition)
        {
            // Thickness takes left, top, right and bottom, and only left and top vary here. The
            // starting value, returned when the board is unsupported, is the same as the Processor
            // margin.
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
                    topSoftMargin = new Thickness(210, -180, 0, 0);
                    break;

                case TemperatureInputPositions.PCIEX16_2:
                    topSoftMargin = new Thickness(0, 140, 0, 0);
                    break;

                case TemperatureInputPositions.EC_2:
                    topSoftMargin = new Thickness(120, 200, 0, 0);
                    break;

                case TemperatureInputPositions.System_2:
                    topSoftMargin = new Thickness(200, 190, 0, 0);
                    break;

                // VSOC and any unlisted position share the VRM margin. EC_1 and EC_2 hold the
                // margins that the X399 locator gives to EC_2 and EC_1.
                case TemperatureInputPositions.VSOC:
                default:
                    topSoftMargin = new Thickness(40, -200, 0, 0);
                    break;
            }

            return topSoftMargin;
        }
    }
}
