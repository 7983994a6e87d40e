/*
 * Places and configures the temperature-input toggle buttons drawn over a motherboard picture, one
 * method per board layout. Each layout method walks the buttons in a fixed order and gives each
 * one the next input index, its title from RetrieveTemperatureTitle, a sensor position and a
 * cleared EC flag. It then shows or hides each button, where some buttons depend on whether a
 * layout parameter is NotExistFeature. Finally it calls HideButton4VGA and sets the margins. The
 * button fields are shared by every layout method, so the most recent call decides the on-screen
 * state. That is why each method also disables, hides and zeroes the margins of the buttons its
 * layout does not use. The last method checks a board description and hands the nine-input case to
 * ChangePosition4TemperatureInputCount9, reporting success as a bool.
 */
using System.Windows.Controls;
using ThermalConsole.Features.CustomUserControls;
using ThermalConsole.Utilities;

namespace ThermalConsole.Features.CustomUserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using Norrano.EnvironmentControl.Common;
    using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber;
    using ThermalConsole.Utilities.Temperature;

    /// <summary>
    /// Interaction logic for TemperaturePositionUserControl.xaml
    /// </summary>
    public partial class TemperaturePositionUserControl : UserControl
    {
        /// <summary>Changes the position4 amd temperature input count5 mini ITX.</summary>
        private void ChangePosition4AmdTemperatureInputCount5MiniITX()
        {
            // Sets up a five-input layout with no parameters. The counter hands out indices 0 to 4
            // in block order: system1 0, pch 1, cpu 2, vrm 3, system2 4. Reordering the blocks
            // changes which input each button reads, and the title fetched for it.
            int indexOfPosition = 0;
            string temperatureTitle = string.Empty;
            // The title is fetched with the index before it is incremented, so each button's title
            // and TemperatureInputIndex refer to the same input. The out argument overwrites
            // temperatureTitle on every call, so its starting value is never read.
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            // Postfix increment: the button receives the current value (0 here) and the counter
            // moves on to 1 for the next block.
            this.system1ToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            // Every button this method configures, used or unused, ends with ECControlStatus
            // false, so no state from an earlier layout call survives.
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.system2ToggleButton.TemperatureTitle = temperatureTitle;
            this.system2ToggleButton.TemperatureInputIndex = indexOfPosition++;
            // In this layout the system2 button carries the VSOC position, with index 4.
            this.system2ToggleButton.TemperatureInputPosition = TemperatureInputPositions.VSOC;
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = true;
            // Each check only writes when the value differs, and the end state is the same as an
            // unconditional assignment. All five used buttons end up Visible, including any that
            // were Collapsed.
            if (this.system1ToggleButton.Visibility != Visibility.Visible)
            {
                this.system1ToggleButton.Visibility = Visibility.Visible;
            }
            if (this.pchToggleButton.Visibility != Visibility.Visible)
            {
                this.pchToggleButton.Visibility = Visibility.Visible;
            }
            if (this.cpuToggleButton.Visibility != Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = Visibility.Visible;
            }
            if (this.vrmToggleButton.Visibility != Visibility.Visible)
            {
                this.vrmToggleButton.Visibility = Visibility.Visible;
            }
            if (this.system2ToggleButton.Visibility != Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = Visibility.Visible;
            }
            // These four buttons have no input in this layout. They are disabled and their EC flag
            // is cleared, and they are given no new index or title, so whatever they held before
            // stays but cannot be toggled.
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = false;
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;
            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;
            // Only a Visible button is switched to Hidden, so a Collapsed one stays Collapsed. In
            // WPF, Hidden still reserves layout space, while Collapsed does not.
            if (this.pcieX16ToggleButton.Visibility == Visibility.Visible)
            {
                this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec1ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec2ToggleButton.Visibility = Visibility.Hidden;
            }
            // Runs after the visibility pass and before the margins below. If it writes a margin
            // or visibility on any of the buttons set afterwards, the later assignments in this
            // method win.
            this.HideButton4VGA();
            // DockPosition is never reset by the other layout methods in this class part. Setting
            // it here fixes the PCH button's side no matter which layout ran before.
            this.pchToggleButton.DockPosition = Dock.Left;
            // Thickness takes left, top, right, bottom. For system1, 30+194 = 224 across and
            // 90+240 = 330 down. All five used buttons here share those totals, so to move one
            // without changing its room, take from one side what you add to the opposite side.
            this.system1ToggleButton.Margin = new Thickness(30d, 90d, 194d, 240d);
            this.pchToggleButton.Margin = new Thickness(37d, 214d, 187d, 116d);
            this.cpuToggleButton.Margin = new Thickness(179d, 164d, 45d, 166d);
            this.vrmToggleButton.Margin = new Thickness(179d, 100d, 45d, 230d);
            this.system2ToggleButton.Margin = new Thickness(181d, 70d, 43d, 260d);
            // Zero margins clear any placement a previous layout call left on the hidden buttons.
            this.pcieX16ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec1ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
        }

        /// <summary>Changes the position4 amd temperature input count5 a tx4 mgid4 XXX05 xx.</summary>
        /// <param name="pchMotherboardLayoutPosition">      The PCH motherboard layout position.</param>
        /// <param name="vrmMotherboardLayoutPosition">      The VRM motherboard layout position.</param>
        private void ChangePosition4AmdTemperatureInputCount5ATX4MGID4XXX05XX(MotherboardLayoutComponentPositions pchMotherboardLayoutPosition, MotherboardLayoutComponentPositions vrmMotherboardLayoutPosition)
        {
            // Sets up a five-input layout in which PCH and VRM may be absent. Indices go system1
            // 0, cpu 1, pcieX16 2, vrm 3, pch 4. These are assigned before any presence check, so
            // an absent part still consumes its index.
            int indexOfPosition = 0;
            string temperatureTitle = string.Empty;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            this.system1ToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.pcieX16ToggleButton.TemperatureTitle = temperatureTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = indexOfPosition++;
            // Here the pcieX16 button carries PCIEX16_1. In the two MGID6 layouts below, the same
            // button carries VSOC instead.
            this.pcieX16ToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCIEX16_1;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = true;
            // The VRM button gets index 3 and IsEnabled true even when
            // vrmMotherboardLayoutPosition is NotExistFeature. It is only hidden later, so the PCH
            // button still gets 4 whether or not VRM exists.
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            // System1, CPU and the PCIe button are always shown in this layout. Only VRM and PCH
            // depend on the parameters.
            if (this.system1ToggleButton.Visibility != Visibility.Visible)
            {
                this.system1ToggleButton.Visibility = Visibility.Visible;
            }
            if (this.cpuToggleButton.Visibility != Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = Visibility.Visible;
            }
            if (this.pcieX16ToggleButton.Visibility != Visibility.Visible)
            {
                this.pcieX16ToggleButton.Visibility = Visibility.Visible;
            }
            // NotExistFeature hides the VRM button and any other value shows it. The else branch
            // sets Hidden whenever the button is not already Hidden, so a Collapsed button becomes
            // Hidden, unlike the unused-button pass below.
            if (vrmMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.vrmToggleButton.Visibility != Visibility.Visible)
                {
                    this.vrmToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.vrmToggleButton.Visibility != Visibility.Hidden)
            {
                this.vrmToggleButton.Visibility = Visibility.Hidden;
            }
            // Same rule for PCH. For example, with pchMotherboardLayoutPosition equal to
            // NotExistFeature, the PCH button keeps index 4 and IsEnabled true but is Hidden.
            if (pchMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.pchToggleButton.Visibility != Visibility.Visible)
                {
                    this.pchToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.pchToggleButton.Visibility != Visibility.Hidden)
            {
                this.pchToggleButton.Visibility = Visibility.Hidden;
            }
            // System2 has no input in this layout, so it joins ec1, pcie2ndX16 and ec2 in being
            // disabled and, if Visible, hidden.
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = false;
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;
            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;
            if (this.system2ToggleButton.Visibility == Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec1ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec2ToggleButton.Visibility = Visibility.Hidden;
            }
            // Called after the visibility pass. The margins that follow overwrite anything it may
            // set on these buttons.
            this.HideButton4VGA();
            // 15+209 = 224 across and 312+18 = 330 down, so system1 sits near the bottom left. CPU
            // (153+71, 90+240) and the PCIe button (97+127, 204+126) keep the same totals.
            this.system1ToggleButton.Margin = new Thickness(15d, 312d, 209d, 18d);
            this.cpuToggleButton.Margin = new Thickness(153d, 90d, 71d, 240d);
            this.pcieX16ToggleButton.Margin = new Thickness(97d, 204d, 127d, 126d);
            // FrontOfCPU puts the VRM button above the CPU, with top 24 and bottom 306.
            // RightSideOfCPU and every other value, including NotExistFeature, use the same
            // margin, so a hidden VRM button still receives a position.
            switch (vrmMotherboardLayoutPosition)
            {
                case MotherboardLayoutComponentPositions.FrontOfCPU:
                    this.vrmToggleButton.Margin = new Thickness(153d, 24d, 71d, 306d);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfCPU:
                    this.vrmToggleButton.Margin = new Thickness(58d, 90d, 166d, 240d);
                    break;
                default:
                    this.vrmToggleButton.Margin = new Thickness(58d, 90d, 166d, 240d);
                    break;
            }
            // The PCH left and right margins total 191+49 = 240, unlike the 224 of the other
            // buttons set in this method, while top and bottom total 330 as elsewhere.
            this.pchToggleButton.Margin = new Thickness(191d, 247d, 49d, 83d);
            // Unused buttons are zeroed so no earlier layout's placement lingers on them.
            this.system2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec1ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
        }
        /// <summary>Changes the position4 amd temperature input count5 micro ATX4 mgid6 XXX05 xx.</summary>
        /// <param name="pchMotherboardLayoutPosition">	The PCH motherboard layout position.</param>
        /// <param name="vrmMotherboardLayoutPosition">	The VRM motherboard layout position.</param>
        /// <param name="vrmSocMotherboardLayoutPosition"> The VRM SoC motherboard layout position.</param>
        private void ChangePosition4AmdTemperatureInputCount5MicroATX4MGID6XXX05XX(MotherboardLayoutComponentPositions pchMotherboardLayoutPosition, MotherboardLayoutComponentPositions vrmMotherboardLayoutPosition, MotherboardLayoutComponentPositions vrmSocMotherboardLayoutPosition)
        {
            // Sets up a five-input layout with optional VSOC, VRM and PCH. Indices go system1 0,
            // pcieX16 1, cpu 2, vrm 3, pch 4, all assigned before presence is checked, so an
            // absent part never shifts a later index.
            int indexOfPosition = 0;
            string temperatureTitle = string.Empty;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            this.system1ToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.pcieX16ToggleButton.TemperatureTitle = temperatureTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = indexOfPosition++;
            // The pcieX16 button is used for the VSOC input in this layout. Its visibility and
            // margin therefore follow vrmSocMotherboardLayoutPosition rather than any PCIe
            // setting.
            this.pcieX16ToggleButton.TemperatureInputPosition = TemperatureInputPositions.VSOC;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            // Only system1 and cpu are shown unconditionally. The other three used buttons each
            // depend on their own parameter.
            if (this.system1ToggleButton.Visibility != Visibility.Visible)
            {
                this.system1ToggleButton.Visibility = Visibility.Visible;
            }
            if (this.cpuToggleButton.Visibility != Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = Visibility.Visible;
            }
            // NotExistFeature for the VSOC position hides the pcieX16 button, and any other value
            // shows it. The button stays enabled with index 1 either way.
            if (vrmSocMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.pcieX16ToggleButton.Visibility != Visibility.Visible)
                {
                    this.pcieX16ToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.pcieX16ToggleButton.Visibility != Visibility.Hidden)
            {
                this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
            }
            // VRM visibility follows vrmMotherboardLayoutPosition by the same rule, and the button
            // keeps index 3 when hidden.
            if (vrmMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.vrmToggleButton.Visibility != Visibility.Visible)
                {
                    this.vrmToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.vrmToggleButton.Visibility != Visibility.Hidden)
            {
                this.vrmToggleButton.Visibility = Visibility.Hidden;
            }
            // PCH visibility follows pchMotherboardLayoutPosition and keeps index 4 when hidden.
            if (pchMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.pchToggleButton.Visibility != Visibility.Visible)
                {
                    this.pchToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.pchToggleButton.Visibility != Visibility.Hidden)
            {
                this.pchToggleButton.Visibility = Visibility.Hidden;
            }
            // The four buttons with no input here are disabled and their EC flag cleared. They are
            // then hidden only if they are currently Visible.
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = false;
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;
            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;
            if (this.system2ToggleButton.Visibility == Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec1ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec2ToggleButton.Visibility = Visibility.Hidden;
            }
            // Called between the visibility pass and the margin assignments, so the margins below
            // take precedence over any it sets on these buttons.
            this.HideButton4VGA();
            // 30+194 = 224 across and 60+270 = 330 down, so system1 sits 30 units higher than in
            // the mini ITX MGID6 variant below.
            this.system1ToggleButton.Margin = new Thickness(30d, 60d, 194d, 270d);
            this.cpuToggleButton.Margin = new Thickness(179d, 164d, 45d, 166d);
            // FrontOfCPU places the VSOC button above the CPU at (179, 100, 45, 230) and does not
            // touch DockPosition, which keeps whatever an earlier call set. RightSideOfCPU and
            // every other value, NotExistFeature included, use (209, 164, 15, 166) and dock the
            // button to the right.
            switch (vrmSocMotherboardLayoutPosition)
            {
                case MotherboardLayoutComponentPositions.FrontOfCPU:
                    this.pcieX16ToggleButton.Margin = new Thickness(179d, 100d, 45d, 230d);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfCPU:
                    this.pcieX16ToggleButton.Margin = new Thickness(209d, 164d, 15d, 166d);
                    this.pcieX16ToggleButton.DockPosition = Dock.Right;
                    break;
                default:
                    this.pcieX16ToggleButton.Margin = new Thickness(209d, 164d, 15d, 166d);
                    this.pcieX16ToggleButton.DockPosition = Dock.Right;
                    break;
            }
            // Uses the same two margins as the VSOC switch above. If both parameters name the same
            // position, the VRM and VSOC buttons receive identical margins. As above, only the
            // non-FrontOfCPU branches set DockPosition.
            switch (vrmMotherboardLayoutPosition)
            {
                case MotherboardLayoutComponentPositions.FrontOfCPU:
                    this.vrmToggleButton.Margin = new Thickness(179d, 100d, 45d, 230d);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfCPU:
                    this.vrmToggleButton.Margin = new Thickness(209d, 164d, 15d, 166d);
                    this.vrmToggleButton.DockPosition = Dock.Right;
                    break;
                default:
                    this.vrmToggleButton.Margin = new Thickness(209d, 164d, 15d, 166d);
                    this.vrmToggleButton.DockPosition = Dock.Right;
                    break;
            }
            // 27+197 = 224 across and 234+96 = 330 down, placing PCH at the lower left.
            this.pchToggleButton.Margin = new Thickness(27d, 234d, 197d, 96d);
            // Zeroed so that unused buttons carry no placement from a previous layout.
            this.system2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec1ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
        }
        /// <summary>Changes the position4 amd temperature input count5 mini ITX4 mgid6 XXX05 xx.</summary>
        /// <param name="pchMotherboardLayoutPosition">	The PCH motherboard layout position.</param>
        /// <param name="vrmMotherboardLayoutPosition">	The VRM motherboard layout position.</param>
        /// <param name="vrmSocMotherboardLayoutPosition"> The VRM SoC motherboard layout position.</param>
        private void ChangePosition4AmdTemperatureInputCount5MiniITX4MGID6XXX05XX(MotherboardLayoutComponentPositions pchMotherboardLayoutPosition, MotherboardLayoutComponentPositions vrmMotherboardLayoutPosition, MotherboardLayoutComponentPositions vrmSocMotherboardLayoutPosition)
        {
            // Same index order and visibility rules as the micro ATX MGID6 method: system1 0,
            // pcieX16 (VSOC) 1, cpu 2, vrm 3, pch 4. Only the system1 and PCH margins differ.
            int indexOfPosition = 0;
            string temperatureTitle = string.Empty;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            this.system1ToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.pcieX16ToggleButton.TemperatureTitle = temperatureTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = indexOfPosition++;
            // The pcieX16 button again stands for the VSOC input, so its visibility and placement
            // come from vrmSocMotherboardLayoutPosition.
            this.pcieX16ToggleButton.TemperatureInputPosition = TemperatureInputPositions.VSOC;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            // System1 and CPU are always shown. VSOC, VRM and PCH follow their parameters below.
            if (this.system1ToggleButton.Visibility != Visibility.Visible)
            {
                this.system1ToggleButton.Visibility = Visibility.Visible;
            }
            if (this.cpuToggleButton.Visibility != Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = Visibility.Visible;
            }
            // NotExistFeature hides the VSOC button, and any other value shows it. The button
            // stays enabled and keeps index 1 either way.
            if (vrmSocMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.pcieX16ToggleButton.Visibility != Visibility.Visible)
                {
                    this.pcieX16ToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.pcieX16ToggleButton.Visibility != Visibility.Hidden)
            {
                this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
            }
            // VRM follows the same rule and keeps index 3 when hidden.
            if (vrmMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.vrmToggleButton.Visibility != Visibility.Visible)
                {
                    this.vrmToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.vrmToggleButton.Visibility != Visibility.Hidden)
            {
                this.vrmToggleButton.Visibility = Visibility.Hidden;
            }
            // PCH follows the same rule and keeps index 4 when hidden.
            if (pchMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.pchToggleButton.Visibility != Visibility.Visible)
                {
                    this.pchToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.pchToggleButton.Visibility != Visibility.Hidden)
            {
                this.pchToggleButton.Visibility = Visibility.Hidden;
            }
            // Disables the four buttons this layout does not use and clears their EC flag.
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = false;
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;
            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;
            // A Visible unused button is hidden. A Collapsed one is left as is.
            if (this.system2ToggleButton.Visibility == Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec1ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec2ToggleButton.Visibility = Visibility.Hidden;
            }
            // The margin assignments after this call override any it makes on the buttons below.
            this.HideButton4VGA();
            // 30+194 = 224 and 90+240 = 330. Top is 90 here against 60 in the micro ATX variant,
            // the one system1 difference between the two methods.
            this.system1ToggleButton.Margin = new Thickness(30d, 90d, 194d, 240d);
            this.cpuToggleButton.Margin = new Thickness(179d, 164d, 45d, 166d);
            // Same branches as the micro ATX variant. FrontOfCPU keeps the existing DockPosition,
            // and every other value, NotExistFeature included, uses the right-hand margin and
            // Dock.Right.
            switch (vrmSocMotherboardLayoutPosition)
            {
                case MotherboardLayoutComponentPositions.FrontOfCPU:
                    this.pcieX16ToggleButton.Margin = new Thickness(179d, 100d, 45d, 230d);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfCPU:
                    this.pcieX16ToggleButton.Margin = new Thickness(209d, 164d, 15d, 166d);
                    this.pcieX16ToggleButton.DockPosition = Dock.Right;
                    break;
                default:
                    this.pcieX16ToggleButton.Margin = new Thickness(209d, 164d, 15d, 166d);
                    this.pcieX16ToggleButton.DockPosition = Dock.Right;
                    break;
            }
            // Same margins as the VSOC switch, so equal parameters give the two buttons the same
            // spot.
            switch (vrmMotherboardLayoutPosition)
            {
                case MotherboardLayoutComponentPositions.FrontOfCPU:
                    this.vrmToggleButton.Margin = new Thickness(179d, 100d, 45d, 230d);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfCPU:
                    this.vrmToggleButton.Margin = new Thickness(209d, 164d, 15d, 166d);
                    this.vrmToggleButton.DockPosition = Dock.Right;
                    break;
                default:
                    this.vrmToggleButton.Margin = new Thickness(209d, 164d, 15d, 166d);
                    this.vrmToggleButton.DockPosition = Dock.Right;
                    break;
            }
            // 20+204 = 224 across and 204+126 = 330 down, higher and further left than the micro
            // ATX PCH placement.
            this.pchToggleButton.Margin = new Thickness(20d, 204d, 204d, 126d);
            // Unused buttons get zero margins so nothing from an earlier layout remains.
            this.system2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec1ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
        }
        /// <summary>Changes the position4 amd temperature input count4 mini ITX.</summary>
        /// <param name="pchMotherboardLayoutPosition">The PCH motherboard layout position.</param>
        private void ChangePosition4AmdTemperatureInputCount4MiniITX(MotherboardLayoutComponentPositions pchMotherboardLayoutPosition)
        {
            // Sets up a four-input layout. Indices go system1 0, cpu 1, vrm 2, pch 3, so there is
            // no index 4 and system2 gets none.
            int indexOfPosition = 0;
            string temperatureTitle = string.Empty;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            this.system1ToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;
            // Unlike the ATX MGID4 layout, VRM is shown unconditionally here. Only PCH depends on
            // a parameter.
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;
            this.RetrieveTemperatureTitle(indexOfPosition, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = indexOfPosition++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            if (this.system1ToggleButton.Visibility != Visibility.Visible)
            {
                this.system1ToggleButton.Visibility = Visibility.Visible;
            }
            if (this.cpuToggleButton.Visibility != Visibility.Visible)
            {
                this.cpuToggleButton.Visibility = Visibility.Visible;
            }
            if (this.vrmToggleButton.Visibility != Visibility.Visible)
            {
                this.vrmToggleButton.Visibility = Visibility.Visible;
            }
            // NotExistFeature hides the PCH button, and any other value shows it. The button stays
            // enabled with index 3 either way.
            if (pchMotherboardLayoutPosition != MotherboardLayoutComponentPositions.NotExistFeature)
            {
                if (this.pchToggleButton.Visibility != Visibility.Visible)
                {
                    this.pchToggleButton.Visibility = Visibility.Visible;
                }
            }
            else if (this.pchToggleButton.Visibility != Visibility.Hidden)
            {
                this.pchToggleButton.Visibility = Visibility.Hidden;
            }
            // Five buttons are unused in this layout, one more than in the five-input methods,
            // because system2 also has no input here.
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = false;
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;
            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = false;
            if (this.pcieX16ToggleButton.Visibility == Visibility.Visible)
            {
                this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec1ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec1ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible)
            {
                this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility == Visibility.Visible)
            {
                this.ec2ToggleButton.Visibility = Visibility.Hidden;
            }
            // System2 is hidden last, only if currently Visible, matching the other unused
            // buttons.
            if (this.system2ToggleButton.Visibility == Visibility.Visible)
            {
                this.system2ToggleButton.Visibility = Visibility.Hidden;
            }
            // Runs before the margins, which replace any margin it may set on these buttons.
            this.HideButton4VGA();
            // Set explicitly because no other shown method resets DockPosition, so the PCH side
            // would otherwise depend on earlier calls.
            this.pchToggleButton.DockPosition = Dock.Left;
            // The four used buttons get the same margins as in the five-input mini ITX method,
            // each totalling 224 across and 330 down.
            this.system1ToggleButton.Margin = new Thickness(30d, 90d, 194d, 240d);
            this.pchToggleButton.Margin = new Thickness(37d, 214d, 187d, 116d);
            this.cpuToggleButton.Margin = new Thickness(179d, 164d, 45d, 166d);
            this.vrmToggleButton.Margin = new Thickness(179d, 100d, 45d, 230d);
            // All five unused buttons, system2 included, are zeroed.
            this.pcieX16ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec1ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.ec2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
            this.system2ToggleButton.Margin = new Thickness(0d, 0d, 0d, 0d);
        }

        /// <summary>Changes the position4 amd temperature input count4 mgid2 XXXXXXX.</summary>
        /// <param name="newDescription">Information describing the new.</param>
        /// <returns>true if it succeeds, false if it fails.</returns>
        private bool ChangePosition4AmdTemperatureInputCount4MGID2XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            // Stays false unless the nine-input branch finishes without throwing.
            bool result = false;
            try
            {
                // Only a TemperatureInputCount of 9 is handled. Any other count, for example 4,
                // returns false and leaves every button untouched.
                if (newDescription.TemperatureInputCount == 9)
                {
                    // The flag and the four layout positions are fixed here rather than read from
                    // newDescription. Only the count is taken from the description.
                    this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.BackOfLastPCIeSlot, MotherboardLayoutComponentPositions.RightSideOfATXPowerConnector24pin);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch
            {
                // Any exception gives false, including the NullReferenceException from reading
                // TemperatureInputCount on a null newDescription. Buttons changed before the throw
                // keep their new values.
                result = false;
            }
            // True only when the count was 9 and ChangePosition4TemperatureInputCount9 returned
            // normally.
            return result;
        }
    }
}
