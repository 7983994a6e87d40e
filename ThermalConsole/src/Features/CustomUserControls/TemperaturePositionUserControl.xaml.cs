/*
 * Places a set of temperature-input markers over a motherboard picture, sets each marker's title,
 * input index, position, enabled state, visibility and margin for the board in use, and reports
 * which marker the user picks. ChangePosition turns the group number into a description, reads the
 * processor maker, and passes the description to a vendor branch. On the Intel branch, listed
 * group identifications go to a per-family method and any other value goes to a generic method
 * chosen by input count and form factor. These methods end in a fixed layout routine or in the
 * nine-input ATX layout with EC overrides. Titles come from a single fan control module that
 * RetrieveTemperatureTitle creates on first use. SelectTemperatureInput and the click handler read
 * the position and index that the last layout left on each marker, so a layout has to run before
 * either gives meaningful results.
 */
namespace ThermalConsole.Features.CustomUserControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
    using Norrano.EnvironmentControl.Common;
    using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
    using Norrano.EnvironmentControl.Common.HardwareMonitor;
    using Norrano.EnvironmentControl.Common.Mainboard;
    using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber;
    using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel;
    using Norrano.HardwareMonitor.Mediator.Hardware.GraphicsCard;
    using Norrano.Processor;
    using ThermalConsole.Utilities.Temperature;
    using ThermalConsole.Utilities.Temperature.Amd;
    using ThermalConsole.Utilities.Temperature.Intel;
    using MotherboardLayoutComponentPositions = ThermalConsole.Utilities.Temperature.MotherboardLayoutComponentPositions;

    /// <summary>
    /// Interaction logic for TemperaturePositionUserControl.xaml
    /// </summary>
    public partial class TemperaturePositionUserControl : UserControl
    {
        #region Properties

        /// <summary>
        /// The input count of the board laid out last (ChangePosition). The layouts take the count
        /// from the group description.
        /// </summary>
        public int TemperatureInputCount { get; set; }

        /// <summary>
        /// Reads the sensor titles; created on the first title asked for.
        /// </summary>
        private SmartGuardianFanControlCoordinateSystemModule m_fanControlManager;

        #endregion

        #region Public

        /// <summary>
        /// Raised when the user picks a marker; the sender is the marker, the argument its input index.
        /// </summary>
        public event TemperatureInputChangedEventHandler TemperatureInputChanged;

        public TemperaturePositionUserControl()
        {
            // Creates the named markers from the XAML. Markers and every layout method use those
            // fields, so none of them can run before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Lays the markers out for the board of this group number, by the maker of its processor;
        /// on a platform with a coordinate locator (X299, X399) the locator places the markers shown.
        /// Returns false when the number names no board or no layout fits it.
        /// </summary>
        public Boolean ChangePosition(MotherboardFormFactors newFormFactor, ulong groupNumber)
        {
            MotherboardGroupIdentificationBasicDescription description = null;
            TemperatureInputCoordinateLocatorBase locator = null;
            // This starting value is only a placeholder. The processor query below overwrites both
            // out values before either one is read.
            ProcessorVendors cpuVendor = ProcessorVendors.Intel;
            uint cpuFamily = 0;
            Boolean bResult = false;

            // The description comes back through the out parameter, and null means the number
            // names no board. Returning at that point leaves every marker, and
            // TemperatureInputCount, exactly as the previous call set them.
            MotherboardGroupBasicParser.ToDescription(groupNumber, out description);
            if (description == null)
            {
                return false;
            }
            // This is set before the layout runs. A board whose count has no layout still updates
            // this property even though the method then returns false.
            this.TemperatureInputCount = description.TemperatureInputCount;

            // The same choice as TemperatureInputPositionManagement: any maker but Intel is laid out as AMD.
            ProcessorInterpretor.GetProcessorManufacturerByPreparation(out cpuVendor, out cpuFamily);
            // The locator is always built from the raw group number. The layout methods instead
            // work from the description that was derived from that same number.
            if (cpuVendor == ProcessorVendors.Intel)
            {
                bResult = this.ChangePosition4IntelTemperatureInputCount(newFormFactor, description);
                // The locator is built whether or not the layout succeeded. It only affects the
                // markers when the check below passes.
                locator = new IntelX299PlatformTemperatureInputCoordinateLocator(groupNumber);
            }
            else
            {
                // Every other maker takes this branch, so a processor maker with no layout of its
                // own still gets the AMD tables and the X399 locator.
                bResult = this.ChangePosition4AmdTemperatureInputCount(newFormFactor, description);
                locator = new AmdX399PlatformTemperatureInputCoordinateLocator(groupNumber);
            }

            // Both conditions have to hold. A failed layout leaves the markers alone, and an
            // unsupported locator leaves the fixed margins from the layout tables in place. Hidden
            // markers are skipped, so they keep whatever margin their layout gave them.
            if (bResult && locator.IsSupported)
            {
                foreach (TemperatureInputControl marker in this.Markers)
                {
                    if (marker.Visibility == Visibility.Visible)
                    {
                        // The locator looks markers up by the TemperatureInputPosition the layout
                        // gave them, not by their input index. A marker therefore has to be laid
                        // out before this line can place it correctly.
                        marker.Margin = locator.ToMargin(marker.TemperatureInputPosition);
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Checks the shown marker at this position, and no other.
        /// </summary>
        public void SelectTemperatureInput(TemperatureInputPositions temperatureInputPosition)
        {
            // Every marker is written, either checked or unchecked. Calling this once is enough to
            // clear an earlier selection, and the caller does not need to uncheck anything first.
            foreach (TemperatureInputControl marker in this.Markers)
            {
                // A hidden marker may still carry a position from an earlier layout, and the
                // Visible test keeps it from being checked. When no visible marker has the
                // position, all markers end up unchecked.
                marker.IsChecked = marker.Visibility == Visibility.Visible && marker.TemperatureInputPosition == temperatureInputPosition;
            }
        }

        /// <summary>
        /// Builds a new array of all ten markers on each get. Only the markers listed here are
        /// moved by the locator in ChangePosition and checked by SelectTemperatureInput, so a
        /// marker added to the XAML also has to be added to this list.
        /// </summary>
        private TemperatureInputControl[] Markers
        {
            get
            {
                return new TemperatureInputControl[] { this.system1ToggleButton, this.pchToggleButton, this.cpuToggleButton, this.pcieX16ToggleButton, this.vrmToggleButton,
                                                       this.ec1ToggleButton, this.pcie2ndX16ToggleButton, this.ec2ToggleButton, this.system2ToggleButton, this.vgaToggleButton };
            }
        }

        /// <summary>
        /// Handles a click on any marker. The event carries the input index, which is the sensor
        /// number the layout assigned, not the picture position.
        /// </summary>
        private void TemperatureInputToggleButton_Click(object sender, RoutedEventArgs e)
        {
            TemperatureInputControl marker = sender as TemperatureInputControl;
            TemperatureInputChangedEventArgs args = null;

            // A sender that is not a TemperatureInputControl, or an event with no subscribers,
            // makes the click do nothing. The check also keeps the handler from invoking a null
            // delegate.
            if (marker == null || this.TemperatureInputChanged == null)
            {
                return;
            }

            args = new TemperatureInputChangedEventArgs();
            // For example, after one of the three-input layouts, clicking the CPU marker reports
            // 2, because system1, PCH and CPU were numbered 0, 1 and 2 in that order.
            args.NewTemperatureInput = marker.TemperatureInputIndex;
            this.TemperatureInputChanged(marker, args);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Three-input layout on the Micro-ATX picture. It numbers the system1, PCH and CPU markers
        /// 0 to 2, then shows those three and disables and hides the other seven. The hidden
        /// markers get zero margins.
        /// </summary>
        private void ChangePosition4TemperatureInputCount3MicroATX()
        {
            Int32 nTemperatureInputIndex = 0;
            String strCategoryAnnotation = String.Empty;

            // The title is read for the current index before the post-increment on the next line
            // stores that same index and moves on. This keeps title and index paired: system1 gets
            // 0, PCH gets 1 and CPU gets 2.
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.system1ToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.system1ToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            // FalseString.Equals(FalseString) is always true, so these two lines always set
            // ECControlStatus to false and IsEnabled to true.
            this.system1ToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.system1ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.pchToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.pchToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.pchToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.cpuToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.cpuToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.cpuToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;

            // Markers hidden by an earlier layout for a larger board are shown again here. Without
            // this step, switching from another board could leave one of these three hidden.
            if (!this.system1ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.system1ToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.pchToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pchToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.cpuToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.cpuToggleButton.Visibility = Visibility.Visible;
            }

            // FalseString.Equals(TrueString) is always false, so every marker this layout does not
            // use ends up disabled.
            this.vrmToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.pcieX16ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.ec1ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.pcie2ndX16ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.ec2ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.system2ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.vgaToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;

            // These markers are set to Hidden rather than Collapsed. Only Visible ones are
            // changed, and a marker that is already Collapsed stays Collapsed.
            if (this.pcieX16ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.vrmToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.vrmToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec1ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.ec1ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.ec2ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.system2ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.system2ToggleButton.Visibility = Visibility.Hidden;
            }

            // The graphics-card marker is cleared by its own routine, which also disables it and
            // zeroes its margin.
            this.HideButton4VGA();

            // Thickness takes left, top, right and bottom. In every margin in this file top plus
            // bottom is 330, for example 60 + 270 and 240 + 90. Left plus right is 224 in most of
            // them, for example 30 + 194. Moving a marker down by n therefore means adding n to
            // top and taking n from bottom.
            this.system1ToggleButton.Margin = new Thickness(30, 60, 194, 270);
            this.pchToggleButton.Margin = new Thickness(27, 240, 197, 90);
            this.cpuToggleButton.Margin = new Thickness(179, 164, 45, 166);

            // Unused markers get zero margins. ChangePosition's locator skips them because they
            // are not visible, so these values stay as set.
            this.vrmToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.pcieX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.ec1ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.ec2ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.system2ToggleButton.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Same numbering, titles and hiding as the Micro-ATX three-input layout. Only the three
        /// margins on the ATX picture differ.
        /// </summary>
        private void ChangePosition4TemperatureInputCount3ATX()
        {
            Int32 nTemperatureInputIndex = 0;
            String strCategoryAnnotation = String.Empty;

            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.system1ToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.system1ToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.system1ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.pchToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.pchToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.pchToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.cpuToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.cpuToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.cpuToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;

            if (!this.system1ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.system1ToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.pchToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pchToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.cpuToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.cpuToggleButton.Visibility = Visibility.Visible;
            }

            this.vrmToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.pcieX16ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.ec1ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.pcie2ndX16ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.ec2ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.system2ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;
            this.vgaToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.TrueString) ? true : false;

            if (this.pcieX16ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pcieX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.vrmToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.vrmToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec1ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.ec1ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.ec2ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.system2ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.system2ToggleButton.Visibility = Visibility.Hidden;
            }

            this.HideButton4VGA();

            // These three margins are the same as the system1, PCH and CPU margins in the
            // six-input ATX layout. Switching between the two layouts therefore leaves these
            // markers in place.
            this.system1ToggleButton.Margin = new Thickness(15, 312, 209, 18);
            // This is the one margin here whose left and right add to 240 (191 + 49) instead of
            // 224.
            this.pchToggleButton.Margin = new Thickness(191, 247, 49, 83);
            this.cpuToggleButton.Margin = new Thickness(153, 90, 71, 240);

            this.vrmToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.pcieX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.ec1ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.ec2ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.system2ToggleButton.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// The three-sensor layout in the Mini-ITX picture, at the spots of the four-sensor Mini-ITX layout.
        /// </summary>
        private void ChangePosition4TemperatureInputCount3MiniITX()
        {
            // Reuses the Micro-ATX routine for titles, indices, visibility and hiding, then
            // overrides margins. The order matters: calling the routine after these lines would
            // reset the margins to the Micro-ATX values.
            this.ChangePosition4TemperatureInputCount3MicroATX();

            this.system1ToggleButton.Margin = new Thickness(30, 90, 194, 240);
            this.pchToggleButton.Margin = new Thickness(37, 214, 187, 116);
            // This is the same value the Micro-ATX routine sets, so the CPU marker sits at the
            // same spot on both pictures.
            this.cpuToggleButton.Margin = new Thickness(179, 164, 45, 166);
        }

        /// <summary>
        /// Nine inputs on the ATX picture, numbered in TemperatureInputPositions order as the
        /// 9XXX09XX layout numbers them; with ec2 at None the board has eight, and system2 is 7.
        /// EC sensors may also sit beside the CPU, the DIMMs, the front panel header or the PCH.
        /// </summary>
        private void ChangePosition4TemperatureInputCount9(Boolean bEnableIt8686,
                                                            MotherboardLayoutComponentPositions pchMotherboardLayoutPosition,
                                                            MotherboardLayoutComponentPositions vrmMotherboardLayoutPosition,
                                                            MotherboardLayoutComponentPositions ec1MotherboardLayoutPosition,
                                                            MotherboardLayoutComponentPositions ec2MotherboardLayoutPosition)
        {
            // The base layout runs first, and the EC overrides follow it. Running them the other
            // way round would let the base layout write over the EC margins. The same position
            // values also go to the base layout, so it can use them to decide which markers to
            // show.
            this.ChangePosition4AmdTemperatureInputCount9ATX4MGID9XXX09XX(bEnableIt8686, pchMotherboardLayoutPosition, vrmMotherboardLayoutPosition, ec1MotherboardLayoutPosition, ec2MotherboardLayoutPosition);
            // Only ec1 and ec2 can be moved after the base layout. PCH and VRM keep the spots the
            // base layout gives them.
            this.ChangePosition4EC(this.ec1ToggleButton, ec1MotherboardLayoutPosition);
            this.ChangePosition4EC(this.ec2ToggleButton, ec2MotherboardLayoutPosition);
        }

        /// <summary>
        /// Changes only the margin of the given EC marker. Title, index, visibility and enabled
        /// state stay as the base layout set them. None, and any position without a case here,
        /// leave the margin alone.
        /// </summary>
        private void ChangePosition4EC(TemperatureInputControl ecToggleButton, MotherboardLayoutComponentPositions ecMotherboardLayoutPosition)
        {
            switch (ecMotherboardLayoutPosition)
            {
                // The VRM's spot beside the CPU; these boards have their VRM sensor in front of it.
                case MotherboardLayoutComponentPositions.RightSideOfCPU:
                    ecToggleButton.Margin = new Thickness(58, 90, 166, 240);
                    break;
                // The two DDR spots share the same left offset (185) and sit 45 apart vertically
                // (top 70 against 115).
                case MotherboardLayoutComponentPositions.RightSideOfDDR1:
                    ecToggleButton.Margin = new Thickness(185, 70, 39, 260);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfDDR2:
                    ecToggleButton.Margin = new Thickness(185, 115, 39, 215);
                    break;
                // The two front-panel spots share left 160 and sit 35 apart vertically (top 312
                // against 277). The lower one has the same top and bottom as the ATX system1
                // marker (312 and 18).
                case MotherboardLayoutComponentPositions.RightSideOfF_PANEL1:
                    ecToggleButton.Margin = new Thickness(160, 312, 64, 18);
                    break;
                case MotherboardLayoutComponentPositions.RightSideOfF_PANEL2:
                    ecToggleButton.Margin = new Thickness(160, 277, 64, 53);
                    break;
                // This spot has the same top and bottom as the ATX PCH marker (247 and 83) and
                // lies 41 further left (150 against 191).
                case MotherboardLayoutComponentPositions.LeftSideOfPCH:
                    ecToggleButton.Margin = new Thickness(150, 247, 74, 83);
                    break;
                // The other spots are the 9XXX09XX layout's own.
                default:
                    break;
            }
        }

        /// <summary>
        /// The title of a temperature input: the fan controller's sensor title, VGA for a graphics card.
        /// </summary>
        private void RetrieveTemperatureTitle(Int32 nTemperatureInputIndex, out String pTitle)
        {
            // The title is preset to VGA, so the early return below still assigns the out
            // parameter. A graphics-card input is titled without creating or asking the fan
            // controller.
            pTitle = "VGA";
            // The device type of an input is decided only by its index. A graphics-card input
            // index therefore gets the VGA title whichever marker asks for it.
            if (SmartFanMultiCurveConfigConverter.ToProductDeviceType(nTemperatureInputIndex) == ProductDeviceTypes.GraphicsCard)
            {
                return;
            }

            // The module is created lazily and shared by every layout and every call for the
            // lifetime of this control.
            if (this.m_fanControlManager == null)
            {
                this.m_fanControlManager = new SmartGuardianFanControlCoordinateSystemModule();
                // The shutdown handler is attached only when the module is created, so it is
                // attached once. Disposal is tied to the dispatcher shutting down, not to this
                // control unloading. The field is not cleared afterwards.
                this.Dispatcher.ShutdownStarted += (sender, e) => this.m_fanControlManager.Dispose();
            }
            // The title comes from the fan controller's temperature sensor with the same index
            // that the marker will store.
            this.m_fanControlManager.GetSensorTitle(SensorTypes.Temperature, nTemperatureInputIndex, out pTitle);
        }

        /// <summary>
        /// The temperature input of a graphics card: they follow the board's own inputs, from the
        /// first input the fan controller gives to a graphics card.
        /// </summary>
        private Int32 ToVgaTemperatureInputIndex(Int32 nVgaIndex)
        {
            // Scans upward from 0 for the first input the converter classes as a graphics card.
            // The scan stops at the integer value of TemperatureInputPositions.GraphicsCard. The
            // card's own offset is added to the result. For example, if the first card input is 9,
            // card 0 maps to 9 and card 1 maps to 10. If no card input is found, the result is
            // that enum value plus the offset.
            Int32 nTemperatureInputIndex = 0;

            while (nTemperatureInputIndex < (Int32)TemperatureInputPositions.GraphicsCard
                   && SmartFanMultiCurveConfigConverter.ToProductDeviceType(nTemperatureInputIndex) != ProductDeviceTypes.GraphicsCard)
            {
                nTemperatureInputIndex++;
            }
            return nTemperatureInputIndex + nVgaIndex;
        }

        private Boolean CheckVGAExist()
        {
            // Asks the shared graphics-card mediator instance whether a card is present. The
            // result is read fresh on each call.
            return RegGraphicsCardMediator.Instance.IsExist();
        }
         
        /// <summary>
        /// Sets up the marker for the first graphics card at the given margin. The bEnableIt8686
        /// flag disables the marker, and card presence alone decides whether it is shown.
        /// </summary>
        private void ChangePosition4VGA(Boolean bEnableIt8686, Thickness newThickness)
        {
            Int32 nTemperatureInputIndex = 0;
            String strCategoryAnnotation = String.Empty;

            // Offset 0 selects the first graphics-card input found by the scan. The title lookup
            // that follows then takes its VGA early return.
            nTemperatureInputIndex = this.ToVgaTemperatureInputIndex(0);
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.vgaToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.vgaToggleButton.TemperatureInputIndex = nTemperatureInputIndex;
            this.vgaToggleButton.TemperatureInputPosition = TemperatureInputPositions.GraphicsCard;
            // TrueString.Equals(TrueString) is always true. The VGA marker therefore always gets
            // ECControlStatus true, while the board markers in the shown layouts get false.
            this.vgaToggleButton.ECControlStatus = Boolean.TrueString.Equals(Boolean.TrueString) ? true : false;
            // The marker is enabled only when the flag is false. Every Intel call to the
            // nine-input layout passes true here.
            this.vgaToggleButton.IsEnabled = bEnableIt8686 ? false : true; 
            // Visibility is recomputed on every call, so the marker is hidden again when no card
            // is found any more.
            if (this.CheckVGAExist())
            {
                this.vgaToggleButton.Visibility = Visibility.Visible;
            }
            else
            {
                this.vgaToggleButton.Visibility = Visibility.Hidden;
            }
            // The margin is applied even when the marker is hidden, so it is already in place if a
            // later call shows the marker.
            this.vgaToggleButton.Margin = newThickness;
        }

        /// <summary>
        /// Clears the graphics-card marker for layouts that have no card input.
        /// TrueString.Equals(FalseString) is always false, so the marker ends with ECControlStatus
        /// false, disabled, not visible and with a zero margin.
        /// </summary>
        private void HideButton4VGA()
        {
            this.vgaToggleButton.ECControlStatus = Boolean.TrueString.Equals(Boolean.FalseString) ? true : false;
            this.vgaToggleButton.IsEnabled = Boolean.TrueString.Equals(Boolean.FalseString) ? true : false;
            if (this.vgaToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.vgaToggleButton.Visibility = Visibility.Hidden;
            }
            this.vgaToggleButton.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Chooses the Intel layout method from the group identification parsed out of the
        /// description's group number. Each listed value goes to exactly one family method, and
        /// that method's result is final: a false from a family is not retried by the generic
        /// method. A new board has to be added both here and in its family's switch. If it is
        /// listed only here, the family returns false. If it is listed only in the family, it goes
        /// to the generic method.
        /// </summary>
        private Boolean ChangePosition4IntelTemperatureInputCount(MotherboardFormFactors newFormFactor, MotherboardGroupIdentificationBasicDescription newDescription)
        {
            Boolean bResult = false;
            Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel.MotherboardGroupIdentification intelMGID = default(Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel.MotherboardGroupIdentification);

            // The description was built from the same group number that ChangePosition received,
            // so this gives the identification of the board being laid out.
            intelMGID = MotherboardGroupParser.To(newDescription.GroupNumber);
            switch (intelMGID)
            {
                case (MotherboardGroupIdentification)0x20050809L:
                case (MotherboardGroupIdentification)0x2005080BL:
                case (MotherboardGroupIdentification)0x2008090BL:
                case (MotherboardGroupIdentification)0x2108090BL:
                case (MotherboardGroupIdentification)0x2208090BL:
                case (MotherboardGroupIdentification)0x2308090BL:
                case (MotherboardGroupIdentification)0x2408090BL:
                case (MotherboardGroupIdentification)0x5008090AL:
                case (MotherboardGroupIdentification)0x5108090AL:
                    bResult = this.ChangePosition4IntelTemperatureInputCount4MGID2XXXXXXX(newDescription);
                    break;

                case (MotherboardGroupIdentification)0x7106090BL:
                case (MotherboardGroupIdentification)0x7108090BL:
                case (MotherboardGroupIdentification)0x710A090AL:
                case (MotherboardGroupIdentification)0x710A090BL:
                case (MotherboardGroupIdentification)0x7208090BL:
                case (MotherboardGroupIdentification)0x730A090BL:
                    bResult = this.ChangePosition4IntelTemperatureInputCount4MGID7XXXXXXX(newDescription);
                    break;

                case (MotherboardGroupIdentification)0x8008090AL:
                case (MotherboardGroupIdentification)0x8008090BL:
                case (MotherboardGroupIdentification)0x800A0909L:
                case (MotherboardGroupIdentification)0x800A090AL:
                case (MotherboardGroupIdentification)0x8108090AL:
                case (MotherboardGroupIdentification)0x810A090AL:
                    bResult = this.ChangePosition4IntelTemperatureInputCount4MGID8XXXXXXX(newDescription);
                    break;

                case (MotherboardGroupIdentification)0x9008090AL:
                case (MotherboardGroupIdentification)0x9008090BL:
                case (MotherboardGroupIdentification)0x900A0909L:
                case (MotherboardGroupIdentification)0x900A090AL:
                case (MotherboardGroupIdentification)0x9108090AL:
                case (MotherboardGroupIdentification)0x910A090AL:
                    bResult = this.ChangePosition4IntelTemperatureInputCount4MGID9XXXXXXX(newDescription);
                    break;

                // Any identification not listed above falls back to the input count and form
                // factor.
                default:
                    bResult = this.ChangePosition4IntelTemperatureInputCount4Generic(newFormFactor, newDescription);
                    break;
            }
            return bResult;
        }

        /// <summary>
        /// Picks a layout from the input count alone. Nine and eight inputs both use the nine-input
        /// ATX picture whatever the form factor. Six, four and three inputs choose by form factor.
        /// Any other count, such as 5, 7 or 0, returns false and touches no marker.
        /// </summary>
        private Boolean ChangePosition4IntelTemperatureInputCount4Generic(MotherboardFormFactors newFormFactor, MotherboardGroupIdentificationBasicDescription newDescription)
        {
            Boolean bResult = false;
            Int32 nTemperatureInputCount = 0;

            // An exception in a layout returns false. Any markers the layout had already changed
            // stay changed.
            try
            {
                nTemperatureInputCount = newDescription.TemperatureInputCount;
                
                switch (nTemperatureInputCount)
                {
                    case 9:
                        // PCH and VRM are passed to the base layout. Neither EC position given
                        // here has a case in ChangePosition4EC, so both EC markers keep the spots
                        // the base layout gives them.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin, MotherboardLayoutComponentPositions.BackOfLastPCIeSlot);
                        bResult = true;
                        break;

                    case 8:
                        // Same as nine inputs except that ec2 is None. ChangePosition4EC leaves
                        // that marker's margin alone.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin, MotherboardLayoutComponentPositions.None);
                        bResult = true;
                        break;

                    case 6:
                        switch (newFormFactor)
                        {
                            case MotherboardFormFactors.ATX: this.ChangePosition4IntelTemperatureInputCount6(); break;
                            case MotherboardFormFactors.MicroATX: this.ChangePosition4IntelTemperatureInputCount6MicroATX(); break;
                            // An unknown form factor with six inputs gets the Mini-ITX picture.
                            // With three inputs, an unknown form factor gets ATX instead.
                            case MotherboardFormFactors.MiniITX: default: this.ChangePosition4IntelTemperatureInputCount6MiniITX(); break;
                        }
                        bResult = true;
                        break;

                    case 4:
                        // Four inputs have only two pictures: Mini-ITX, and one used for every
                        // other form factor.
                        if (newFormFactor == MotherboardFormFactors.MiniITX)
                        {
                            this.ChangePosition4IntelTemperatureInputCount4MiniITX();
                        }
                        else
                        {
                            this.ChangePosition4IntelTemperatureInputCount4();
                        }
                        bResult = true;
                        break;

                    case 3:
                        switch (newFormFactor)
                        {
                            case MotherboardFormFactors.MiniITX: this.ChangePosition4TemperatureInputCount3MiniITX(); break;
                            case MotherboardFormFactors.MicroATX: this.ChangePosition4TemperatureInputCount3MicroATX(); break;
                            // Default sits with ATX here, so an unlisted form factor with three
                            // inputs uses the ATX picture.
                            case MotherboardFormFactors.ATX: default: this.ChangePosition4TemperatureInputCount3ATX(); break;
                        }
                        bResult = true;
                        break;

                    default:
                        bResult = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// In this family the layout depends only on the input count. ec1 is placed right of the
        /// CPU, which ChangePosition4EC maps to 58, 90, 166, 240. That is the same margin the
        /// six-input ATX layout gives the VRM marker. Counts other than 8 and 9 return false.
        /// </summary>
        private Boolean ChangePosition4IntelTemperatureInputCount4MGID2XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            Boolean bResult = false;
            Int32 nTemperatureInputCount = 0;

            try
            {
                nTemperatureInputCount = newDescription.TemperatureInputCount;
                
                switch (nTemperatureInputCount)
                {
                    case 8:
                        // Eight inputs differ from nine only in ec2 being None.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.None);
                        bResult = true;
                        break;

                    case 9:
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.RightSideOfCPU, MotherboardLayoutComponentPositions.BackOfLastPCIeSlot);
                        bResult = true;
                        break;

                    default:
                        bResult = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Every board in this family passes the VRM as in front of the CPU and differs only in
        /// where the two EC markers go. All six identifications routed here from the Intel
        /// dispatcher have a case below.
        /// </summary>
        private Boolean ChangePosition4IntelTemperatureInputCount4MGID7XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            Boolean bResult = false;
            Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel.MotherboardGroupIdentification intelMGID = default(Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel.MotherboardGroupIdentification);

            try
            {
                intelMGID = MotherboardGroupParser.To(newDescription.GroupNumber);
                switch (intelMGID)
                {
                    case (MotherboardGroupIdentification)0x7108090BL:
                        // Neither EC position here has a case in ChangePosition4EC, so both EC
                        // markers keep the base layout's spots.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.BackOfLastPCIeSlot, MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin);
                        bResult = true;
                        break;

                    case (MotherboardGroupIdentification)0x710A090AL:
                    case (MotherboardGroupIdentification)0x710A090BL:
                    case (MotherboardGroupIdentification)0x730A090BL:
                        // Both EC markers go beside the DDR slots, stacked 45 apart at left 185.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.RightSideOfDDR1, MotherboardLayoutComponentPositions.RightSideOfDDR2);
                        bResult = true;
                        break;

                    case (MotherboardGroupIdentification)0x7208090BL:
                        // Both EC markers go beside the front-panel header, 35 apart at left 160.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.RightSideOfF_PANEL1, MotherboardLayoutComponentPositions.RightSideOfF_PANEL2);
                        bResult = true;
                        break;

                    case (MotherboardGroupIdentification)0x7106090BL:
                        // Only ec1 moves (to 150, 247, 74, 83). ec2 keeps the base layout's spot.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.LeftSideOfPCH, MotherboardLayoutComponentPositions.BackOfLastPCIeSlot);
                        bResult = true;
                        break;

                    default:
                        bResult = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Same structure as the other families: three EC placements shared by the six
        /// identifications routed here.
        /// </summary>
        private Boolean ChangePosition4IntelTemperatureInputCount4MGID8XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            Boolean bResult = false;
            Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel.MotherboardGroupIdentification intelMGID = default(Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel.MotherboardGroupIdentification);

            try
            {
                intelMGID = MotherboardGroupParser.To(newDescription.GroupNumber);
                switch (intelMGID)
                {
                    case (MotherboardGroupIdentification)0x800A0909L:
                    case (MotherboardGroupIdentification)0x800A090AL:
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.RightSideOfDDR1, MotherboardLayoutComponentPositions.RightSideOfDDR2);
                        bResult = true;
                        break;

                    case (MotherboardGroupIdentification)0x810A090AL:
                        // Only ec2 is moved, to the spot left of the PCH. ec1 keeps the base
                        // layout's spot.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin, MotherboardLayoutComponentPositions.LeftSideOfPCH);
                        bResult = true;
                        break;

                    case (MotherboardGroupIdentification)0x8008090AL:
                    case (MotherboardGroupIdentification)0x8008090BL:
                    case (MotherboardGroupIdentification)0x8108090AL:
                        // This is the reverse of the case above: ec1 moves left of the PCH and ec2
                        // keeps the base layout's spot.
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.LeftSideOfPCH, MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin);
                        bResult = true;
                        break;

                    default:
                        bResult = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// The two placements here are the same as the 0x8008/0x8108 and 0x800A pairings in the
        /// family above.
        /// </summary>
        private Boolean ChangePosition4IntelTemperatureInputCount4MGID9XXXXXXX(MotherboardGroupIdentificationBasicDescription newDescription)
        {
            Boolean bResult = false;
            Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel.MotherboardGroupIdentification intelMGID = default(Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel.MotherboardGroupIdentification);

            try
            {
                intelMGID = MotherboardGroupParser.To(newDescription.GroupNumber);
                switch (intelMGID)
                {
                    case (MotherboardGroupIdentification)0x9008090AL:
                    case (MotherboardGroupIdentification)0x9008090BL:
                    case (MotherboardGroupIdentification)0x9108090AL:
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.LeftSideOfPCH, MotherboardLayoutComponentPositions.LeftSideOfATXPowerConnector24pin);
                        bResult = true;
                        break;

                    case (MotherboardGroupIdentification)0x900A0909L:
                    case (MotherboardGroupIdentification)0x900A090AL:
                    case (MotherboardGroupIdentification)0x910A090AL:
                        this.ChangePosition4TemperatureInputCount9(true, MotherboardLayoutComponentPositions.PCH, MotherboardLayoutComponentPositions.FrontOfCPU, MotherboardLayoutComponentPositions.RightSideOfDDR1, MotherboardLayoutComponentPositions.RightSideOfDDR2);
                        bResult = true;
                        break;

                    default:
                        bResult = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Six-input layout on the ATX picture. It numbers system1, PCH, CPU, PCIe x16, VRM and
        /// system2 from 0 to 5 in that order, and shows those six. ec1, the second PCIe x16 marker
        /// and ec2 are disabled and hidden, and the graphics-card marker is cleared.
        /// </summary>
        private void ChangePosition4IntelTemperatureInputCount6()
        {
            Int32 nTemperatureInputIndex = 0;
            String strCategoryAnnotation = String.Empty;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.system1ToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.system1ToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.system1ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_1;
            this.system1ToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.system1ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.pchToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.pchToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.pchToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCH;
            this.pchToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.pchToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.cpuToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.cpuToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.cpuToggleButton.TemperatureInputPosition = TemperatureInputPositions.Processor;
            this.cpuToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.cpuToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            // The fourth input, index 3, goes to the first PCIe x16 marker. Changing the order of
            // these blocks changes which sensor each marker reports.
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.pcieX16ToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.pcieX16ToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.pcieX16ToggleButton.TemperatureInputPosition = TemperatureInputPositions.PCIEX16_1;
            this.pcieX16ToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.pcieX16ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.vrmToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.vrmToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.vrmToggleButton.TemperatureInputPosition = TemperatureInputPositions.VRM;
            this.vrmToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.vrmToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            this.RetrieveTemperatureTitle(nTemperatureInputIndex, out strCategoryAnnotation);
            this.system2ToggleButton.TemperatureTitle = strCategoryAnnotation;
            this.system2ToggleButton.TemperatureInputIndex = nTemperatureInputIndex++;
            this.system2ToggleButton.TemperatureInputPosition = TemperatureInputPositions.System_2;
            this.system2ToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.system2ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? true : false;
            
            if (!this.system1ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.system1ToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.pchToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pchToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.cpuToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.cpuToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.pcieX16ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pcieX16ToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.vrmToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.vrmToggleButton.Visibility = Visibility.Visible;
            }
            if (!this.system2ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.system2ToggleButton.Visibility = Visibility.Visible;
            }

            // For these three markers the ternary is written the other way round, but the result
            // is still always false for both ECControlStatus and IsEnabled.
            this.ec1ToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.ec1ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;

            this.pcie2ndX16ToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.pcie2ndX16ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;

            this.ec2ToggleButton.ECControlStatus = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;
            this.ec2ToggleButton.IsEnabled = Boolean.FalseString.Equals(Boolean.FalseString) ? false : true;

            // As in the other layouts, only markers that are currently Visible are hidden. The
            // other markers are left as they are.
            if (this.ec1ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.ec1ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.pcie2ndX16ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.pcie2ndX16ToggleButton.Visibility = Visibility.Hidden;
            }
            if (this.ec2ToggleButton.Visibility.Equals(Visibility.Visible))
            {
                this.ec2ToggleButton.Visibility = Visibility.Hidden;
            }

            this.HideButton4VGA();

            this.system1ToggleButton.Margin = new Thickness(15, 312, 209, 18);
            this.pchToggleButton.Margin = new Thickness(191, 247, 49, 83);
            this.cpuToggleButton.Margin = new Thickness(153, 90, 71, 240);
            // Top and bottom (204 and 126) add up to 330, like every other margin here.
            this.pcieX16ToggleButton.Margin = new Thickness(91, 204, 133, 126);
            this.vrmToggleButton.Margin = new Thickness(58, 90, 166, 240);
            // system2 shares system1's top and bottom (312 and 18) and sits 194 further right. Its
            // left and right add to 220, not 224.
            this.system2ToggleButton.Margin = new Thickness(209,312, 11, 18);

            // The unused markers get zero margins, as the three-input layouts do.
            this.ec1ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.pcie2ndX16ToggleButton.Margin = new Thickness(0, 0, 0, 0);
            this.ec2ToggleButton.Margin = new Thickness(0, 0, 0, 0);
        }

        #endregion
    }
}
