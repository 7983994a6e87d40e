/*
 * Lays out fan-mode buttons inside a WPF Grid, rebuilding the grid's columns, rows and children
 * from scratch on every call. Create runs CreateButtons and then Arrange. Each Arrange overload
 * forwards to the ArrangeButtons overload with the same parameters. One ArrangeButtons overload
 * places a calibrate button and three stacked toggle buttons. The other places four toggle buttons
 * in a two-by-two layout divided by crossing split lines. Because each arrange clears the grid
 * first, it can be called repeatedly, for example on every resize, without stacking duplicate
 * controls or definitions.
 */
using System.Windows;
using System.Windows.Controls;
using Norrano.UserControls.ControlHelper;
using Norrano.UserControls.Diagnostics;
using Primitives = System.Windows.Controls.Primitives;

namespace ThermalConsole.GridControlHelper
{
    partial class SmartFanGridArea
    {
        /// <summary>
        /// Sets only the default screen width; the grid and buttons are supplied later to each
        /// Create or Arrange call.
        /// </summary>
        public SmartFanGridArea() 
        { 
            MedianScreenWidth = 1600; // in pixel
        }

        public int MedianScreenWidth { get; set; }

        /// <summary>
        /// Buttons must exist before arranging, because ArrangeButtons returns without touching the
        /// grid if any button is still null. Passing them by ref lets the caller's variables see
        /// any instance CreateButtons assigns.
        /// </summary>
        public void Create(ref Grid pMainGridArea,
                                ref Button pCalibrateButton,
                                ref Primitives.ToggleButton pSilentButton,
                                ref Primitives.ToggleButton pStandardButton,
                                ref Primitives.ToggleButton pExtremeButton)
        {
            // The catch rethrows with a bare throw, so exceptions from either step reach the
            // caller with their original stack trace.
            try
            {
                // Create the UI buttons
                CreateButtons(ref pMainGridArea, ref pCalibrateButton, ref pSilentButton, ref pStandardButton, ref pExtremeButton);

                // Add buttons into GridArea and arrange them
                Arrange(ref pMainGridArea, ref pCalibrateButton, ref pSilentButton, ref pStandardButton, ref pExtremeButton);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Overload for the calibrate-plus-three-modes layout.
        /// </summary>
        public void Arrange(ref Grid pMainGridArea,
                                ref Button pCalibrateButton,
                                ref Primitives.ToggleButton pSilentButton,
                                ref Primitives.ToggleButton pStandardButton,
                                ref Primitives.ToggleButton pExtremeButton)
        {
            try
            {
                // Add buttons into GridArea and arrange them
                ArrangeButtons(ref pMainGridArea, ref pCalibrateButton, ref pSilentButton, ref pStandardButton, ref pExtremeButton);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Overload for the four-mode layout without a calibrate button; C# picks this overload
        /// because its parameter types differ from the calibrate overload's.
        /// </summary>
        public void Arrange(ref Grid pMainGridArea, ref Primitives.ToggleButton pSilentButton, ref Primitives.ToggleButton pStandardButton, ref Primitives.ToggleButton pPerformanceButton, ref Primitives.ToggleButton pExtremeButton)
        {
            try
            {
                // Add buttons into GridArea and arrange them
                ArrangeButtons(ref pMainGridArea, ref pSilentButton, ref pStandardButton, ref pPerformanceButton, ref pExtremeButton);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a layout with the calibrate button in a tall column on the left and a vertical
        /// separator beside it. On the right, the Silent, Standard and Extreme buttons stack with a
        /// horizontal separator between each pair.
        /// </summary>
        public void ArrangeButtons(ref Grid pMainGridArea,
                                        ref Button pCalibrateButton,
                                        ref Primitives.ToggleButton pSilentButton,
                                        ref Primitives.ToggleButton pStandardButton,
                                        ref Primitives.ToggleButton pExtremeButton)
        {
            // A null grid or any null button makes the method return early, leaving whatever
            // layout the grid already had.
            if (pMainGridArea == null)
                return;
            else if (pCalibrateButton == null || pSilentButton == null || pStandardButton == null || pExtremeButton == null)
                return; // !!! EXIT FUNCTION !!!

            // Clear all Children control from Grid Area at first time.
            if( pMainGridArea.Children.Count > 0 )
                pMainGridArea.Children.Clear();

            // Solution to resolve resize event repeated to add UI controls.
            if (pMainGridArea.ColumnDefinitions.Count > 0)
                pMainGridArea.ColumnDefinitions.Clear();

            // Clearing children as well as definitions matters: a WPF element can have only one
            // parent panel, so re-adding a button that is still a child would throw.
            if (pMainGridArea.RowDefinitions.Count > 0)
                pMainGridArea.RowDefinitions.Clear();

            // Children below use columns 0 to 2 and rows 0 to 4; those positions rely on the
            // layout GridAreaFunctions builds from these arguments.
            GridAreaFunctions.DefineColumns(2, true, ref pMainGridArea);
            GridAreaFunctions.DefineRows(3, true, ref pMainGridArea);

            // **************************************************************************
            // Add calibrate button
            // **************************************************************************
            Grid.SetColumn(pCalibrateButton, 0);
            Grid.SetRow(pCalibrateButton, 0);
            // A span of 5 covers rows 0 to 4, so the calibrate button runs the full height beside
            // the stacked buttons.
            Grid.SetRowSpan(pCalibrateButton, 5);

            Image imgSplitV1;
            // The true argument is used for the vertical separator between the calibrate column
            // and the mode buttons; false is used for the horizontal ones below.
            GridAreaFunctions.CreateSplitline(true, out imgSplitV1);
            Grid.SetColumn(imgSplitV1, 1);
            Grid.SetRow(imgSplitV1, 0);
            // Same span as the calibrate button, so the separator runs the full height beside it.
            Grid.SetRowSpan(imgSplitV1, 5);

            // ***************************************************************************
            // Add function buttons
            // ***************************************************************************
            Grid.SetColumn(pSilentButton, 2);
            // Column 2 alternates button rows (0, 2, 4) with separator rows (1, 3).
            Grid.SetRow(pSilentButton, 0);

            Image imgSplitH1;
            GridAreaFunctions.CreateSplitline(false, out imgSplitH1);
            Grid.SetColumn(imgSplitH1, 2);
            Grid.SetRow(imgSplitH1, 1);

            Grid.SetColumn(pStandardButton, 2);
            Grid.SetRow(pStandardButton, 2);
            Image imgSplitH2;
            GridAreaFunctions.CreateSplitline(false, out imgSplitH2);
            Grid.SetColumn(imgSplitH2, 2);
            Grid.SetRow(imgSplitH2, 3);
            
            Grid.SetColumn(pExtremeButton, 2);
            Grid.SetRow(pExtremeButton, 4);

            // Finally, Add children controls into column
            pMainGridArea.Children.Add(pCalibrateButton);
            pMainGridArea.Children.Add(imgSplitV1);

            pMainGridArea.Children.Add(pSilentButton);
            pMainGridArea.Children.Add(imgSplitH1);

            pMainGridArea.Children.Add(pStandardButton);
            pMainGridArea.Children.Add(imgSplitH2);

            pMainGridArea.Children.Add(pExtremeButton);
        }

        /// <summary>
        /// Builds a two-by-two layout of the four mode buttons, with a vertical and a horizontal
        /// separator crossing in the middle cell.
        /// </summary>
        public void ArrangeButtons(ref Grid pMainGridArea,
                                        ref Primitives.ToggleButton pSilentButton,
                                        ref Primitives.ToggleButton pStandardButton,
                                        ref Primitives.ToggleButton pPerformanceButton,
                                        ref Primitives.ToggleButton pExtremeButton)
        {
            // As in the other overload, any null argument leaves the grid unchanged.
            if (pMainGridArea == null)
                return;
            else if (pSilentButton == null || pStandardButton == null || pPerformanceButton == null || pExtremeButton == null)
                return; // !!! EXIT FUNCTION !!!

            // Clear all children control from Grid Area at first time.
            if (pMainGridArea.Children.Count > 0)
                pMainGridArea.Children.Clear();

            // Solution to resolve resize event repeated to add UI controls.
            if (pMainGridArea.ColumnDefinitions.Count > 0)
                pMainGridArea.ColumnDefinitions.Clear();

            if (pMainGridArea.RowDefinitions.Count > 0)
                pMainGridArea.RowDefinitions.Clear();

            GridAreaFunctions.DefineColumns(2, true, ref pMainGridArea);
            // The buttons and separators below use rows and columns 0 to 2; the middle row and
            // column hold the separators.
            GridAreaFunctions.DefineRows(2, true, ref pMainGridArea);

            Image imgSplitV1;
            GridAreaFunctions.CreateSplitline(true, out imgSplitV1);
            Grid.SetRow(imgSplitV1, 0);
            Grid.SetColumn(imgSplitV1, 1);
            // Spanning rows 0 to 2 makes the vertical line cross the horizontal one at cell (1,1).
            Grid.SetRowSpan(imgSplitV1, 3);

            Image imgSplitH1;
            GridAreaFunctions.CreateSplitline(false, out imgSplitH1);
            Grid.SetRow(imgSplitH1, 1);
            Grid.SetColumn(imgSplitH1, 0);
            // Spans columns 0 to 2, dividing the top pair of buttons from the bottom pair.
            Grid.SetColumnSpan(imgSplitH1, 3);

            // ***************************************************************************
            // Add 4 function buttons
            // ***************************************************************************
            Grid.SetRow(pExtremeButton, 0);
            // Corners: Extreme top-left, Performance bottom-left, Standard top-right, Silent
            // bottom-right.
            Grid.SetColumn(pExtremeButton, 0);

            Grid.SetRow(pPerformanceButton, 2);
            Grid.SetColumn(pPerformanceButton, 0);

            Grid.SetRow(pStandardButton, 0);
            Grid.SetColumn(pStandardButton, 2);

            Grid.SetRow(pSilentButton, 2);
            Grid.SetColumn(pSilentButton, 2);

            // Finally, Add children controls into column
            pMainGridArea.Children.Add(imgSplitV1);
            pMainGridArea.Children.Add(imgSplitH1);

            pMainGridArea.Children.Add(pSilentButton);
            pMainGridArea.Children.Add(pStandardButton);

            pMainGridArea.Children.Add(pPerformanceButton);
            pMainGridArea.Children.Add(pExtremeButton);
        }
    }
}
