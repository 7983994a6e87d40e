/*
 * A WPF user control that shows five feature toggle buttons as a single-choice menu and restyles
 * itself through four dependency properties. The product type picks each button's style, the menu
 * background, which of two top-and-bottom border grids is shown and the colour and margin of the
 * split lines. The accent colour tints the background and split lines, the fan UI version restyles
 * the two fan buttons, and the feature selection sets which button is checked. A button click
 * writes the selection property, whose change callback updates every button's checked state, and
 * then raises the matching public event. Each static change callback finds the panel instance,
 * forwards the new value to an instance handler and logs any exception instead of rethrowing it,
 * and each handler reads the other properties' current values when it runs.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Norrano.Diagnostics;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SkinColor;

using ThermalConsole.Themes.Buttons.AppFuncButtons;

namespace ThermalConsole.Features.CustomUserControls
{
    /// <summary>
    /// Interaction logic for MainMenuPanel.xaml
    /// </summary>
    public partial class MainMenuPanel : UserControl
    {
        /// <summary>
        /// Registers the product type with a default of Vision3DX, which none of the switches below
        /// name, so the default look is a transparent background, the no-effect border grid and
        /// gray split lines. A change runs OnMotherboardProductTypeChanged, which re-applies every
        /// product-dependent part of the look.
        /// </summary>
        public static readonly DependencyProperty MotherboardProductTypeProperty =
            DependencyProperty.Register("MotherboardProductType",
                typeof(MotherboardProductTypes), typeof(MainMenuPanel),
                new UIPropertyMetadata(MotherboardProductTypes.Vision3DX,
                    new PropertyChangedCallback(OnMotherboardProductTypeChanged)));

        public MotherboardProductTypes MotherboardProductType
        {
            get
            {
                return (MotherboardProductTypes)GetValue(MotherboardProductTypeProperty);
            }
            set
            {
                SetValue(MotherboardProductTypeProperty, value);
            }
        }

        /// <summary>
        /// Registers the accent colour with a default of Blue. It only shows for the three product
        /// types that the background and split-line switches name, so with the default product
        /// type, changing it has no visible effect.
        /// </summary>
        public static readonly DependencyProperty AccentColorProperty =
            DependencyProperty.Register("AccentColor",
                typeof(GuiAccentColors), typeof(MainMenuPanel),
                new UIPropertyMetadata(GuiAccentColors.Blue,
                    new PropertyChangedCallback(OnAccentColorChanged)));

        public GuiAccentColors AccentColor
        {
            get
            {
                return (GuiAccentColors)GetValue(AccentColorProperty);
            }
            set
            {
                SetValue(AccentColorProperty, value);
            }
        }

        /// <summary>
        /// Registers the selected feature with a default of Unknown. The change callback does not
        /// run for this default and the constructor does not call SelectAppFeatureButton, so until
        /// the value first changes, this code does not set the buttons' checked states.
        /// </summary>
        public static readonly DependencyProperty AppFeatureSelectionProperty =
            DependencyProperty.Register("AppFeatureSelection",
                typeof(AppFeatures), typeof(MainMenuPanel),
                new UIPropertyMetadata(AppFeatures.Unknown,
                    new PropertyChangedCallback(OnAppFeatureSelectionChanged)));

        public AppFeatures AppFeatureSelection
        {
            get
            {
                return (AppFeatures)GetValue(AppFeatureSelectionProperty);
            }
            set
            {
                SetValue(AppFeatureSelectionProperty, value);
            }
        }

        /// <summary>
        /// Registers the fan UI version with a default of Version5. Only the SmartFanAuto and
        /// SmartFanAdvanced button styles depend on it.
        /// </summary>
        public static readonly DependencyProperty SmartFanVersionProperty =
            DependencyProperty.Register("SmartFanVersion",
                typeof(SmartFanUIVersion), typeof(MainMenuPanel),
                new UIPropertyMetadata(SmartFanUIVersion.Version5,
                    new PropertyChangedCallback(OnSmartFanVersionChanged)));

        public SmartFanUIVersion SmartFanVersion
        {
            get
            {
                return (SmartFanUIVersion)GetValue(SmartFanVersionProperty);
            }
            set
            {
                SetValue(SmartFanVersionProperty, value);
            }
        }

        /// <summary>
        /// Each of the five Click events is raised only after a click moves the selection to a
        /// different feature, with the panel, not the button, as sender and the button's original
        /// RoutedEventArgs.
        /// </summary>
        [Category("Behavior")]
        public event RoutedEventHandler SystemInformationClick;

        [Category("Behavior")]
        public event RoutedEventHandler SmartFanAutoClick;

        [Category("Behavior")]
        public event RoutedEventHandler SmartFanAdvancedClick;

        [Category("Behavior")]
        public event RoutedEventHandler SystemAlertClick;

        [Category("Behavior")]
        public event RoutedEventHandler HardwareMonitorRecorderClick;

        /// <summary>
        /// Applying the product type at construction also applies the current accent colour and fan
        /// version, because that handler reads both, so they need no separate calls here.
        /// </summary>
        public MainMenuPanel()
        {
            // Must come first: every later step uses the named buttons, grids and split lines that
            // the markup creates.
            InitializeComponent();

            // The change callbacks never run for the default values, so they are applied once here.
            HandleOnMotherboardProductTypeChanged(MotherboardProductType);

            return;
        }

        /// <summary>
        /// Enables or disables the button for one feature. Any value not named in the switch
        /// applies to all five buttons through the other overload, so for example Unknown with
        /// false disables the whole menu.
        /// </summary>
        public void EnableAppFeatureButton(AppFeatures newAppFeature,
            bool bEnableAppFeature)
        {
            switch (newAppFeature)
            {
                case AppFeatures.SystemInformation:
                    systemInfoToggleButton.IsEnabled = bEnableAppFeature;
                    break;

                case AppFeatures.SmartFanAuto:

                    smartFanAutoToggleButton.IsEnabled = bEnableAppFeature;

                    break;

                case AppFeatures.SmartFanAdvanced:

                    smartFanAdvancedToggleButton.IsEnabled = bEnableAppFeature;

                    break;

                case AppFeatures.SystemAlert:

                    systemAlertToggleButton.IsEnabled = bEnableAppFeature;

                    break;

                case AppFeatures.HardwareMonitorRecorder:
                    hardwareMonitorRecorderToggleButton.IsEnabled = bEnableAppFeature;
                    break;

                // For example AppFeatures.Unknown lands here and sets IsEnabled on all five
                // buttons.
                default:

                    EnableAppFeatureButton(bEnableAppFeature);

                    break;
            }

            return;
        }

        /// <summary>
        /// Sets the same IsEnabled value on all five buttons. A disabled WPF button raises no
        /// Click, so the matching handler below does not run while its button is disabled.
        /// </summary>
        public void EnableAppFeatureButton(bool bEnableAppFeature)
        {
            systemInfoToggleButton.IsEnabled = bEnableAppFeature;
            smartFanAutoToggleButton.IsEnabled = bEnableAppFeature;
            smartFanAdvancedToggleButton.IsEnabled = bEnableAppFeature;
            systemAlertToggleButton.IsEnabled = bEnableAppFeature;
            hardwareMonitorRecorderToggleButton.IsEnabled = bEnableAppFeature;

            return;
        }

        /// <summary>
        /// ToggleButton flips IsChecked before it raises Click, so clicking the selected button has
        /// already unchecked it when this runs. The handler restores the check in that case;
        /// otherwise it moves the selection and raises SystemInformationClick.
        /// </summary>
        protected void OnSystemInformationClick(object sender, RoutedEventArgs e)
        {
            AppFeatures tmpAppFeature = AppFeatures.SystemInformation;
            ToggleButton clickedButton = null;

            clickedButton = (sender as ToggleButton);
            // A sender that is not a ToggleButton returns without changing the selection or
            // raising the event.
            if (null == clickedButton)
            {
                return;
            }

            // A repeat click on the current feature re-checks the button and returns before the
            // event, so the menu never ends up with nothing checked and subscribers see no
            // duplicate event.
            if (AppFeatureSelection == tmpAppFeature)
            {
                clickedButton.IsChecked = true;
                return;
            }

            // Setting the property synchronously runs OnAppFeatureSelectionChanged, which unchecks
            // the previously selected button before the event below is raised, so subscribers
            // already see the new selection.
            AppFeatureSelection = tmpAppFeature;

            // With no subscribers the click only moves the selection.
            if (null != SystemInformationClick)
            {
                SystemInformationClick(this, e);
            }

            return;
        }

        /// <summary>
        /// Same steps as OnSystemInformationClick, for the SmartFanAuto button and the
        /// SmartFanAutoClick event.
        /// </summary>
        protected void OnSmartFanAutoClick(object sender, RoutedEventArgs e)
        {
            AppFeatures tmpAppFeature = AppFeatures.SmartFanAuto;
            ToggleButton clickedButton = null;

            clickedButton = (sender as ToggleButton);
            if (null == clickedButton)
            {
                return;
            }

            if (AppFeatureSelection == tmpAppFeature)
            {
                clickedButton.IsChecked = true;
                return;
            }

            AppFeatureSelection = tmpAppFeature;

            if (null != SmartFanAutoClick)
            {
                SmartFanAutoClick(this, e);
            }

            return;
        }

        /// <summary>
        /// Same steps as OnSystemInformationClick, for the SmartFanAdvanced button and the
        /// SmartFanAdvancedClick event.
        /// </summary>
        protected void OnSmartFanAdvancedClick(object sender, RoutedEventArgs e)
        {
            AppFeatures tmpAppFeature = AppFeatures.SmartFanAdvanced;
            ToggleButton clickedButton = null;

            clickedButton = (sender as ToggleButton);
            if (null == clickedButton)
            {
                return;
            }

            if (AppFeatureSelection == tmpAppFeature)
            {
                clickedButton.IsChecked = true;
                return;
            }

            AppFeatureSelection = tmpAppFeature;

            if (null != SmartFanAdvancedClick)
            {
                SmartFanAdvancedClick(this, e);
            }

            return;
        }

        /// <summary>
        /// Same steps as OnSystemInformationClick, for the SystemAlert button and the
        /// SystemAlertClick event.
        /// </summary>
        protected void OnSystemAlertClick(object sender, RoutedEventArgs e)
        {
            AppFeatures tmpAppFeature = AppFeatures.SystemAlert;
            ToggleButton clickedButton = null;

            clickedButton = (sender as ToggleButton);
            if (null == clickedButton)
            {
                return;
            }

            if (AppFeatureSelection == tmpAppFeature)
            {
                clickedButton.IsChecked = true;
                return;
            }

            AppFeatureSelection = tmpAppFeature;

            if (null != SystemAlertClick)
            {
                SystemAlertClick(this, e);
            }

            return;
        }

        /// <summary>
        /// Same steps as OnSystemInformationClick, for the HardwareMonitorRecorder button and the
        /// HardwareMonitorRecorderClick event.
        /// </summary>
        protected void OnHardwareMonitorRecorderClick(object sender, RoutedEventArgs e)
        {
            AppFeatures tmpAppFeature = AppFeatures.HardwareMonitorRecorder;
            ToggleButton clickedButton = null;

            clickedButton = (sender as ToggleButton);
            if (null == clickedButton)
            {
                return;
            }

            if (AppFeatureSelection == tmpAppFeature)
            {
                clickedButton.IsChecked = true;
                return;
            }

            AppFeatureSelection = tmpAppFeature;

            if (null != HardwareMonitorRecorderClick)
            {
                HardwareMonitorRecorderClick(this, e);
            }

            return;
        }

        /// <summary>
        /// Looks up a style key for each of the five buttons from AppFuncButtonConverter and
        /// applies the resource it names. The SystemInformation, SystemAlert and
        /// HardwareMonitorRecorder keys depend only on the product type; the two fan-button keys
        /// also take the fan UI version.
        /// </summary>
        private void ChangeAppFuncButtons(MotherboardProductTypes newMotherboardProductType,
            SmartFanUIVersion newSmartFanUIVersion)
        {
            // The key and style variables are reused for each of the five buttons in turn.
            string tmpButtonResourceKeyword = String.Empty;

            Style tmpNewButtonStyle = null;

            tmpButtonResourceKeyword = AppFuncButtonConverter.GetResourceKeyword(
                AppFeatures.SystemInformation,
                newMotherboardProductType);
            // A null, empty or whitespace key leaves this button's current style in place.
            if (!String.IsNullOrEmpty(tmpButtonResourceKeyword)
                && !String.IsNullOrWhiteSpace(tmpButtonResourceKeyword))
            {
                // TryFindResource returns null rather than throwing when no resource has this key.
                // The cast to Style throws if the resource is some other type, and the exception
                // then reaches the caller.
                tmpNewButtonStyle = (Style)TryFindResource(
                    tmpButtonResourceKeyword);
                // A missing resource keeps the current style. Styles are compared by reference, so
                // the same Style object is not assigned again.
                if ((null != tmpNewButtonStyle)
                    && (systemInfoToggleButton.Style != tmpNewButtonStyle))
                {
                    systemInfoToggleButton.Style = tmpNewButtonStyle;
                }
            }

            // The fan-button keys take the fan UI version as a third argument, so the same product
            // type can map to different styles. HandleOnSmartFanVersionChanged repeats these two
            // lookups when only the version changes.
            tmpButtonResourceKeyword = AppFuncButtonConverter.GetResourceKeyword(
                AppFeatures.SmartFanAuto,
                newMotherboardProductType,
                newSmartFanUIVersion);
            if (!String.IsNullOrEmpty(tmpButtonResourceKeyword)
                && !String.IsNullOrWhiteSpace(tmpButtonResourceKeyword))
            {
                tmpNewButtonStyle = (Style)TryFindResource(
                    tmpButtonResourceKeyword);
                if ((null != tmpNewButtonStyle)
                    && (smartFanAutoToggleButton.Style != tmpNewButtonStyle))
                {
                    smartFanAutoToggleButton.Style = tmpNewButtonStyle;
                }
            }

            tmpButtonResourceKeyword = AppFuncButtonConverter.GetResourceKeyword(
                AppFeatures.SmartFanAdvanced,
                newMotherboardProductType,
                newSmartFanUIVersion);
            if (!String.IsNullOrEmpty(tmpButtonResourceKeyword)
                && !String.IsNullOrWhiteSpace(tmpButtonResourceKeyword))
            {
                tmpNewButtonStyle = (Style)TryFindResource(
                    tmpButtonResourceKeyword);
                if ((null != tmpNewButtonStyle)
                    && (smartFanAdvancedToggleButton.Style != tmpNewButtonStyle))
                {
                    smartFanAdvancedToggleButton.Style = tmpNewButtonStyle;
                }
            }

            tmpButtonResourceKeyword = AppFuncButtonConverter.GetResourceKeyword(
                AppFeatures.SystemAlert,
                newMotherboardProductType);
            if (!String.IsNullOrEmpty(tmpButtonResourceKeyword)
                && !String.IsNullOrWhiteSpace(tmpButtonResourceKeyword))
            {
                tmpNewButtonStyle = (Style)TryFindResource(
                    tmpButtonResourceKeyword);
                if ((null != tmpNewButtonStyle)
                    && (systemAlertToggleButton.Style != tmpNewButtonStyle))
                {
                    systemAlertToggleButton.Style = tmpNewButtonStyle;
                }
            }

            tmpButtonResourceKeyword = AppFuncButtonConverter.GetResourceKeyword(
                AppFeatures.HardwareMonitorRecorder,
                newMotherboardProductType);
            if (!string.IsNullOrEmpty(tmpButtonResourceKeyword)
                && !string.IsNullOrWhiteSpace(tmpButtonResourceKeyword))
            {
                tmpNewButtonStyle = (Style)TryFindResource(
                    tmpButtonResourceKeyword);
                if ((null != tmpNewButtonStyle)
                    && (hardwareMonitorRecorderToggleButton.Style != tmpNewButtonStyle))
                {
                    hardwareMonitorRecorderToggleButton.Style = tmpNewButtonStyle;
                }
            }

            return;
        }

        /// <summary>
        /// The three named product types get a menu background computed from the accent colour;
        /// every other type gets a transparent background. Each call creates a new brush.
        /// </summary>
        private void ChangeAppFuncButtonBackground(
            MotherboardProductTypes newMotherboardProductType,
            GuiAccentColors newGuiAccentColor)
        {
            switch (newMotherboardProductType)
            {
                case MotherboardProductTypes.VisionD_Series:
                case MotherboardProductTypes.AiBook:
                case MotherboardProductTypes.XtremeGaming:

                    // Converts the accent colour, passing 0x66 to GuiSkinInfoConverter.ToColor.
                    // ChangeInsideBorders passes 0xff for the same accent when colouring the split
                    // lines.
                    mainMenuGridBorder.Background = new SolidColorBrush(
                        GuiSkinInfoConverter.ToColor(newGuiAccentColor,
                            0x66));

                    break;

                default:

                    // Reached by every product type not named above, including the default
                    // Vision3DX, and the accent colour is ignored.
                    mainMenuGridBorder.Background = new SolidColorBrush(Colors.Transparent);

                    break;
            }

            return;
        }

        /// <summary>
        /// Sets each button's IsChecked by comparing the feature with that button's own feature, so
        /// at most one button ends up checked. For example SmartFanAdvanced checks only the third
        /// button, while Unknown or any unnamed value unchecks all five.
        /// </summary>
        private void SelectAppFeatureButton(AppFeatures newAppFeature)
        {
            systemInfoToggleButton.IsChecked = (newAppFeature == AppFeatures.SystemInformation);
            smartFanAutoToggleButton.IsChecked = (newAppFeature == AppFeatures.SmartFanAuto);
            smartFanAdvancedToggleButton.IsChecked = (newAppFeature == AppFeatures.SmartFanAdvanced);
            systemAlertToggleButton.IsChecked = (newAppFeature == AppFeatures.SystemAlert);
            hardwareMonitorRecorderToggleButton.IsChecked = (newAppFeature == AppFeatures.HardwareMonitorRecorder);

            return;
        }

        /// <summary>
        /// Shows exactly one of the two border grids. Collapsed removes the hidden grid from
        /// layout, so it takes no space.
        /// </summary>
        private void ChangeTopAndBottomBorders(
            MotherboardProductTypes newMotherboardProductType)
        {
            switch (newMotherboardProductType)
            {
                case MotherboardProductTypes.VisionD_Series:
                case MotherboardProductTypes.AiBook:
                case MotherboardProductTypes.XtremeGaming:

                    // The three named product types show the drop-shadow grid instead of the
                    // no-effect grid.
                    mainMenuNoEffectGrid.Visibility = System.Windows.Visibility.Collapsed;
                    mainMenuDropShadowEffectGrid.Visibility = System.Windows.Visibility.Visible;

                    break;

                default:

                    mainMenuNoEffectGrid.Visibility = System.Windows.Visibility.Visible;
                    mainMenuDropShadowEffectGrid.Visibility = System.Windows.Visibility.Collapsed;

                    break;
            }

            return;
        }

        /// <summary>
        /// Gives all five vertical split lines the same brush and margin, both chosen by the
        /// product type.
        /// </summary>
        private void ChangeInsideBorders(
            MotherboardProductTypes newMotherboardProductType,
            GuiAccentColors newGuiAccentColor)
        {
            SolidColorBrush newColorBrush = null;
            // Every branch of the switch below, including default, assigns this variable, so it is
            // definitely assigned when the lines read it.
            Thickness marginSize;

            switch (newMotherboardProductType)
            {
                case MotherboardProductTypes.VisionD_Series:
                case MotherboardProductTypes.AiBook:
                case MotherboardProductTypes.XtremeGaming:

                    // The three named types take the split-line colour from the accent via
                    // ToMenuBorderColor and keep a bottom margin of 6, so each line stops 6 units
                    // above its bottom edge.
                    newColorBrush = new SolidColorBrush(
                        GuiSkinInfoConverter.ToMenuBorderColor(newGuiAccentColor,
                            0xff));

                    marginSize = new Thickness(0.0, 0.0, 0.0, 6.0);

                    break;

                default:

                    // All other types use a fixed opaque gray with RGB 125, 125, 125 and no
                    // margin, so the accent colour has no effect here.
                    newColorBrush = new SolidColorBrush(Color.FromArgb(0xff, 0x7d, 0x7d, 0x7d));

                    marginSize = new Thickness(0.0);

                    break;
            }

            // The one brush is shared by all five lines, so changing its colour later would
            // recolour every line.
            firstVerticalSplitLine.Background = newColorBrush;
            firstVerticalSplitLine.Margin = new Thickness(
                marginSize.Left,
                marginSize.Top,
                marginSize.Right,
                marginSize.Bottom);

            secondVerticalSplitLine.Background = newColorBrush;
            secondVerticalSplitLine.Margin = new Thickness(
                marginSize.Left,
                marginSize.Top,
                marginSize.Right,
                marginSize.Bottom);

            thirdVerticalSplitLine.Background = newColorBrush;
            thirdVerticalSplitLine.Margin = new Thickness(
                marginSize.Left,
                marginSize.Top,
                marginSize.Right,
                marginSize.Bottom);

            forthVerticalSplitLine.Background = newColorBrush;
            forthVerticalSplitLine.Margin = new Thickness(
                marginSize.Left,
                marginSize.Top,
                marginSize.Right,
                marginSize.Bottom);

            fifthVerticalSplitLine.Background = newColorBrush;
            fifthVerticalSplitLine.Margin = new Thickness(
                marginSize.Left,
                marginSize.Top,
                marginSize.Right,
                marginSize.Bottom);

            return;
        }

        /// <summary>
        /// Re-applies every product-dependent part of the look, reading the current fan UI version
        /// and accent colour from their properties. Each of the four steps writes to its own
        /// elements, so their order does not matter.
        /// </summary>
        private void HandleOnMotherboardProductTypeChanged(
            MotherboardProductTypes newMotherboardProductType)
        {
            // Both initial values are overwritten before use; the property reads below decide the
            // result.
            GuiAccentColors grayMixAccentColor = GuiAccentColors.Blue;
            SmartFanUIVersion usingSmartFanUIVersion = SmartFanUIVersion.Version5;

            usingSmartFanUIVersion = this.SmartFanVersion;

            ChangeAppFuncButtons(newMotherboardProductType, usingSmartFanUIVersion);

            grayMixAccentColor = this.AccentColor;

            ChangeAppFuncButtonBackground(
                newMotherboardProductType,
                grayMixAccentColor);

            ChangeTopAndBottomBorders(newMotherboardProductType);

            ChangeInsideBorders(
                newMotherboardProductType,
                grayMixAccentColor);

            return;
        }

        /// <summary>
        /// Updates only the two parts that use the accent colour: the menu background and the split
        /// lines. Button styles and the border-grid choice depend only on the product type, so they
        /// are left alone.
        /// </summary>
        private void HandleOnAccentColorChanged(GuiAccentColors newGuiAccentColor)
        {
            MotherboardProductTypes usingMotherboardProductType =
                MotherboardProductTypes.Vision3DX;

            // Read at call time. For example, with the default Vision3DX both calls below take
            // their default branches, so the accent change does not alter what is shown.
            usingMotherboardProductType = this.MotherboardProductType;

            ChangeAppFuncButtonBackground(
                usingMotherboardProductType,
                newGuiAccentColor);

            ChangeInsideBorders(
                usingMotherboardProductType,
                newGuiAccentColor);

            return;
        }

        /// <summary>
        /// Called after every real change of AppFeatureSelection, including the ones set by the
        /// click handlers, so it keeps the checked states consistent with the property.
        /// </summary>
        private void HandleOnAppFeatureSelectionChanged(AppFeatures newAppFeature)
        {
            SelectAppFeatureButton(newAppFeature);

            return;
        }

        /// <summary>
        /// Restyles only the two fan buttons, because the other three style keys do not take the
        /// fan UI version. It uses the same lookup and skip rules as ChangeAppFuncButtons, with the
        /// current product type.
        /// </summary>
        private void HandleOnSmartFanVersionChanged(SmartFanUIVersion newSmartFanUIVersion)
        {
            string tmpButtonResourceKeyword = String.Empty;

            Style tmpNewButtonStyle = null;
            MotherboardProductTypes usingMotherboardProducttype =
                MotherboardProductTypes.Vision3DX;

            usingMotherboardProducttype = this.MotherboardProductType;

            tmpButtonResourceKeyword = AppFuncButtonConverter.GetResourceKeyword(
                AppFeatures.SmartFanAuto,
                usingMotherboardProducttype,
                newSmartFanUIVersion);
            if (!String.IsNullOrEmpty(tmpButtonResourceKeyword)
                && !String.IsNullOrWhiteSpace(tmpButtonResourceKeyword))
            {
                tmpNewButtonStyle = (Style)TryFindResource(
                    tmpButtonResourceKeyword);
                if ((null != tmpNewButtonStyle)
                    && (smartFanAutoToggleButton.Style != tmpNewButtonStyle))
                {
                    smartFanAutoToggleButton.Style = tmpNewButtonStyle;
                }
            }

            tmpButtonResourceKeyword = AppFuncButtonConverter.GetResourceKeyword(
                AppFeatures.SmartFanAdvanced,
                usingMotherboardProducttype,
                newSmartFanUIVersion);
            if (!String.IsNullOrEmpty(tmpButtonResourceKeyword)
                && !String.IsNullOrWhiteSpace(tmpButtonResourceKeyword))
            {
                tmpNewButtonStyle = (Style)TryFindResource(
                    tmpButtonResourceKeyword);
                if ((null != tmpNewButtonStyle)
                    && (smartFanAdvancedToggleButton.Style != tmpNewButtonStyle))
                {
                    smartFanAdvancedToggleButton.Style = tmpNewButtonStyle;
                }
            }

            return;
        }

        /// <summary>
        /// WPF calls this whenever the product type value changes. A non-panel owner is ignored.
        /// Any exception, for example from the Style cast, is written to DebugConsole instead of
        /// reaching the property setter, and steps that finished before the failure stay applied.
        /// </summary>
        private static void OnMotherboardProductTypeChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            MainMenuPanel tmpThermalConsole_MainMenuPanel = null;
            MotherboardProductTypes newMotherboardProductType =
                MotherboardProductTypes.Vision3DX;

            tmpThermalConsole_MainMenuPanel = (obj as MainMenuPanel);
            if (null == tmpThermalConsole_MainMenuPanel)
            {
                return;
            }

            try
            {
                newMotherboardProductType = (MotherboardProductTypes)args.NewValue;

                tmpThermalConsole_MainMenuPanel.HandleOnMotherboardProductTypeChanged(
                    newMotherboardProductType);
            }
            catch (Exception exception)
            {
                DebugConsole.WriteLine(exception.ToString());
            }

            return;
        }

        /// <summary>
        /// Same guard and logging as OnMotherboardProductTypeChanged, forwarding the new accent
        /// colour to HandleOnAccentColorChanged.
        /// </summary>
        private static void OnAccentColorChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            MainMenuPanel tmpThermalConsole_MainMenuPanel = null;
            GuiAccentColors newGuiAccentColor = GuiAccentColors.Blue;

            tmpThermalConsole_MainMenuPanel = (obj as MainMenuPanel);
            if (null == tmpThermalConsole_MainMenuPanel)
            {
                return;
            }

            try
            {
                newGuiAccentColor = (GuiAccentColors)args.NewValue;

                tmpThermalConsole_MainMenuPanel.HandleOnAccentColorChanged(
                    newGuiAccentColor);
            }
            catch (Exception exception)
            {
                DebugConsole.WriteLine(exception.ToString());
            }

            return;
        }

        /// <summary>
        /// Same guard and logging as OnMotherboardProductTypeChanged, forwarding the new selection
        /// to HandleOnAppFeatureSelectionChanged.
        /// </summary>
        private static void OnAppFeatureSelectionChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            MainMenuPanel tmpThermalConsole_MainMenuPanel = null;
            // Initial value only; it is replaced by args.NewValue before use.
            AppFeatures newAppFeature = AppFeatures.SystemInformation;

            tmpThermalConsole_MainMenuPanel = (obj as MainMenuPanel);
            if (null == tmpThermalConsole_MainMenuPanel)
            {
                return;
            }

            try
            {
                newAppFeature = (AppFeatures)args.NewValue;

                tmpThermalConsole_MainMenuPanel.HandleOnAppFeatureSelectionChanged(
                    newAppFeature);
            }
            catch (Exception exception)
            {
                DebugConsole.WriteLine(exception.ToString());
            }

            return;
        }

        /// <summary>
        /// Same guard and logging as OnMotherboardProductTypeChanged, forwarding the new fan UI
        /// version to HandleOnSmartFanVersionChanged.
        /// </summary>
        private static void OnSmartFanVersionChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            MainMenuPanel tmpThermalConsole_MainMenuPanel = null;
            SmartFanUIVersion newSmartFanUIVersion = SmartFanUIVersion.Version5;

            tmpThermalConsole_MainMenuPanel = (obj as MainMenuPanel);
            if (null == tmpThermalConsole_MainMenuPanel)
            {
                return;
            }

            try
            {
                newSmartFanUIVersion = (SmartFanUIVersion)args.NewValue;

                tmpThermalConsole_MainMenuPanel.HandleOnSmartFanVersionChanged(
                    newSmartFanUIVersion);
            }
            catch (Exception exception)
            {
                DebugConsole.WriteLine(exception.ToString());
            }

            return;
        }
    }
}
