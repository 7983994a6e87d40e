/*
 * Makes sure the grid area has its calibrate button and its three toggle buttons. A button the
 * caller already holds is kept, and a new one is made only where the reference is null.
 */
using System.Windows.Controls;
using Primitives = System.Windows.Controls.Primitives;

namespace ThermalConsole.GridControlHelper
{
    partial class SmartFanGridArea
    {
        /// <summary>
        /// Makes each button the caller has not made yet; Arrange then places them in the grid.
        /// </summary>
        private void CreateButtons(ref Grid pMainGridArea,
                                   ref Button pCalibrateButton,
                                   ref Primitives.ToggleButton pSilentButton,
                                   ref Primitives.ToggleButton pStandardButton,
                                   ref Primitives.ToggleButton pExtremeButton)
        {
            // The parameters are ref, so each new button lands in the caller's own variable;
            // calling this a second time leaves the buttons from the first call in place.
            pCalibrateButton = pCalibrateButton ?? new Button();
            pSilentButton = pSilentButton ?? new Primitives.ToggleButton();
            pStandardButton = pStandardButton ?? new Primitives.ToggleButton();
            pExtremeButton = pExtremeButton ?? new Primitives.ToggleButton();
        }
    }
}
