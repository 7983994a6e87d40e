/*
 * Builds a WPF alert panel that groups sensor settings into titled blocks, one per sensor kind.
 * Each block is a Grid with an icon-and-caption title row above a ListView. Create first runs
 * CreateDynamicGrid, which fills or reuses the caller's per-sensor Grids and ListViews through
 * CreateGrid4ConfigData and places them, with splitline images, on the main grid. Create then runs
 * Arrange, which clears the main grid, rebuilds its rows, columns and splitlines from fixed
 * weights, and re-adds the same sensor grids. Because grids and ListViews pass by ref, any created
 * here flow back to the caller, who then holds the instances Arrange moves. One overload family
 * handles Frequency, Voltage, Temperature and Fan, and the other adds a Power block below Voltage
 * in the left column, with templates, styles and the language provider all looked up on the passed
 * UserControl.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Windows.Data;

using Norrano.UserControls.ControlHelper;
using Norrano.UserControls.Diagnostics;
namespace ThermalConsole.GridControlHelper
{
    /// <summary>
    /// Every grid and ListView this class builds belongs to the caller and is passed in and out by
    /// ref; the class itself keeps only the two fields below.
    /// </summary>
    class SystemAlertGridArea
    {
        public SystemAlertGridArea()
        {
            this.MedianScreenWidth = 1600;
        }
        public int MedianScreenWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Resource key of the XmlDataProvider that CreateGrid4TitleEx looks up on the UserControl
        /// for localised captions; if no resource with this key is reachable, the lookup throws,
        /// the error is logged, and that caption is left blank.
        /// </summary>
        String STR_LANGUAGE_HANDLE_NAME = "languageXmlDataProvider";

        /// <summary>
        /// Runs the two phases in order: CreateDynamicGrid builds the four sensor blocks and adds
        /// them with a default row and column layout, then Arrange replaces that layout with the
        /// weighted one. Both phases add the sensor grids as children of pMainGridArea, and the
        /// clear at the start of the arrange step is what lets the second add succeed. Null sensor
        /// grids or ListViews come back filled in through ref.
        /// </summary>
        public void Create(UserControl mainUserControl, ref Grid pMainGridArea,
                                                        ref Grid pFrequencyGridArea,
                                                        ref ListView pFrequencyListView,
                                                        ref Grid pVoltageGridArea,
                                                        ref ListView pVoltageListView,
                                                        ref Grid pTemperatureGridArea,
                                                        ref ListView pTemperatureListView,
                                                        ref Grid pFanGridArea,
                                                        ref ListView pFanListView)
        {
            // The catch rethrows with a bare throw, so the exception reaches the caller with its
            // original stack trace; nothing is undone, so a failure part way leaves the main grid
            // partly built.
            try
            {
                this.CreateDynamicGrid(mainUserControl, ref pMainGridArea,
                                                    ref pFrequencyGridArea,
                                                    ref pFrequencyListView,                                                   
                                                    ref pVoltageGridArea,
                                                    ref pVoltageListView,
                                                    ref pTemperatureGridArea,
                                                    ref pTemperatureListView,
                                                    ref pFanGridArea,
                                                    ref pFanListView);
                // Arrange is also public on its own, so a caller holding the grids from an earlier
                // Create can reapply the layout; it only moves existing grids and never recreates
                // ListViews or titles.
                Arrange(ref pMainGridArea, ref pFrequencyGridArea, ref pVoltageGridArea, ref pTemperatureGridArea, ref pFanGridArea);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Forwards to ArrangeDynamicGridEx rather than ArrangeDynamicGrid, so callers of this
        /// overload get the second column weight of 10 rather than 8.
        /// </summary>
        public void Arrange(ref Grid pMainGridArea,
                                       ref Grid pFrequencyGridArea,
                                       ref Grid pVoltageGridArea,
                                       ref Grid pTemperatureGridArea,
                                       ref Grid pFanGridArea)
        {
            try
            {
                this.ArrangeDynamicGridEx(ref pMainGridArea, ref pFrequencyGridArea, ref pVoltageGridArea, ref pTemperatureGridArea, ref pFanGridArea);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a two-column title: the Auto column takes the icon's natural width and the star
        /// column takes the rest for the caption. Only the four listed sensor kinds are accepted;
        /// Power or any other value throws IndexOutOfRangeException before any child is added. The
        /// caption is the bare enum name, e.g. Temperature shows "Temperature", with no
        /// localisation, and the icon keeps its image size because no Width or Height is set.
        /// </summary>
        protected void CreateGrid4Title(SensorType4UI type, ref UserControl mainUserControl,out Grid pNewTitleGrid)
        {
            pNewTitleGrid = new Grid();
            ColumnDefinition pFirstColumn = new ColumnDefinition();
            ColumnDefinition pSecondColumn = new ColumnDefinition();

            pFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
            // A star weight of 2 next to a single Auto column changes nothing; the star column
            // simply takes all remaining width.
            pSecondColumn.Width = new GridLength(2, GridUnitType.Star);

            pNewTitleGrid.ColumnDefinitions.Add(pFirstColumn);
            pNewTitleGrid.ColumnDefinitions.Add(pSecondColumn);
            pNewTitleGrid.ShowGridLines = false;

            /* Icon */
            Uri uri;
            Image titleImage;
            /* Text */
            String str;
            TextBlock titleTextBlock;

            switch (type)
            {
                case SensorType4UI.Fan:
                    uri = new Uri("pack://application:,,,/Images/SA_FAN_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();
                    break;
                case SensorType4UI.Temperature:
                    uri = new Uri("pack://application:,,,/Images/SA_TEMP_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();
                    break;
                case SensorType4UI.Voltage:
                    uri = new Uri("pack://application:,,,/Images/SA_VOLTAGE_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();
                    break;
                case SensorType4UI.Frequency:
                    uri = new Uri("pack://application:,,,/Images/SA_FREQUENCY_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }

            titleImage = new Image();
            titleImage.Source = new BitmapImage(uri);
            Grid.SetColumn(titleImage, 0);

            titleTextBlock = new TextBlock();
            titleTextBlock.Text = str;
            // FindResource searches the UserControl, its ancestors and the application resources
            // and throws if Header2TextStyle is not found; this method has no catch, so that
            // reaches the caller.
            titleTextBlock.Style = (System.Windows.Style)mainUserControl.FindResource("Header2TextStyle");
            Grid.SetColumn(titleTextBlock, 1);

            // The image is added before the TextBlock, but the column numbers set above, not the
            // child order, decide where each one appears.
            pNewTitleGrid.Children.Add(titleImage);
            pNewTitleGrid.Children.Add(titleTextBlock);
        }
        /// <summary>
        /// Variant of CreateGrid4Title that CreateGrid4ConfigData uses: it accepts every sensor
        /// kind without throwing, fixes the icon at 30 by 30, and takes the caption from the
        /// language XML when that is loaded, falling back to the enum name.
        /// </summary>
        protected void CreateGrid4TitleEx(SensorType4UI type, ref UserControl mainUserControl, out Grid pNewTitleGrid)
        {
            pNewTitleGrid = new Grid();
            ColumnDefinition pFirstColumn = new ColumnDefinition();//Icon <Image>
            ColumnDefinition pSecondColumn = new ColumnDefinition();//Text <TextBlock>

            pFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
            pSecondColumn.Width = new GridLength(2, GridUnitType.Star);

            pNewTitleGrid.ColumnDefinitions.Add(pFirstColumn);
            pNewTitleGrid.ColumnDefinitions.Add(pSecondColumn);
            pNewTitleGrid.ShowGridLines = false;

            //Icon
            Uri uri;
            Image titleImage;
            //Text
            String str;
            TextBlock titleTextBlock;

            switch (type)
            {
                case SensorType4UI.Fan:
                    uri = new Uri("pack://application:,,,/Images/SA_FAN_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();
                    break;
                case SensorType4UI.Temperature:
                    uri = new Uri("pack://application:,,,/Images/SA_TEMP_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();
                    break;
                case SensorType4UI.Voltage:
                    uri = new Uri("pack://application:,,,/Images/SA_VOLTAGE_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();
                    break;
                case SensorType4UI.Power:
                    uri = new Uri("pack://application:,,,/Images/SA_POWER_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();  
                    break;
                // Frequency has no case of its own and lands here, together with any other value,
                // so it gets this image path; unlike CreateGrid4Title, no value throws.
                default:
                    uri = new Uri("pack://application:,,,/Images/SI_FREQUENCY_ICON.png", UriKind.RelativeOrAbsolute);
                    str = type.ToString();
                    break;
            }

            titleImage = new Image();
            titleImage.Source = new BitmapImage(uri);
            // The fixed size keeps the Auto first column 30 wide whatever pixel size the PNG has,
            // so captions of different sensor blocks start at the same offset.
            titleImage.Height = 30;
            titleImage.Width = 30;
            Grid.SetColumn(titleImage, 0);

            titleTextBlock = new TextBlock();
            // Any failure in this block is caught and logged at Information level. The TextBlock
            // then keeps whatever text it has, which is none if the resource lookup itself failed,
            // and the style and children are still set up below.
            try
            {
                // The cast requires the resource to be an XmlDataProvider; a missing key or a
                // resource of another type throws into the catch.
                var languageXmlDataProvider = (XmlDataProvider)mainUserControl.FindResource(STR_LANGUAGE_HANDLE_NAME);

                // The choice is made once, at creation. With a document present, the text is bound
                // and follows later changes to it. With Document null at this moment, the enum
                // name is written and no binding is set, so a document loaded afterwards leaves
                // this caption unchanged.
                if (languageXmlDataProvider.Document != null)
                {
                    var xmlPathBinding = new Binding();
                    xmlPathBinding.Source = languageXmlDataProvider;
                    // The path is built from the enum name, e.g. Voltage gives
                    // ThermalConsole/SystemAlert/Voltage, so each SensorType4UI name needs a
                    // matching element under SystemAlert in the language XML.
                    xmlPathBinding.XPath = "ThermalConsole/SystemAlert/"
                           + type.ToString();
                    titleTextBlock.SetBinding(TextBlock.TextProperty, xmlPathBinding);
                }
                else
                {
                    titleTextBlock.Text = str;
                }
            }
            catch (Exception e)
            {
                DebugConsole.WriteLine(e.ToString(), System.Diagnostics.EventLogEntryType.Information);
            }


            // The style lookup sits outside the try, so a missing Header2TextStyle throws to the
            // caller instead of being logged.
            titleTextBlock.Style = (Style)mainUserControl.FindResource("Header2TextStyle");
            Grid.SetColumn(titleTextBlock, 1);
            
            pNewTitleGrid.Children.Add(titleImage);
            pNewTitleGrid.Children.Add(titleTextBlock);
        }
        /// <summary>
        /// Fills pNewConfigDataGrid with a two-row block: an Auto-height title from
        /// CreateGrid4TitleEx on top and configDataListView in the star row below. The grid and the
        /// ListView may be null on entry and are then created here and returned through ref. An
        /// existing grid is emptied first, so calling again with the same pair rebuilds the block
        /// rather than stacking a second copy. Items already in the ListView stay, since only its
        /// templates, style and visual settings are replaced.
        /// </summary>
        protected void CreateGrid4ConfigData(SensorType4UI type, ref UserControl mainUserControl, ref ListView configDataListView, ref Grid pNewConfigDataGrid)
        {
            /*
             *  Title -> Image + TextBlock 
             *  ListViewItem -> Data Template
            */

            /*Step1. -->  <Image> + <TextBlock> <-- ******************/
            Grid pNewTitleGrid;
            /**********************************************************/
            int typeValue = 0, typeMaxCount = 0;
            typeValue = (int)type;
            typeMaxCount = Enum.GetNames(typeof(SensorType4UI)).Length;
            // Guards against values cast from an int past the enum: with N names, any value of N
            // or more returns before anything is created, leaving both ref arguments as they came
            // in, possibly null.
            if (typeValue >= typeMaxCount)
            {
                return;
            }

            if (pNewConfigDataGrid == null)
            {
                pNewConfigDataGrid = new Grid();
            }

            // Clearing definitions and children makes the grid reusable; without it, a second call
            // would add two more rows plus a second title and list. Clearing Children also
            // detaches the ListView from this grid so it can be added again below, since a WPF
            // element may have only one parent panel.
            if (pNewConfigDataGrid.ColumnDefinitions.Count > 0)
            {
                pNewConfigDataGrid.ColumnDefinitions.Clear();
            }

            if (pNewConfigDataGrid.RowDefinitions.Count > 0)
            {
                pNewConfigDataGrid.RowDefinitions.Clear();
            }

            if (pNewConfigDataGrid.Children.Count > 0)
            {
                pNewConfigDataGrid.Children.Clear();
            }

            // A transparent brush, unlike a null background, makes the grid's empty area
            // hit-testable for the mouse.
            pNewConfigDataGrid.Background = new SolidColorBrush(Colors.Transparent);
            /******* Title + ListView *************************************************************/
            /********** Step2 ==> +Image  + +TextBlock + ************/
            RowDefinition row1 = new RowDefinition();
            RowDefinition row2 = new RowDefinition();
            // Row 0 sizes to the title's height, and row 1 takes all remaining height, so the list
            // grows with the block.
            row1.Height = new GridLength(1, GridUnitType.Auto);
            row2.Height = new GridLength(1, GridUnitType.Star);

            pNewConfigDataGrid.RowDefinitions.Add(row1);
            pNewConfigDataGrid.RowDefinitions.Add(row2);
            /******* ListView Begin ************************************************************/
            /*Step3.  <ListViewItem><ListView>                     */
            if (configDataListView == null)
            {
                configDataListView = new ListView();
            }

            // Voltage, Frequency and Power share AlertProbeListViewItemTemplateEx2, while
            // Temperature and Fan share AlertProbeListViewItemTemplateEx3; the items panel and
            // container style are the same for all five. Any other value that passed the guard
            // keeps whatever template and panel the ListView already had.
            switch (type)
            {
                case SensorType4UI.Voltage:
                case SensorType4UI.Frequency:
                case SensorType4UI.Power:
                    configDataListView.ItemTemplate = (DataTemplate)mainUserControl.FindResource("AlertProbeListViewItemTemplateEx2");
                    configDataListView.ItemsPanel = (ItemsPanelTemplate)mainUserControl.FindResource("AlertProbeItemsPanelTemplate");
                    configDataListView.ItemContainerStyle = (Style)mainUserControl.FindResource("NoHighlight4ListViewItemStyle");
                    break;
                case SensorType4UI.Temperature:
                case SensorType4UI.Fan:
                    configDataListView.ItemTemplate = (DataTemplate)mainUserControl.FindResource("AlertProbeListViewItemTemplateEx3");
                    configDataListView.ItemsPanel = (ItemsPanelTemplate)mainUserControl.FindResource("AlertProbeItemsPanelTemplate");
                    configDataListView.ItemContainerStyle = (Style)mainUserControl.FindResource("NoHighlight4ListViewItemStyle");
                    break;
                default:
                    break;
            }

            // These settings apply whatever the type, and each lookup throws if its resource is
            // missing, leaving the grid with its two rows but no children.
            configDataListView.Template = (ControlTemplate)mainUserControl.FindResource("ListViewTemplate");
            configDataListView.Background = new SolidColorBrush(Colors.Transparent);
            configDataListView.SelectionMode = SelectionMode.Single;
            // The row is an attached value stored on the ListView itself, so it still holds when
            // the ListView is re-added on a later call.
            Grid.SetRow(configDataListView, 1);
            /********** Step4  +ListView+ ****************************/
            CreateGrid4TitleEx(type, ref mainUserControl, out pNewTitleGrid);
            Grid.SetRow(pNewTitleGrid, 0);
            pNewConfigDataGrid.Children.Add(pNewTitleGrid);
            pNewConfigDataGrid.Children.Add(configDataListView);
        }

        /// <summary>
        /// Does the first, unweighted layout of the four-sensor panel: row and column definitions
        /// from GridAreaFunctions, one vertical and one horizontal splitline, and the four sensor
        /// blocks in the corners. Blocks sit at rows and columns 0 and 2 with the splitlines in row
        /// and column 1, so the definitions must supply those indices. Nothing is cleared first, so
        /// the main grid must not already hold these sensor grids, as adding a child that already
        /// has a parent throws.
        /// </summary>
        private void CreateDynamicGrid(UserControl mainUserControl, ref Grid pMainGridArea,
                                                    ref Grid pFrequencyGridArea,
                                                    ref ListView pFrequencyListView,
                                                    ref Grid pVoltageGridArea,
                                                    ref ListView pVoltageListView,
                                                    ref Grid pTemperatureGridArea,
                                                    ref ListView pTemperatureListView,
                                                    ref Grid pFanGridArea,
                                                    ref ListView pFanListView)
        {
            try
            {
                /***Step1.Config the main-grid Row&Column definition ***/
                GridAreaFunctions.DefineRows(2, true, ref pMainGridArea);
                // Counts are passed here, not weights; Create replaces whatever this builds with
                // the weighted definitions from Arrange straight after.
                GridAreaFunctions.DefineColumns(2, true, ref  pMainGridArea);
                Image vVSplit;
                GridAreaFunctions.CreateSplitline(true, out vVSplit);
                Grid.SetRow(vVSplit, 0);
                Grid.SetColumn(vVSplit, 1);
                // A span of 3 reaches from row 0 across the split row to row 2, so the vertical
                // line runs beside both blocks in each column.
                Grid.SetRowSpan(vVSplit, 3);

                Image hFHSplit;
                GridAreaFunctions.CreateSplitline(false, out hFHSplit);
                Grid.SetRow(hFHSplit, 1);
                Grid.SetColumn(hFHSplit, 0);
                // A span of 3 covers columns 0 to 2, so the horizontal line crosses both sensor
                // columns and the vertical split.
                Grid.SetColumnSpan(hFHSplit, 3);
                /*** Step2.Create every subSensor group for with different grid ***/
                /*Frequency*/
                CreateGrid4ConfigData(SensorType4UI.Frequency, ref mainUserControl, ref pFrequencyListView, ref pFrequencyGridArea);
                Grid.SetRow(pFrequencyGridArea, 0);
                Grid.SetColumn(pFrequencyGridArea, 0);
                /*Voltage*/
                CreateGrid4ConfigData(SensorType4UI.Voltage, ref mainUserControl, ref pVoltageListView, ref pVoltageGridArea);
                Grid.SetRow(pVoltageGridArea, 2);
                Grid.SetColumn(pVoltageGridArea, 0);
                /*Temperature*/
                CreateGrid4ConfigData(SensorType4UI.Temperature, ref mainUserControl, ref pTemperatureListView, ref pTemperatureGridArea);
                Grid.SetRow(pTemperatureGridArea, 0);
                Grid.SetColumn(pTemperatureGridArea, 2);
                /*Fan*/
                CreateGrid4ConfigData(SensorType4UI.Fan, ref mainUserControl, ref pFanListView, ref pFanGridArea);
                Grid.SetRow(pFanGridArea, 2);
                Grid.SetColumn(pFanGridArea, 2);
                /*Step3. Add every grid into main-grid*/
                pMainGridArea.Children.Add(vVSplit);
                pMainGridArea.Children.Add(hFHSplit);
                pMainGridArea.Children.Add(pFrequencyGridArea);
                pMainGridArea.Children.Add(pVoltageGridArea);
                pMainGridArea.Children.Add(pTemperatureGridArea);
                pMainGridArea.Children.Add(pFanGridArea);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the four-sensor layout around existing sensor grids, with row weights 2 and 4
        /// and column weights 6 and 8; it differs from ArrangeDynamicGridEx only in that second
        /// column weight. A null main grid returns at once, while the sensor grids must be non-null
        /// because Grid.SetRow throws on a null element.
        /// </summary>
        private void ArrangeDynamicGrid(ref Grid pMainGridArea,
                                    ref Grid pFrequencyGridArea,
                                    ref Grid pVoltageGridArea,
                                    ref Grid pTemperatureGridArea,
                                    ref Grid pFanGridArea)
        {
            if (pMainGridArea == null) { return; }
            /****[init main-grid] ***/
            if (pMainGridArea.Children.Count > 0)
            {
                // Clearing first detaches the sensor grids added by CreateDynamicGrid or an
                // earlier arrange, so they can be added again below; it also drops the old
                // splitline images, which are made anew here.
                pMainGridArea.Children.Clear();
            }

            if (pMainGridArea.RowDefinitions.Count > 0)
            {
                pMainGridArea.RowDefinitions.Clear();
            }

            if (pMainGridArea.ColumnDefinitions.Count > 0)
            {
                pMainGridArea.ColumnDefinitions.Clear();
            }

            try
            {
                /***Step1.Config the main-grid Row&Column definition ***/
                GridAreaFunctions.DefineRows(new List<double>() { 2, 4 }, true, ref pMainGridArea);
                // There are two weights each for rows and columns while the children below use
                // indices 0 to 2, so weights and indices need to change together with the way
                // GridAreaFunctions lays out these definitions.
                GridAreaFunctions.DefineColumns(new List<double>() { 6, 8 }, true, ref  pMainGridArea);
                Image vVSplit;
                GridAreaFunctions.CreateSplitline(true, out vVSplit);
                Grid.SetRow(vVSplit, 0);
                Grid.SetColumn(vVSplit, 1);
                Grid.SetRowSpan(vVSplit, 3);

                Image hFHSplit;
                GridAreaFunctions.CreateSplitline(false, out hFHSplit);
                Grid.SetRow(hFHSplit, 1);
                Grid.SetColumn(hFHSplit, 0);
                Grid.SetColumnSpan(hFHSplit, 3);
                /*** Step2.Create every subSensor group for with different grid ***/
                /*Frequency*/
                Grid.SetRow(pFrequencyGridArea, 0);
                Grid.SetColumn(pFrequencyGridArea, 0);
                /*Voltage*/
                Grid.SetRow(pVoltageGridArea, 2);
                Grid.SetColumn(pVoltageGridArea, 0);
                /*Temperature*/
                Grid.SetRow(pTemperatureGridArea, 0);
                Grid.SetColumn(pTemperatureGridArea, 2);
                /*Fan*/
                Grid.SetRow(pFanGridArea, 2);
                Grid.SetColumn(pFanGridArea, 2);
                /*Step3. Add every grid into main-grid*/
                pMainGridArea.Children.Add(vVSplit);
                pMainGridArea.Children.Add(hFHSplit);
                pMainGridArea.Children.Add(pFrequencyGridArea);
                pMainGridArea.Children.Add(pVoltageGridArea);
                pMainGridArea.Children.Add(pTemperatureGridArea);
                pMainGridArea.Children.Add(pFanGridArea);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Same steps as ArrangeDynamicGrid but with a second column weight of 10 instead of 8;
        /// this is the variant that the public four-sensor Arrange calls.
        /// </summary>
        private void ArrangeDynamicGridEx(ref Grid pMainGridArea,
                                                   ref Grid pFrequencyGridArea,
                                                   ref Grid pVoltageGridArea,
                                                   ref Grid pTemperatureGridArea,
                                                   ref Grid pFanGridArea)
        {
            // A null main grid makes Arrange a silent no-op; the sensor grids get no such check.
            if (pMainGridArea == null) { return; }
            /****[init main-grid] ***/
            if (pMainGridArea.Children.Count > 0)
            {
                pMainGridArea.Children.Clear();
            }

            if (pMainGridArea.RowDefinitions.Count > 0)
            {
                pMainGridArea.RowDefinitions.Clear();
            }

            if (pMainGridArea.ColumnDefinitions.Count > 0)
            {
                pMainGridArea.ColumnDefinitions.Clear();
            }

            try
            {
                /***Step1.Config the main-grid Row&Column definition ***/
                GridAreaFunctions.DefineRows(new List<double>() { 2, 4 }, true, ref pMainGridArea);
                // This weight list is the only difference from ArrangeDynamicGrid.
                GridAreaFunctions.DefineColumns(new List<double>() { 6, 10 }, true, ref  pMainGridArea);
                Image vVSplit;
                GridAreaFunctions.CreateSplitline(true, out vVSplit);
                Grid.SetRow(vVSplit, 0);
                Grid.SetColumn(vVSplit, 1);
                Grid.SetRowSpan(vVSplit, 3);

                Image hFHSplit;
                GridAreaFunctions.CreateSplitline(false, out hFHSplit);
                Grid.SetRow(hFHSplit, 1);
                Grid.SetColumn(hFHSplit, 0);
                Grid.SetColumnSpan(hFHSplit, 3);
                /*** Step2.Create every subSensor group for with different grid ***/
                /*Frequency*/
                Grid.SetRow(pFrequencyGridArea, 0);
                Grid.SetColumn(pFrequencyGridArea, 0);
                /*Voltage*/
                Grid.SetRow(pVoltageGridArea, 2);
                Grid.SetColumn(pVoltageGridArea, 0);
                /*Temperature*/
                Grid.SetRow(pTemperatureGridArea, 0);
                Grid.SetColumn(pTemperatureGridArea, 2);
                /*Fan*/
                Grid.SetRow(pFanGridArea, 2);
                Grid.SetColumn(pFanGridArea, 2);
                /*Step3. Add every grid into main-grid*/
                pMainGridArea.Children.Add(vVSplit);
                pMainGridArea.Children.Add(hFHSplit);
                pMainGridArea.Children.Add(pFrequencyGridArea);
                pMainGridArea.Children.Add(pVoltageGridArea);
                pMainGridArea.Children.Add(pTemperatureGridArea);
                pMainGridArea.Children.Add(pFanGridArea);
            }
            catch
            {
                throw;
            }
        }
        /* Overload with an additional power sensor group */
        public void Create(UserControl mainUserControl, ref Grid pMainGridArea,
                                                        ref Grid pFrequencyGridArea,
                                                        ref ListView pFrequencyListView,
                                                        ref Grid pVoltageGridArea,
                                                        ref ListView pVoltageListView,
                                                        ref Grid pPowerGridArea,
                                                        ref ListView pPowerListView,
                                                        ref Grid pTemperatureGridArea,
                                                        ref ListView pTemperatureListView,
                                                        ref Grid pFanGridArea,
                                                        ref ListView pFanListView)
        {
            try
            {
                // The six-sensor path mirrors the four-sensor one: the Power block goes into the
                // left column below Voltage, and pPowerGridArea and pPowerListView come back
                // through ref like the others.
                this.CreateDynamicGrid(mainUserControl, ref pMainGridArea,
                                                    ref pFrequencyGridArea,
                                                    ref pFrequencyListView,
                                                    ref pVoltageGridArea,
                                                    ref pVoltageListView,
                                                    ref pPowerGridArea,
                                                    ref pPowerListView,
                                                    ref pTemperatureGridArea,
                                                    ref pTemperatureListView,
                                                    ref pFanGridArea,
                                                    ref pFanListView);
                // The six-grid Arrange is chosen by argument count; it rebuilds the three-band
                // left column, including the Power splitline.
                Arrange(ref pMainGridArea, ref pFrequencyGridArea, ref pVoltageGridArea,ref pPowerGridArea, ref pTemperatureGridArea, ref pFanGridArea);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Forwards to the six-grid ArrangeDynamicGridEx; the Power grid must be passed in the same
        /// position Create used, between Voltage and Temperature.
        /// </summary>
        public void Arrange(ref Grid pMainGridArea,
                                       ref Grid pFrequencyGridArea,                                       
                                       ref Grid pVoltageGridArea,
                                       ref Grid pPowerGridArea,
                                       ref Grid pTemperatureGridArea,
                                       ref Grid pFanGridArea)
        {
            try
            {
                this.ArrangeDynamicGridEx(ref pMainGridArea, ref pFrequencyGridArea, ref pVoltageGridArea,ref pPowerGridArea, ref pTemperatureGridArea, ref pFanGridArea);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Lays out the six-sensor panel: Frequency at row 0, Voltage at row 2 and Power at row 4
        /// in the left column, with splitlines in rows 1 and 3. The right column holds Temperature
        /// at row 0 and Fan at row 2, and Fan spans rows 2 to 4. As in the four-sensor version,
        /// nothing is cleared first.
        /// </summary>
        private void CreateDynamicGrid(UserControl mainUserControl, ref Grid pMainGridArea,
                                                    ref Grid pFrequencyGridArea,
                                                    ref ListView pFrequencyListView,
                                                    ref Grid pVoltageGridArea,
                                                    ref ListView pVoltageListView,
                                                    ref Grid pPowerGridArea,
                                                    ref ListView pPowerListView,
                                                    ref Grid pTemperatureGridArea,
                                                    ref ListView pTemperatureListView,
                                                    ref Grid pFanGridArea,
                                                    ref ListView pFanListView)
        {
            try
            {
                /***Step1.Config the main-grid Row&Column definition ***/
                GridAreaFunctions.DefineRows(3, true, ref pMainGridArea);
                GridAreaFunctions.DefineColumns(2, true, ref  pMainGridArea);
                Image vVSplit;
                GridAreaFunctions.CreateSplitline(true, out vVSplit);
                Grid.SetRow(vVSplit, 0);
                Grid.SetColumn(vVSplit, 1);
                // A span of 5 covers rows 0 to 4, the three left blocks and the two split rows, so
                // the vertical line runs the full height.
                Grid.SetRowSpan(vVSplit, 5);

                Image hFHSplit;
                GridAreaFunctions.CreateSplitline(false, out hFHSplit);
                Grid.SetRow(hFHSplit, 1);
                Grid.SetColumn(hFHSplit, 0);
                Grid.SetColumnSpan(hFHSplit, 3);

                /*Power horizontal splitline*/
                Image hPHSplit;
                // This second horizontal line gets no column span, so it sits only in column 0
                // between Voltage and Power and does not cross into the right column where Fan
                // continues.
                GridAreaFunctions.CreateSplitline(false, out hPHSplit);
                Grid.SetRow(hPHSplit, 3);
                Grid.SetColumn(hPHSplit, 0);
                /*** Step2.Create every subSensor group for with different grid ***/
                /*Frequency*/
                CreateGrid4ConfigData(SensorType4UI.Frequency, ref mainUserControl, ref pFrequencyListView, ref pFrequencyGridArea);
                Grid.SetRow(pFrequencyGridArea, 0);
                Grid.SetColumn(pFrequencyGridArea, 0);
                /*Voltage*/
                CreateGrid4ConfigData(SensorType4UI.Voltage, ref mainUserControl, ref pVoltageListView, ref pVoltageGridArea);
                Grid.SetRow(pVoltageGridArea, 2);
                Grid.SetColumn(pVoltageGridArea, 0);

                /*Power*/
                CreateGrid4ConfigData(SensorType4UI.Power, ref mainUserControl, ref pPowerListView, ref pPowerGridArea);
                Grid.SetRow(pPowerGridArea, 4);
                Grid.SetColumn(pPowerGridArea, 0);

                /*Temperature*/
                CreateGrid4ConfigData(SensorType4UI.Temperature, ref mainUserControl, ref pTemperatureListView, ref pTemperatureGridArea);
                Grid.SetRow(pTemperatureGridArea, 0);
                Grid.SetColumn(pTemperatureGridArea, 2);
                /*Fan*/
                CreateGrid4ConfigData(SensorType4UI.Fan, ref mainUserControl, ref pFanListView, ref pFanGridArea);
                Grid.SetRow(pFanGridArea, 2);
                Grid.SetColumn(pFanGridArea, 2);

                // Fan spans rows 2 to 4, filling the right column beside both Voltage and Power.
                // The span is an attached value on the Fan grid and survives the clear in
                // ArrangeDynamicGridEx, which does not set it; a Fan grid placed only by that
                // method keeps the default span of 1.
                Grid.SetRowSpan(pFanGridArea, 3);

                /*Step3. Add every grid into main-grid*/
                pMainGridArea.Children.Add(vVSplit);
                pMainGridArea.Children.Add(hFHSplit);
                pMainGridArea.Children.Add(hPHSplit);
                pMainGridArea.Children.Add(pFrequencyGridArea);
                pMainGridArea.Children.Add(pVoltageGridArea);
                pMainGridArea.Children.Add(pPowerGridArea);
                pMainGridArea.Children.Add(pTemperatureGridArea);
                pMainGridArea.Children.Add(pFanGridArea);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Rebuilds the six-sensor layout with row weights 4, 6 and 3 and column weights 6 and 10.
        /// It recreates all three splitlines and re-adds the five sensor grids at the positions
        /// CreateDynamicGrid used, after the same null check and clearing as the four-sensor
        /// version.
        /// </summary>
        private void ArrangeDynamicGridEx(ref Grid pMainGridArea,
                                                   ref Grid pFrequencyGridArea,
                                                   ref Grid pVoltageGridArea,
                                                   ref Grid pPowerGridArea,
                                                   ref Grid pTemperatureGridArea,
                                                   ref Grid pFanGridArea)
        {
            if (pMainGridArea == null) { return; }
            /****[init main-grid] ***/
            if (pMainGridArea.Children.Count > 0)
            {
                pMainGridArea.Children.Clear();
            }

            if (pMainGridArea.RowDefinitions.Count > 0)
            {
                pMainGridArea.RowDefinitions.Clear();
            }

            if (pMainGridArea.ColumnDefinitions.Count > 0)
            {
                pMainGridArea.ColumnDefinitions.Clear();
            }

            try
            {
                /***Step1.Config the main-grid Row&Column definition ***/
                GridAreaFunctions.DefineRows(new List<double>() { 4, 6, 3 }, true, ref pMainGridArea);
                GridAreaFunctions.DefineColumns(new List<double>() { 6, 10 }, true, ref  pMainGridArea);
                Image vVSplit;
                GridAreaFunctions.CreateSplitline(true, out vVSplit);
                Grid.SetRow(vVSplit, 0);
                Grid.SetColumn(vVSplit, 1);
                // Row span 5 matches the one set in CreateDynamicGrid, keeping the vertical line
                // beside all three left blocks.
                Grid.SetRowSpan(vVSplit, 5);

                Image hFHSplit;
                GridAreaFunctions.CreateSplitline(false, out hFHSplit);
                Grid.SetRow(hFHSplit, 1);
                Grid.SetColumn(hFHSplit, 0);
                Grid.SetColumnSpan(hFHSplit, 3);

                /*Power horizontal splitline*/
                Image hPHSplit;
                GridAreaFunctions.CreateSplitline(false, out hPHSplit);
                Grid.SetRow(hPHSplit, 3);
                Grid.SetColumn(hPHSplit, 0);
                /*** Step2.Create every subSensor group for with different grid ***/
                /*Frequency*/
                Grid.SetRow(pFrequencyGridArea, 0);
                Grid.SetColumn(pFrequencyGridArea, 0);
                /*Voltage*/
                Grid.SetRow(pVoltageGridArea, 2);
                Grid.SetColumn(pVoltageGridArea, 0);

                /*Power*/
                Grid.SetRow(pPowerGridArea, 4);
                Grid.SetColumn(pPowerGridArea, 0);

                /*Temperature*/
                Grid.SetRow(pTemperatureGridArea, 0);
                Grid.SetColumn(pTemperatureGridArea, 2);
                /*Fan*/
                Grid.SetRow(pFanGridArea, 2);
                Grid.SetColumn(pFanGridArea, 2);

                /*Step3. Add every grid into main-grid*/
                pMainGridArea.Children.Add(vVSplit);
                pMainGridArea.Children.Add(hFHSplit);
                pMainGridArea.Children.Add(hPHSplit);
                pMainGridArea.Children.Add(pFrequencyGridArea);
                pMainGridArea.Children.Add(pVoltageGridArea);
                pMainGridArea.Children.Add(pPowerGridArea);
                pMainGridArea.Children.Add(pTemperatureGridArea);
                pMainGridArea.Children.Add(pFanGridArea);
            }
            catch
            {
                throw;
            }
        }
    }
}
