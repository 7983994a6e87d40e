/*
 * Sets up the temperature sensor toggle buttons on a motherboard layout picture for one of several
 * board layouts. Each method walks the buttons in a fixed order and gives each one the next input
 * index and its title, a position tag, EC flag and enabled state. It then shows the buttons in
 * use, hides the rest, and places each one by setting its Margin. The shared counter iIndex ties a
 * button to its input, so the order of the blocks decides which sensor reading each button stands
 * for. Buttons these methods do not touch, such as their DockPosition, keep whatever the previous
 * layout call left on them.
 */
using ThermalConsole.Utilities;
using ThermalConsole.Utilities.Temperature;
using System.Windows.Controls;

namespace ThermalConsole.Features.CustomUserControls
{
    /// <summary>
    /// TemperaturePositionUserControl logic
    /// </summary>
    public partial class TemperaturePositionUserControl : UserControl
    {
        /// <summary>
        /// Amd CPU Family and temperature count is 6; Mini-ITX (DDR3/DDR4); ATX4MHG-ID3XXX09XX-F
        /// </summary>
        private void ChangePosition4AmdTemperatureInputCount6()
        {
            // iIndex is the running input index shared by all six blocks below; each block reads
            // it and then post-increments it, so the buttons get inputs 0 to 5 in block order.
            int iIndex = 0;
            string sTempTitle = string.Empty;

            // The title is fetched for the current index before the post-increment on the
            // next-but-one line, so title and TemperatureInputIndex always refer to the same
            // input. For example, system1 gets title 0 and index 0, then iIndex becomes 1 for pch.
            // Because sTempTitle is an out argument, its initial value is never read.
            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.system1ToggleButton.TemperatureTitle = sTempTitle;
            this.system1ToggleButton.TemperatureInputIndex = iIndex++;
            this.system1ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.System_1;
            // None of the six inputs in this layout is marked for EC control, and all six are
            // enabled unconditionally.
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pchToggleButton.TemperatureTitle = sTempTitle;
            this.pchToggleButton.TemperatureInputIndex = iIndex++;
            this.pchToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.cpuToggleButton.TemperatureTitle = sTempTitle;
            this.cpuToggleButton.TemperatureInputIndex = iIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pcieX16ToggleButton.TemperatureTitle = sTempTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = iIndex++;
            this.pcieX16ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCIEX16_1;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.vrmToggleButton.TemperatureTitle = sTempTitle;
            this.vrmToggleButton.TemperatureInputIndex = iIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.system2ToggleButton.TemperatureTitle = sTempTitle;
            this.system2ToggleButton.TemperatureInputIndex = iIndex++;
            // The sixth input is tagged VSOC here, while the two other six-input layouts tag the
            // same button System_2.
            this.system2ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.VSOC;
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = true;

            // Every one of the six used buttons is forced Visible; each guard only skips the write
            // when the button is already Visible.
            if (this.system1ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.system1ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.pchToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.pchToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.cpuToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.pcieX16ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.pcieX16ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.vrmToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.vrmToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.system2ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            // The three buttons with no input in this layout are cleared of EC control and
            // disabled. Their TemperatureTitle and TemperatureInputIndex are not touched, so they
            // keep values from any earlier layout.
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;
            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;

            // Hidden, unlike Collapsed, still takes part in layout, which is why these buttons
            // also get a zero margin further down.
            if (this.ec1ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.ec2ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }

            // HideButton4VGA is called after the unused buttons are hidden and before any margin
            // is set.
            this.HideButton4VGA();

            // Only system2 gets its DockPosition set here; every other button keeps the
            // DockPosition left by an earlier layout call.
            this.system2ToggleButton.DockPosition = System.Windows.Controls.Dock.Left;
            // A Thickness is left, top, right, bottom. In most rows of these methods left plus
            // right is 224 and top plus bottom is 330, for example 15 + 209 and 312 + 18 here. To
            // move a button without changing the space between its margins, shift an amount from
            // one side to the opposite side.
            this.system1ToggleButton.Margin = new System.Windows.Thickness(15, 312, 209, 18);
            this.pchToggleButton.Margin = new System.Windows.Thickness(191, 247, 49, 83);
            this.cpuToggleButton.Margin = new System.Windows.Thickness(153, 90, 71, 240);
            this.pcieX16ToggleButton.Margin = new System.Windows.Thickness(97, 204, 127, 126);
            this.vrmToggleButton.Margin = new System.Windows.Thickness(58, 90, 166, 240);
            this.system2ToggleButton.Margin = new System.Windows.Thickness(153, 21, 67, 309);

            // The hidden buttons are reset to a zero margin, so no offset from a previous layout
            // remains on them.
            this.ec1ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.pcie2ndX16ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.ec2ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Amd CPU Family and temperature count is 6; CPU Socket is AM3+; Micro-ATX
        /// </summary>
        private void ChangePosition4AmdTemperatureInputCount6MicroATX()
        {
            // The steps and their order are the same as in the first six-input layout. This one
            // differs by tagging the sixth input System_2, docking pch and system2 to the left,
            // and using its own margins.
            int iIndex = 0;
            string sTempTitle = string.Empty;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.system1ToggleButton.TemperatureTitle = sTempTitle;
            this.system1ToggleButton.TemperatureInputIndex = iIndex++;
            this.system1ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pchToggleButton.TemperatureTitle = sTempTitle;
            this.pchToggleButton.TemperatureInputIndex = iIndex++;
            this.pchToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            // pch is docked left here, unlike in the first six-input layout, where pch keeps its
            // earlier DockPosition.
            this.pchToggleButton.DockPosition = Dock.Left;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.cpuToggleButton.TemperatureTitle = sTempTitle;
            this.cpuToggleButton.TemperatureInputIndex = iIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pcieX16ToggleButton.TemperatureTitle = sTempTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = iIndex++;
            this.pcieX16ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCIEX16_1;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.vrmToggleButton.TemperatureTitle = sTempTitle;
            this.vrmToggleButton.TemperatureInputIndex = iIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.system2ToggleButton.TemperatureTitle = sTempTitle;
            this.system2ToggleButton.TemperatureInputIndex = iIndex++;
            this.system2ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.System_2;
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = true;
            // system2 is also docked left. The two left-docked buttons, pch and system2, share a
            // left margin close to system1's in the margins below.
            this.system2ToggleButton.DockPosition = Dock.Left;

            // The six used buttons are made Visible, just as in the other six-input layouts.
            if (this.system1ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.system1ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.pchToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.pchToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.cpuToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.pcieX16ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.pcieX16ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.vrmToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.vrmToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.system2ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            // The three buttons that take no input here are disabled and cleared of EC control;
            // their titles and indices are left as they were.
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;
            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;

            if (this.ec1ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.ec2ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }

            // Again HideButton4VGA comes after the three unused buttons are hidden and before the
            // margins are written.
            this.HideButton4VGA();

            // cpu and vrm share left 179 and right 45, so they sit in one column and differ only
            // vertically: 164 versus 100 from the top. system1 and system2 share left 30 but sit
            // at tops 60 and 282.
            this.system1ToggleButton.Margin = new System.Windows.Thickness(30, 60, 194, 270);
            this.pchToggleButton.Margin = new System.Windows.Thickness(27, 234, 197, 96);
            this.cpuToggleButton.Margin = new System.Windows.Thickness(179, 164, 45, 166);
            this.pcieX16ToggleButton.Margin = new System.Windows.Thickness(61, 104, 163, 226);
            this.vrmToggleButton.Margin = new System.Windows.Thickness(179, 100, 45, 230);
            this.system2ToggleButton.Margin = new System.Windows.Thickness(30, 282, 190, 48);

            // Buttons with no input go back to a zero margin.
            this.ec1ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.pcie2ndX16ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.ec2ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Amd CPU Family and temperature count is 6; CPU Socket is AM4; Mini-ITX
        /// </summary>
        private void ChangePosition4AmdTemperatureInputCount6MiniITX()
        {
            // This repeats the previous six-input layout step for step, with the same tags, dock
            // settings and EC flags. Only the margins of system1, pch and pcieX16 differ.
            int iIndex = 0;
            string sTempTitle = string.Empty;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.system1ToggleButton.TemperatureTitle = sTempTitle;
            this.system1ToggleButton.TemperatureInputIndex = iIndex++;
            this.system1ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pchToggleButton.TemperatureTitle = sTempTitle;
            this.pchToggleButton.TemperatureInputIndex = iIndex++;
            this.pchToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            // pch and system2 are docked left, the same as in the previous layout.
            this.pchToggleButton.DockPosition = System.Windows.Controls.Dock.Left;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.cpuToggleButton.TemperatureTitle = sTempTitle;
            this.cpuToggleButton.TemperatureInputIndex = iIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pcieX16ToggleButton.TemperatureTitle = sTempTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = iIndex++;
            this.pcieX16ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCIEX16_1;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.vrmToggleButton.TemperatureTitle = sTempTitle;
            this.vrmToggleButton.TemperatureInputIndex = iIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.system2ToggleButton.TemperatureTitle = sTempTitle;
            this.system2ToggleButton.TemperatureInputIndex = iIndex++;
            this.system2ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.System_2;
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = true;
            this.system2ToggleButton.DockPosition = Dock.Left;

            // All six used buttons are made Visible.
            if (this.system1ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.system1ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.pchToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.pchToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.cpuToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.pcieX16ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.pcieX16ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.vrmToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.vrmToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.system2ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            // The buttons with no input are disabled and cleared of EC control. Their title and
            // index keep earlier values.
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;
            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;

            if (this.ec1ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility == System.Windows.Visibility.Visible)
            {
                this.ec2ToggleButton.Visibility = System.Windows.Visibility.Hidden;
            }

            // HideButton4VGA runs in the same place in the sequence as in the other six-input
            // layouts.
            this.HideButton4VGA();

            // The cpu, vrm and system2 margins are identical to the previous layout. system1 moves
            // 20 down, pch moves 20 right and 20 up, and pcieX16 moves 10 left and 20 down. pch's
            // row sums to 244 across and 320 down rather than 224 and 330.
            this.system1ToggleButton.Margin = new System.Windows.Thickness(30, 80, 194, 250);
            this.pchToggleButton.Margin = new System.Windows.Thickness(47, 214, 197, 106);
            this.cpuToggleButton.Margin = new System.Windows.Thickness(179, 164, 45, 166);
            this.pcieX16ToggleButton.Margin = new System.Windows.Thickness(51, 124, 173, 206);
            this.vrmToggleButton.Margin = new System.Windows.Thickness(179, 100, 45, 230);
            this.system2ToggleButton.Margin = new System.Windows.Thickness(30, 282, 190, 48);

            // The hidden buttons go back to a zero margin.
            this.ec1ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.pcie2ndX16ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.ec2ToggleButton.Margin = new System.Windows.Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Position Sensor Buttons for Amd CPU and total temperature input count is 9.
        /// </summary>
        /// <param name="bEnableIt8686">True, enable PCIEx16_1; False, don't enable PCIEx16_1</param>
        /// <param name="pchMotherboardLayoutPosition">PCH sensor and its position</param>
        /// <param name="vrmMotherboardLayoutPosition">VRM sensor and its position</param>
        /// <param name="ec1MotherboardLayoutPosition">EC1 sensor and its position</param>
        /// <param name="ec2MotherboardLayoutPosition">EC2 sensor and its position</param>
        private void ChangePosition4AmdTemperatureInputCount9ATX4MGID4XXX09XX(bool bEnableIt8686,
            MotherboardLayoutComponentPositions pchMotherboardLayoutPosition,
            MotherboardLayoutComponentPositions vrmMotherboardLayoutPosition,
            MotherboardLayoutComponentPositions ec1MotherboardLayoutPosition,
            MotherboardLayoutComponentPositions ec2MotherboardLayoutPosition)
        {
            // Inputs are numbered in block order: system1, ec1, cpu, pcieX16, vrm, pch, pcie2nd,
            // then ec2 only when it has a position, then system2. With ec2 present the indices run
            // 0 to 8. Without it system2 gets 7, so the index is decided by block order, not by a
            // fixed slot.
            int iIndex = 0;
            string sTempTitle = string.Empty;

            // Sensor positions
            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.system1ToggleButton.TemperatureTitle = sTempTitle;
            this.system1ToggleButton.TemperatureInputIndex = iIndex++;
            this.system1ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            // The first six buttons are enabled exactly when bEnableIt8686 is true. The last three
            // are enabled exactly when it is false, so only one of the two groups can be clicked
            // at a time.
            this.system1ToggleButton.IsEnabled = bEnableIt8686;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.ec1ToggleButton.TemperatureTitle = sTempTitle;
            this.ec1ToggleButton.TemperatureInputIndex = iIndex++;
            this.ec1ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.EC_1;
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = bEnableIt8686;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.cpuToggleButton.TemperatureTitle = sTempTitle;
            this.cpuToggleButton.TemperatureInputIndex = iIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = bEnableIt8686;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pcieX16ToggleButton.TemperatureTitle = sTempTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = iIndex++;
            this.pcieX16ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCIEX16_1;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = bEnableIt8686;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.vrmToggleButton.TemperatureTitle = sTempTitle;
            this.vrmToggleButton.TemperatureInputIndex = iIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = bEnableIt8686;

            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pchToggleButton.TemperatureTitle = sTempTitle;
            this.pchToggleButton.TemperatureInputIndex = iIndex++;
            this.pchToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = bEnableIt8686;

            // From here on the buttons are marked for EC control. This is the same group that is
            // enabled only when bEnableIt8686 is false.
            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.pcie2ndX16ToggleButton.TemperatureTitle = sTempTitle;
            this.pcie2ndX16ToggleButton.TemperatureInputIndex = iIndex++;
            this.pcie2ndX16ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.PCIEX16_2;
            this.pcie2ndX16ToggleButton.ECControlStatus = true;
            this.pcie2ndX16ToggleButton.IsEnabled = !bEnableIt8686;

            // ec2 takes an input only when a layout position is given. When it is NoPosition, this
            // block is skipped and iIndex is not advanced. ec2's title, index and enabled state
            // then keep their earlier values, and the visibility section hides it.
            if (ec2MotherboardLayoutPosition != MotherboardLayoutComponentPositions.NoPosition)
            {
                RetrieveTemperatureTitle(iIndex, out sTempTitle);
                this.ec2ToggleButton.TemperatureTitle = sTempTitle;
                this.ec2ToggleButton.TemperatureInputIndex = iIndex++;
                this.ec2ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.EC_2;
                this.ec2ToggleButton.ECControlStatus = true;
                this.ec2ToggleButton.IsEnabled = !bEnableIt8686;
            }

            // system2 is always last, so its index is 8 when ec2 took an input and 7 when it did
            // not. Its title comes from the same index.
            RetrieveTemperatureTitle(iIndex, out sTempTitle);
            this.system2ToggleButton.TemperatureTitle = sTempTitle;
            this.system2ToggleButton.TemperatureInputIndex = iIndex++;
            this.system2ToggleButton.TemperatureInputPosition = Utilities.Temperature.TemperatureInputPositions.System_2;
            this.system2ToggleButton.ECControlStatus = true;
            this.system2ToggleButton.IsEnabled = !bEnableIt8686;

            //////////////////////////////////////////////////////////////////
            #region VGA Temperature Sensor position
            // from 3rd PCIeX16 slot to DDR4 4th DIMM, the width of PCIeX16 slot is 125
            this.ChangePosition4VGA(bEnableIt8686, new System.Windows.Thickness(97, 171, 127, 159));
            #endregion

            //////////////////////////////////////////////////////////////////
            #region Show Sensors on Motherboard layout picture

            if (this.system1ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                // The visibility section runs after the ChangePosition4VGA call above. system1,
                // cpu, pcieX16, vrm, ec1, pcie2nd and system2 are always shown, while pch and ec2
                // depend on their position arguments.
                this.system1ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            // pch is shown only when a layout position is given; NoPosition hides it. Its title,
            // index and enabled state are still assigned above either way.
            if (pchMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NoPosition)
            {
                if (this.pchToggleButton.Visibility != System.Windows.Visibility.Visible)
                {
                    this.pchToggleButton.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                if (this.pchToggleButton.Visibility != System.Windows.Visibility.Hidden)
                {
                    this.pchToggleButton.Visibility = System.Windows.Visibility.Hidden;
                }
            }

            if (this.cpuToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.pcieX16ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.pcieX16ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.vrmToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.vrmToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            // ec1 and pcie2nd are made Visible regardless of bEnableIt8686, so a visible button
            // can still be disabled.
            if (this.ec1ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            if (this.pcie2ndX16ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            // ec2 follows the same rule as pch, which is shown with a position and hidden for
            // NoPosition. This matches the earlier check that decided whether ec2 took an input.
            if (ec2MotherboardLayoutPosition != MotherboardLayoutComponentPositions.NoPosition)
            {
                if (this.ec2ToggleButton.Visibility != System.Windows.Visibility.Visible)
                {
                    this.ec2ToggleButton.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                if (this.ec2ToggleButton.Visibility != System.Windows.Visibility.Hidden)
                {
                    this.ec2ToggleButton.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            // system2 is always shown. It is enabled only when bEnableIt8686 is false.
            if (this.system2ToggleButton.Visibility != System.Windows.Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = System.Windows.Visibility.Visible;
            }
            #endregion Show Sensors on Motherboard layout picture

            //////////////////////////////////////////////////////////////////
            #region Position sensors on Motherboard layout picture

            this.system1ToggleButton.Margin = new System.Windows.Thickness(15, 312, 209, 18);

            // Any pch position other than LeftSideOfATXPowerConnector24pin, including NoPosition,
            // falls to the default margin. A hidden pch therefore still gets a margin.
            switch (pchMotherboardLayoutPosition)
            {
                // The same margin is used for ec1 and ec2 with this position. Passing
                // LeftSideOfATXPowerConnector24pin for more than one of them puts those buttons on
                // the same spot.
                case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin:   // ATX4MGID4XXX09XX-F
                    this.pchToggleButton.Margin = new System.Windows.Thickness(200, 157, 24, 171);
                    break;
                case MotherboardLayoutComponentPositions.PCH:
                // This default margin is the same one the first six-input layout uses for pch.
                default:
                    this.pchToggleButton.Margin = new System.Windows.Thickness(191, 247, 49, 83);
                    break;
            }

            // cpu and pcieX16 have fixed margins in this layout, the same as in the first
            // six-input layout.
            this.cpuToggleButton.Margin = new System.Windows.Thickness(153, 90, 71, 240);
            this.pcieX16ToggleButton.Margin = new System.Windows.Thickness(97, 204, 127, 126);

            // vrm moves only for FrontOfCPU, and every other value takes the default. NoPosition
            // does not hide vrm, which is always shown.
            switch (vrmMotherboardLayoutPosition)
            {
                // This is the same margin as ec1 and ec2 get for FrontOfCPU, so combining those
                // positions places the buttons on top of each other.
                case MotherboardLayoutComponentPositions.FrontOfCPU:        // MPIF47HXX08XXX-X
                    this.vrmToggleButton.Margin = new System.Windows.Thickness(153, 24, 71, 306);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfCPU:
                default:
                    this.vrmToggleButton.Margin = new System.Windows.Thickness(58, 90, 166, 240);
                    break;
            }

            // ec1's position chooses one of five margins. The explicit cases at the bottom are
            // listed only to document them, since they share the default branch.
            switch (ec1MotherboardLayoutPosition)
            {
                case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin:   // ATX4MGID4XXX09XX-F
                    this.ec1ToggleButton.Margin = new System.Windows.Thickness(200, 157, 24, 171);
                    break;
                case MotherboardLayoutComponentPositions.BackOfLastPCIeSlot:  // AD4HM-XXX09XX
                    this.ec1ToggleButton.Margin = new System.Windows.Thickness(117, 327, 107, 1);
                    break;
                // Only this case, and ec2's FrontOfCPU case, change DockPosition. For every other
                // position the button keeps the DockPosition from an earlier layout call.
                case MotherboardLayoutComponentPositions.FrontOfCPU:   // Mini-ITX
                    this.ec1ToggleButton.Margin = new System.Windows.Thickness(153, 24, 71, 306);
                    this.ec1ToggleButton.DockPosition = System.Windows.Controls.Dock.Left;
                    break;
                // This case uses the pch default margin, so it overlaps pch whenever pch is shown
                // at its default spot.
                case MotherboardLayoutComponentPositions.PCH:   // Micro-ATX
                    this.ec1ToggleButton.Margin = new System.Windows.Thickness(191, 247, 49, 83);
                    break;
                // These values and any unlisted value, including NoPosition, all take the same
                // margin.
                case MotherboardLayoutComponentPositions.RightSideOfCPU:
                case MotherboardLayoutComponentPositions.RightSideOfATXPowerConnector24pin: // ATX4MGID4XXX09XX
                case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin2:
                case MotherboardLayoutComponentPositions.PCIEX16:
                default:
                    this.ec1ToggleButton.Margin = new System.Windows.Thickness(213, 39, 11, 291);
                    break;
            }

            // pcie2nd shares left and right margins with pcieX16 (97 and 127), so the two sit in
            // one column, 70 apart from the top.
            this.pcie2ndX16ToggleButton.Margin = new System.Windows.Thickness(97, 274, 127, 56);

            // ec2's margin is chosen even when ec2 is NoPosition and hidden. That value falls to
            // the default margin.
            switch (ec2MotherboardLayoutPosition)
            {
                case MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin:
                    this.ec2ToggleButton.Margin = new System.Windows.Thickness(200, 157, 24, 171);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfATXPowerConnector24pin:
                    this.ec2ToggleButton.Margin = new System.Windows.Thickness(213, 39, 11, 291);
                    break;
                // FrontOfCPU also docks ec2 left, and the button keeps that dock on later calls
                // until something sets it again.
                case MotherboardLayoutComponentPositions.FrontOfCPU:   // AD4HM-XXX09XX
                    this.ec2ToggleButton.Margin = new System.Windows.Thickness(153, 24, 71, 306);
                    this.ec2ToggleButton.DockPosition = System.Windows.Controls.Dock.Left;
                    break;
                // The default margin here is the same as ec1's BackOfLastPCIeSlot margin, with top
                // 327 and bottom 1.
                case MotherboardLayoutComponentPositions.BackOfLastPCIeSlot:  // MPIF47HXX08XXX-X
                default:
                    this.ec2ToggleButton.Margin = new System.Windows.Thickness(117, 327, 107, 1);
                    break;
            }

            // system2 sits in the same row as system1, with top 312 and bottom 18, but pushed to
            // the right side: left 209 and right 11, against system1's 15 and 209.
            this.system2ToggleButton.Margin = new System.Windows.Thickness(209, 312, 11, 18);
            
            #endregion Position sensors on Motherboard layout picture
        }
    }
}
