/*
 * Places the temperature toggle buttons on a motherboard picture by choosing which buttons are
 * shown, which sensor input each one reads and where each one sits. The buttons are fields shared
 * by every layout, so each Intel method sets all nine buttons it names. For each used button it
 * takes a running index from zero, fetches the title for that same index with
 * RetrieveTemperatureTitle, shows the button, then disables and hides the unused buttons, calls
 * HideButton4VGA and writes every button's margins. The AMD path starts at
 * ChangePosition4AmdTemperatureInputCount, which parses the group number and hands off to one
 * handler per family of groups. Each handler picks a layout from the input count, and some also
 * use the form factor. The count switches return true once a layout runs, or return false without
 * touching a button when the count has no layout.
 */
using System.Windows;
using System.Windows.Controls;

using System.Xml.Serialization;

using ThermalConsole.Utilities.Temperature;

using ThermalConsole.Features.CustomUserControls;

using Norrano.EnvironmentControl.Common.Mainboard;
using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber;
using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel;
using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Amd;


namespace ThermalConsole.Features.CustomUserControls
{
    public partial class TemperaturePositionUserControl : UserControl
    {
        #region Position 4 Temperature Input Count: 6

        /// <summary>
        /// Six-input layout for a Micro-ATX picture. Inputs are numbered in the order system1, PCH,
        /// CPU, first x16 slot, VRM, system2, which gives them indexes 0 to 5. The ec1, second x16
        /// slot and ec2 buttons are switched off and hidden.
        /// </summary>
        private void ChangePosition4IntelTemperatureInputCount6MicroATX()
        {
            // Running input number. Each button takes the current value and the post-increment
            // moves it on, so the six buttons end with 0 through 5 and the variable ends at 6.
            int temperatureInputIndex = 0;

            string temperatureTitle = string.Empty;

            // The title is fetched with the index before the post-increment on the next line, so
            // title and index refer to the same input. Moving the increment ahead of this call
            // would give each button its neighbour's title.
            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            this.system1ToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            // The EC control flag is cleared on every button in this layout, used or not.
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            this.pchToggleButton.DockPosition = Dock.Left;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;

            // The first x16 slot takes index 3 here. Any layout that drops this block shifts every
            // later button down by one.
            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.pcieX16ToggleButton.TemperatureTitle = temperatureTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.pcieX16ToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCIEX16_1;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.system2ToggleButton.TemperatureTitle = temperatureTitle;
            this.system2ToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.system2ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_2;
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = true;
            this.system2ToggleButton.DockPosition = Dock.Left;

            // Only buttons not already Visible are assigned, so Visible ones are left untouched
            // while Hidden and Collapsed ones both become Visible.
            if (this.system1ToggleButton.Visibility != Visibility.Visible) this.system1ToggleButton.Visibility = Visibility.Visible;
            if (this.pchToggleButton.Visibility != Visibility.Visible) this.pchToggleButton.Visibility = Visibility.Visible;
            if (this.cpuToggleButton.Visibility != Visibility.Visible) this.cpuToggleButton.Visibility = Visibility.Visible;
            if (this.pcieX16ToggleButton.Visibility != Visibility.Visible) this.pcieX16ToggleButton.Visibility = Visibility.Visible;
            if (this.vrmToggleButton.Visibility != Visibility.Visible) this.vrmToggleButton.Visibility = Visibility.Visible;
            if (this.system2ToggleButton.Visibility != Visibility.Visible) this.system2ToggleButton.Visibility = Visibility.Visible;

            // Buttons with no input in this layout are disabled as well as hidden. That way a
            // button that an earlier layout enabled stops responding even when the visibility
            // check below skips it because it is not Visible.
            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;

            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;
            
            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;

            // Hidden, unlike Collapsed, keeps the button's layout slot. A button that is already
            // Collapsed stays Collapsed because only Visible ones are changed.
            if (this.ec1ToggleButton.Visibility == Visibility.Visible) this.ec1ToggleButton.Visibility = Visibility.Hidden;
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible) this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            if (this.ec2ToggleButton.Visibility == Visibility.Visible) this.ec2ToggleButton.Visibility = Visibility.Hidden;

            HideButton4VGA();

            // Thickness is left, top, right, bottom. For system1 at 30,60,194,270, left plus right
            // is 224 and top plus bottom is 330, and CPU at 179,164,45,166 gives the same totals.
            // Moving a button right by n means adding n to left and taking n from right, so the
            // box the margins leave keeps its size.
            this.system1ToggleButton.Margin = new Thickness(30.0, 60.0, 194.0, 270.0);
            this.pchToggleButton.Margin = new Thickness(27.0, 234.0, 197.0, 96.0);
            this.cpuToggleButton.Margin = new Thickness(179.0, 164.0, 45.0, 166.0);
            this.pcieX16ToggleButton.Margin = new Thickness(61.0, 104.0, 163.0, 226.0);
            this.vrmToggleButton.Margin = new Thickness(179.0, 100.0, 45.0, 230.0);
            this.system2ToggleButton.Margin = new Thickness(30.0, 282.0, 190.0, 48.0);

            // Unused buttons have their margins reset to zero, so no coordinates from an earlier
            // layout stay on a hidden button.
            this.ec1ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.ec2ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Same six inputs, indexes, enabled set and hidden set as the Micro-ATX layout. Only the
        /// margins of system1, PCH and the first x16 slot differ.
        /// </summary>
        private void ChangePosition4IntelTemperatureInputCount6MiniITX()
        {
            int temperatureInputIndex = 0;

            string temperatureTitle = string.Empty;

            // The index comes only from the order of these blocks. Reordering them changes which
            // physical input each picture position shows.
            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            this.system1ToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;
            // PCH and system2 are the buttons docked left in the six-input layouts; the others
            // keep whatever DockPosition they already had.
            this.pchToggleButton.DockPosition = Dock.Left;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.pcieX16ToggleButton.TemperatureTitle = temperatureTitle;
            this.pcieX16ToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.pcieX16ToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCIEX16_1;
            this.pcieX16ToggleButton.ECControlStatus = false;
            this.pcieX16ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.system2ToggleButton.TemperatureTitle = temperatureTitle;
            this.system2ToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.system2ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_2;
            this.system2ToggleButton.ECControlStatus = false;
            this.system2ToggleButton.IsEnabled = true;
            this.system2ToggleButton.DockPosition = Dock.Left;

            if (this.system1ToggleButton.Visibility != Visibility.Visible) this.system1ToggleButton.Visibility = Visibility.Visible;
            if (this.pchToggleButton.Visibility != Visibility.Visible) this.pchToggleButton.Visibility = Visibility.Visible;
            if (this.cpuToggleButton.Visibility != Visibility.Visible) this.cpuToggleButton.Visibility = Visibility.Visible;
            if (this.pcieX16ToggleButton.Visibility != Visibility.Visible) this.pcieX16ToggleButton.Visibility = Visibility.Visible;
            if (this.vrmToggleButton.Visibility != Visibility.Visible) this.vrmToggleButton.Visibility = Visibility.Visible;
            if (this.system2ToggleButton.Visibility != Visibility.Visible) this.system2ToggleButton.Visibility = Visibility.Visible;

            this.ec1ToggleButton.ECControlStatus = false;
            this.ec1ToggleButton.IsEnabled = false;

            this.pcie2ndX16ToggleButton.ECControlStatus = false;
            this.pcie2ndX16ToggleButton.IsEnabled = false;

            this.ec2ToggleButton.ECControlStatus = false;
            this.ec2ToggleButton.IsEnabled = false;

            // Same hide rule as the Micro-ATX layout: Visible becomes Hidden, and anything else is
            // left as it is.
            if (this.ec1ToggleButton.Visibility == Visibility.Visible) this.ec1ToggleButton.Visibility = Visibility.Hidden;
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible) this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            if (this.ec2ToggleButton.Visibility == Visibility.Visible) this.ec2ToggleButton.Visibility = Visibility.Hidden;

            HideButton4VGA();

            // Compared with Micro-ATX, system1 moves 20 down (top 60 to 80, bottom 270 to 250),
            // and the first x16 slot moves 10 left and 20 down (51,124,173,206). CPU, VRM and
            // system2 keep their places.
            this.system1ToggleButton.Margin = new Thickness(30.0, 80.0, 194.0, 250.0);
            this.pchToggleButton.Margin = new Thickness(47.0, 214.0, 197.0, 106.0);
            this.cpuToggleButton.Margin = new Thickness(179.0, 164.0, 45.0, 166.0);
            this.pcieX16ToggleButton.Margin = new Thickness(51.0, 124.0, 173.0, 206.0);
            this.vrmToggleButton.Margin = new Thickness(179.0, 100.0, 45.0, 230.0);
            this.system2ToggleButton.Margin = new Thickness(30.0, 282.0, 190.0, 48.0);

            this.ec1ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.ec2ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
        }

        #endregion

        #region Position 4 Temperature Input Count: 4

        /// <summary>
        /// Four-input layout in which system1, PCH, CPU and VRM take indexes 0 to 3. The first x16
        /// slot and system2, which the six-input layouts use, join the EC and second-slot buttons
        /// as disabled and hidden.
        /// </summary>
        private void ChangePosition4IntelTemperatureInputCount4()
        {
            // Starts at 0 again, so indexes never carry over from a previous layout.
            int temperatureInputIndex = 0;

            string temperatureTitle = string.Empty;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            this.system1ToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;

            // VRM takes index 3 here but 4 in the six-input layouts, because the x16 slot block
            // that came before it is absent.
            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;

            if (this.system1ToggleButton.Visibility != Visibility.Visible) this.system1ToggleButton.Visibility = Visibility.Visible;
            if (this.pchToggleButton.Visibility != Visibility.Visible) this.pchToggleButton.Visibility = Visibility.Visible;
            if (this.cpuToggleButton.Visibility != Visibility.Visible) this.cpuToggleButton.Visibility = Visibility.Visible;
            if (this.vrmToggleButton.Visibility != Visibility.Visible) this.vrmToggleButton.Visibility = Visibility.Visible;

            // The first x16 slot and system2 are shut off because a six-input layout may have
            // enabled and shown them earlier. Without these lines they would stay active beside
            // this layout.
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

            if (this.pcieX16ToggleButton.Visibility == Visibility.Visible) this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
            if (this.ec1ToggleButton.Visibility == Visibility.Visible) this.ec1ToggleButton.Visibility = Visibility.Hidden;
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible) this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            if (this.ec2ToggleButton.Visibility == Visibility.Visible) this.ec2ToggleButton.Visibility = Visibility.Hidden;
            // system2 is hidden here as well as disabled. Its DockPosition, if an earlier layout
            // set it, is left as it was.
            if (this.system2ToggleButton.Visibility == Visibility.Visible) this.system2ToggleButton.Visibility = Visibility.Hidden;

            HideButton4VGA();

            // Only PCH gets a DockPosition in this layout, and it is set after HideButton4VGA
            // rather than with the other PCH properties as in the six-input methods.
            this.pchToggleButton.DockPosition = Dock.Left;

            // CPU at 181,170,43,160 gives 181+43=224 and 170+160=330, the same totals as the
            // six-input layouts, so only the box's position changes.
            this.system1ToggleButton.Margin = new Thickness(26.0, 53.0, 198.0, 277.0);
            this.pchToggleButton.Margin = new Thickness(37.0, 239.0, 187.0, 91.0);
            this.cpuToggleButton.Margin = new Thickness(181.0, 170.0, 43.0, 160.0);
            this.vrmToggleButton.Margin = new Thickness(181.0, 100.0, 43.0, 230.0);
            // The five unused buttons have their margins zeroed, as in the six-input layouts.
            this.pcieX16ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.ec1ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.ec2ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.system2ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Mini-ITX variant of the four-input layout. It uses the same buttons, indexes 0 to 3 and
        /// hidden set, with different margins on all four used buttons.
        /// </summary>
        private void ChangePosition4IntelTemperatureInputCount4MiniITX()
        {
            int temperatureInputIndex = 0;

            string temperatureTitle = string.Empty;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.system1ToggleButton.TemperatureTitle = temperatureTitle;
            this.system1ToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = false;
            this.system1ToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.pchToggleButton.TemperatureTitle = temperatureTitle;
            this.pchToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = false;
            this.pchToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.cpuToggleButton.TemperatureTitle = temperatureTitle;
            this.cpuToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = false;
            this.cpuToggleButton.IsEnabled = true;

            RetrieveTemperatureTitle(temperatureInputIndex, out temperatureTitle);
            this.vrmToggleButton.TemperatureTitle = temperatureTitle;
            this.vrmToggleButton.TemperatureInputIndex = temperatureInputIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = false;
            this.vrmToggleButton.IsEnabled = true;

            if (this.system1ToggleButton.Visibility != Visibility.Visible) this.system1ToggleButton.Visibility = Visibility.Visible;
            if (this.pchToggleButton.Visibility != Visibility.Visible) this.pchToggleButton.Visibility = Visibility.Visible;
            if (this.cpuToggleButton.Visibility != Visibility.Visible) this.cpuToggleButton.Visibility = Visibility.Visible;
            if (this.vrmToggleButton.Visibility != Visibility.Visible) this.vrmToggleButton.Visibility = Visibility.Visible;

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

            if (this.pcieX16ToggleButton.Visibility == Visibility.Visible) this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
            if (this.ec1ToggleButton.Visibility == Visibility.Visible) this.ec1ToggleButton.Visibility = Visibility.Hidden;
            if (this.pcie2ndX16ToggleButton.Visibility == Visibility.Visible) this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            if (this.ec2ToggleButton.Visibility == Visibility.Visible) this.ec2ToggleButton.Visibility = Visibility.Hidden;
            if (this.system2ToggleButton.Visibility == Visibility.Visible) this.system2ToggleButton.Visibility = Visibility.Hidden;

            HideButton4VGA();

            this.pchToggleButton.DockPosition = Dock.Left;

            // system1 at 30,90,194,240 sits 30 lower than in the six-input Micro-ATX layout (top
            // 60) and keeps the 224 and 330 totals.
            this.system1ToggleButton.Margin = new Thickness(30.0, 90.0, 194.0, 240.0);
            this.pchToggleButton.Margin = new Thickness(37.0, 214.0, 187.0, 116.0);
            this.cpuToggleButton.Margin = new Thickness(179.0, 164.0, 45.0, 166.0);
            this.vrmToggleButton.Margin = new Thickness(179.0, 100.0, 45.0, 230.0);
            this.pcieX16ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.ec1ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.ec2ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            this.system2ToggleButton.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
        }

        #endregion

        #region Change Position 4 AMD Temperature Input Count

        /// <summary>
        /// Returns whether a layout was applied. The group number is converted to an enum once, and
        /// the switch routes whole families of groups to one handler. Any group value not listed
        /// goes to the generic handler, which decides by input count and form factor alone.
        /// </summary>
        private bool ChangePosition4AmdTemperatureInputCount(MotherboardFormFactors newFormFactor, MotherboardGroupIdentificationBasicDescription newDescription)
        {
            bool changePosition = false;

            // The Unknown start is replaced on the next line; only the parsed value reaches the
            // switch.
            AmdMotherboardGroupIdentification mGID = AmdMotherboardGroupIdentification.Unknown;

            mGID = AmdMotherboardGroupParser.To(newDescription.GroupNumber);

            switch (mGID)
            {
                // The three 2XXXXXXX groups share one handler. A new group of this family needs
                // its own case here, or it falls through to the generic handler.
                case AmdMotherboardGroupIdentification.MGID2008090D:
                case AmdMotherboardGroupIdentification.MGID2108090D:
                case AmdMotherboardGroupIdentification.MGID2208090D:

                    changePosition = ChangePosition4AmdTemperatureInputCount4MGID2XXXXXXX(newDescription);

                    break;

                // Only one 3XXXXXXX group is listed, and its handler accepts nine inputs only.
                case AmdMotherboardGroupIdentification.MGID3108090B:

                    changePosition = ChangePosition4AmdTemperatureInputCount4MGID3XXXXXXX(newDescription);

                    break;

                case AmdMotherboardGroupIdentification.MGID40030407:
                case AmdMotherboardGroupIdentification.MGID40050607:
                case AmdMotherboardGroupIdentification.MGID4008090A:
                case AmdMotherboardGroupIdentification.MGID4008090B:
                case AmdMotherboardGroupIdentification.MGID4108090B:
                case AmdMotherboardGroupIdentification.MGID4208090B:
                case AmdMotherboardGroupIdentification.MGID4308090B:
                // The 8XXXXXXX groups listed here share the 4XXXXXXX handler, so they get the same
                // layouts for the same counts.
                case AmdMotherboardGroupIdentification.MGID80030407:
                case AmdMotherboardGroupIdentification.MGID80060607:
                case AmdMotherboardGroupIdentification.MGID8008090A:
                case AmdMotherboardGroupIdentification.MGID800A090A:
                case AmdMotherboardGroupIdentification.MGID8108090A:

                    changePosition = ChangePosition4AmdTemperatureInputCount4MGID4XXXXXXX(newDescription);

                    break;

                // The 9XXXXXXX groups go to their own handler, which has layouts for nine, six and
                // five inputs.
                case AmdMotherboardGroupIdentification.MGID90030506:
                case AmdMotherboardGroupIdentification.MGID90030606:
                case AmdMotherboardGroupIdentification.MGID90040606:
                case AmdMotherboardGroupIdentification.MGID90050506:
                case AmdMotherboardGroupIdentification.MGID90050606:
                case AmdMotherboardGroupIdentification.MGID90060606:
                case AmdMotherboardGroupIdentification.MGID90080909:
                case AmdMotherboardGroupIdentification.MGID90090909:
                case AmdMotherboardGroupIdentification.MGID900A0909:
                case AmdMotherboardGroupIdentification.MGID91040606:
                case AmdMotherboardGroupIdentification.MGID910A0909:
                case AmdMotherboardGroupIdentification.MGID92040606:
                case AmdMotherboardGroupIdentification.MGID9A0A0908:

                    changePosition = ChangePosition4AmdTemperatureInputCount4MGID9XXXXXXX(newDescription);

                    break;

                // These 5XXXXXXX groups reach the 2XXXXXXX handler through one extra call.
                case AmdMotherboardGroupIdentification.MGID5008090B:
                case AmdMotherboardGroupIdentification.MGID5108090B:
                case AmdMotherboardGroupIdentification.MGID5208090B:
                case AmdMotherboardGroupIdentification.MGID5308090A:

                    changePosition = ChangePosition4AmdTemperatureInputCount4MGID5XXXXXXX(newDescription);

                    break;

                // Both 6XXXXXXX and 7XXXXXXX groups go here. Besides the generic handler, this is
                // the only handler given the form factor, and it uses it only for five inputs.
                case AmdMotherboardGroupIdentification.MGID60030507:
                case AmdMotherboardGroupIdentification.MGID60050607:
                case AmdMotherboardGroupIdentification.MGID6008090B:
                case AmdMotherboardGroupIdentification.MGID61020507:
                case AmdMotherboardGroupIdentification.MGID61030507:
                case AmdMotherboardGroupIdentification.MGID61050607:
                case AmdMotherboardGroupIdentification.MGID6108090B:
                case AmdMotherboardGroupIdentification.MGID70020507:
                case AmdMotherboardGroupIdentification.MGID70030507:
                case AmdMotherboardGroupIdentification.MGID70050607:
                case AmdMotherboardGroupIdentification.MGID71020507:
                case AmdMotherboardGroupIdentification.MGID71030507:
                case AmdMotherboardGroupIdentification.MGID71050607:

                    changePosition = ChangePosition4AmdTemperatureInputCount4MGID6XXXXXXX(newFormFactor, newDescription);

                    break;

                default:

                    // Unlisted groups are laid out by count and form factor alone, so they get the
                    // same picture as any other board with those two values.
                    changePosition = ChangePosition4AmdTemperatureInputCount4Generic(newFormFactor, newDescription);

                    break;
            }

            // False means no layout matched; the caller gets no further detail.
            return changePosition;
        }

        /// <summary>
        /// Picks a layout from the input count first and the form factor second. Counts 9, 6, 5 and
        /// 3 have layouts, and any other count, such as 4, returns false.
        /// </summary>
        private bool ChangePosition4AmdTemperatureInputCount4Generic(MotherboardFormFactors newFormFactor, MotherboardGroupIdentificationBasicDescription newDescription)
        {
            // Stays false unless a case finishes its layout call.
            bool onSuccess = false;

            // An exception from any layout call lands in the catch, and the method returns false.
            // Button properties set before the throw are not undone.
            try
            {
                switch (newDescription.TemperatureInputCount)
                {
                    case 9:

                        // Nine inputs ignore the form factor. This path passes the left side of
                        // the 24-pin connector, where the 3XXXXXXX, 4XXXXXXX and 9XXXXXXX handlers
                        // pass the right side.
                        ChangePosition4TemperatureInputCount9(true,
                                                              MotherboardLayoutComponentPositions.PCH,
                                                              MotherboardLayoutComponentPositions.RightSideOfCPU,
                                                              MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin,
                                                              MotherboardLayoutComponentPositions.BackOfLastPCIeSlot);

                        onSuccess = true;

                        break;

                    case 6:

                        // MiniITX and any form factor not listed share the Mini-ITX layout. For
                        // example, a six-input board that is neither ATX nor MicroATX gets the
                        // Mini-ITX positions.
                        switch (newFormFactor)
                        {
                            case MotherboardFormFactors.ATX:
                                ChangePosition4AmdTemperatureInputCount6();
                                break;
                            case MotherboardFormFactors.MicroATX:
                                ChangePosition4AmdTemperatureInputCount6MicroATX();
                                break;
                            case MotherboardFormFactors.MiniITX:
                            default:
                                ChangePosition4AmdTemperatureInputCount6MiniITX();
                                break;
                        }

                        onSuccess = true;

                        break;

                    case 5:
                        
                        // Every form factor except MiniITX, including ATX and MicroATX, gets the
                        // same five-input layout.
                        if (newFormFactor == MotherboardFormFactors.MiniITX)
                        {
                            ChangePosition4AmdTemperatureInputCount5MiniITX();
                        }
                        else
                        {
                            ChangePosition4AmdTemperatureInputCount5();
                        }
                        
                        onSuccess = true;

                        break;

                    case 3:

                        // Here the fallback is ATX, not Mini-ITX as in the six-input case, so an
                        // unlisted form factor with three inputs gets the ATX picture.
                        switch (newFormFactor)
                        {
                            case MotherboardFormFactors.MiniITX:
                                ChangePosition4TemperatureInputCount3MiniITX();
                                break;
                            case MotherboardFormFactors.MicroATX:
                                ChangePosition4TemperatureInputCount3MicroATX();
                                break;
                            case MotherboardFormFactors.ATX:
                            default:
                                ChangePosition4TemperatureInputCount3ATX();
                                break;
                        }

                        onSuccess = true;

                        break;

                    // Counts with no layout, such as 4, 7, 8 or 0, land here. No button is touched
                    // and the method returns false.
                    default:

                        onSuccess = false;

                        break;
                }
            }
            catch
            {
                onSuccess = false;
            }

            return onSuccess;
        }

        /// <summary>
        /// The groups of the next methods lay out by input count: the layout named after the group
        /// and count (4MGID4XXX09XX: a 4XXXXXXX group, nine inputs), else the one that numbers the
        /// inputs as the AMD position rule does for the group. A count without one returns false.
        /// </summary>
        private bool ChangePosition4AmdTemperatureInputCount4MGID3XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            // Any count other than nine returns false before a button changes. For nine, the same
            // shared nine-input method as the generic path runs, with the right side of the 24-pin
            // connector as the third position.
            if (newDescription.TemperatureInputCount != 9)
            {
                return false;
            }

            ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.RightSideOfATXPowerConnector24pin, MotherboardLayoutComponentPositions.BackOfLastPCIeSlot);
            return true;
        }

        /// <summary>
        /// Counts 9, 6 and 4 each have a layout; any other count returns false.
        /// </summary>
        private bool ChangePosition4AmdTemperatureInputCount4MGID4XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            switch (newDescription.TemperatureInputCount)
            {
                case 9:
                    ChangePosition4AmdTemperatureInputCount9ATX4MGID4XXX09XX(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.RightSideOfATXPowerConnector24pin, MotherboardLayoutComponentPositions.BackOfLastPCIeSlot);
                    return true;

                case 6:
                    ChangePosition4AmdTemperatureInputCount6ATX4MGID4XXX06XX(MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU);
                    return true;

                // This handler has no form factor parameter, so every board in this family with
                // four inputs gets the Mini-ITX four-input layout.
                case 4:
                    ChangePosition4AmdTemperatureInputCount4MiniITX(MotherboardLayoutComponentPositions.PCH);
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns exactly what the 2XXXXXXX handler returns for the same description. The input
        /// counts it accepts and the layouts it draws are decided there.
        /// </summary>
        private bool ChangePosition4AmdTemperatureInputCount4MGID5XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            // The same board picture as the 2XXXXXXX groups.
            return ChangePosition4AmdTemperatureInputCount4MGID2XXXXXXX(newDescription);
        }

        /// <summary>
        /// Nine and six inputs are forwarded to the 4XXXXXXX handler and get its layouts, and five
        /// splits on form factor. Four returns false here even though the 4XXXXXXX handler has a
        /// four-input layout, because this switch never forwards that count.
        /// </summary>
        private bool ChangePosition4AmdTemperatureInputCount4MGID6XXXXXXX(MotherboardFormFactors newFormFactor, MotherboardGroupIdentificationBasicDescription newDescription)
        {
            switch (newDescription.TemperatureInputCount)
            {
                case 9:
                case 6:
                    // The whole description is forwarded, and the 4XXXXXXX handler switches on the
                    // count again, so its result is returned unchanged.
                    return ChangePosition4AmdTemperatureInputCount4MGID4XXXXXXX(newDescription);

                case 5:
                    // Five inputs come in Micro-ATX and Mini-ITX pictures only.
                    if (newFormFactor == MotherboardFormFactors.MiniITX)
                    {
                        ChangePosition4AmdTemperatureInputCount5MiniITX4MGID6XXX05XX(MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.FrontOfCPU);
                    }
                    else
                    {
                        // ATX and MicroATX both reach the Micro-ATX five-input layout, with the
                        // same three component positions as the Mini-ITX branch.
                        ChangePosition4AmdTemperatureInputCount5MicroATX4MGID6XXX05XX(MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.FrontOfCPU);
                    }
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Counts 9, 6 and 5 have layouts. Nine and six use methods named for this family, while
        /// five reuses the ATX five-input method named for the 4XXXXXXX family.
        /// </summary>
        private bool ChangePosition4AmdTemperatureInputCount4MGID9XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            switch (newDescription.TemperatureInputCount)
            {
                case 9:
                    ChangePosition4AmdTemperatureInputCount9ATX4MGID9XXX09XX(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.RightSideOfATXPowerConnector24pin, MotherboardLayoutComponentPositions.BackOfLastPCIeSlot);
                    return true;

                case 6:
                    ChangePosition4AmdTemperatureInputCount6ATX4MGID9XXX06XX(MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU);
                    return true;

                case 5:
                    // Only two positions are passed here, against three in the 6XXXXXXX five-input
                    // layouts.
                    ChangePosition4AmdTemperatureInputCount5ATX4MGID4XXX05XX(MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU);
                    return true;

                default:
                    return false;
            }
        }

        #endregion

    }
}
