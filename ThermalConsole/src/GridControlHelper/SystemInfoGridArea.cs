/*
 * Builds and lays out the WPF grids of a system information panel: title headers with per-category
 * icons, list-backed configuration sections, a clock area, and a main grid that holds four section
 * grids. Callers first obtain section grids through CreateClock and CreateGrid4ConfigData. They
 * then hand all four to one of the ArrangeDynamicGrid variants, which clears the main grid's
 * children and re-adds the sections, either as a two-by-two block with separator images or as one
 * row. Styles and templates are looked up on the supplied user control, so its resources must
 * define every key used here. Track sizing and separator images come from GridAreaFunctions.
 */
using System;
using System.Collections.Generic;

using System.Windows.Controls;
using System.Windows;

using MahApps.Metro.Controls;
using Norrano.UserControls.ControlHelper;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Norrano.EnvironmentControl.Mainboard;


namespace ThermalConsole.GridControlHelper
{
	/// <summary>
	/// Sensor categories for the UI; values count up from None = 0, so Voltage is 1 and Power is 6.
	/// Inserting a member in the middle renumbers every later member, which matters wherever the
	/// integer value is stored or compared.
	/// </summary>
	public enum SensorType4UI
	{
		None = 0,
		Voltage,
		Frequency,
		Temperature,
		Fan,
		Control,
		Power
	}

	/// <summary>
	/// Holds no state other than MedianScreenWidth; every method works only on the controls passed
	/// in. Grids are passed by ref so that a method that creates a grid when given null hands the
	/// new instance back to the caller.
	/// </summary>
	class SystemInfoGridArea
	{
		#region Constructors
		public SystemInfoGridArea()
		{
			MedianScreenWidth = 1600;
		}		
		#endregion

		#region Properties
		public Int32 MedianScreenWidth { get; set; }
		#endregion

		#region Operation Method
		/// <summary>
		/// Entry point for the clock section; it forwards to CreateGrid4Clock, so pMainGridArea may
		/// be null on entry and is non-null afterwards unless DefineCellGrid throws.
		/// </summary>
		public void CreateClock(System.Windows.Controls.UserControl mainUserControl, ref System.Windows.Controls.Grid pMainGridArea, out System.Windows.Controls.TextBlock ptxtCpuFrequencyTitle, out System.Windows.Controls.TextBlock ptxtCpuFrequencyValue, out System.Windows.Controls.TextBlock ptxtBclkFrequencyTitle, out System.Windows.Controls.TextBlock ptxtBclkFrequencyValue, out System.Windows.Controls.TextBlock ptxtMultiplierTitle, out System.Windows.Controls.TextBlock ptxtMultiplierValue, out System.Windows.Controls.TextBlock ptxtDDRTitle, out System.Windows.Controls.TextBlock ptxtDDRValue)
		{
			CreateGrid4Clock(mainUserControl, ref pMainGridArea, out ptxtCpuFrequencyTitle, out ptxtCpuFrequencyValue, out ptxtBclkFrequencyTitle, out ptxtBclkFrequencyValue, out ptxtMultiplierTitle, out ptxtMultiplierValue, out ptxtDDRTitle, out ptxtDDRValue);
		}

		/// <summary>
		/// Default arrangement: forwards to the two-by-two layout of ArrangeDynamicGrid rather than
		/// to the two- or four-column variants.
		/// </summary>
		public void Arrange(ref System.Windows.Controls.Grid pMainGridArea, ref System.Windows.Controls.Grid pClockGridArea, ref System.Windows.Controls.Grid pProcessorGridArea, ref System.Windows.Controls.Grid pMotherboardGridArea, ref System.Windows.Controls.Grid pMemoryGridArea)
		{
			ArrangeDynamicGrid(ref pMainGridArea, ref pClockGridArea, ref pProcessorGridArea, ref pMotherboardGridArea, ref pMemoryGridArea);
		}

		/// <summary>
		/// Builds a fresh two-column header: column 0 is Auto-sized to fit the icon, and column 1
		/// is a star column that takes the remaining width for the caption. Only Frequency, DDR,
		/// Motherboard and Processor have icons; any other SystemInformationType throws
		/// IndexOutOfRangeException before any child is added. The caption is the enum member name,
		/// so DDR shows as "DDR".
		/// </summary>
		protected void CreateGrid4Title(SystemInformationType type, ref System.Windows.Controls.UserControl mainUserControl, out System.Windows.Controls.Grid pNewTitleGrid)
		{
			pNewTitleGrid = new System.Windows.Controls.Grid();
			ColumnDefinition col = new ColumnDefinition();
			ColumnDefinition col2 = new ColumnDefinition();
			col.Width = new GridLength(1, GridUnitType.Auto);
			col2.Width = new GridLength(2, GridUnitType.Star);
			pNewTitleGrid.ColumnDefinitions.Add(col);
			pNewTitleGrid.ColumnDefinitions.Add(col2);
			pNewTitleGrid.ShowGridLines = false;
			Uri uri;
			// Icons are pack URIs, so the PNGs must be built into the application as resources
			// under Images.
			switch (type)
			{
				case Norrano.EnvironmentControl.Mainboard.SystemInformationType.Frequency:
					{
						uri = new Uri("pack://application:,,,/Images/SI_FREQUENCY_ICON.png", UriKind.RelativeOrAbsolute);
						break;
					}
				case Norrano.EnvironmentControl.Mainboard.SystemInformationType.DDR:
					{
						uri = new Uri("pack://application:,,,/Images/SI_DDR_ICON.png", UriKind.RelativeOrAbsolute);
						break;
					}
				case Norrano.EnvironmentControl.Mainboard.SystemInformationType.Motherboard:
					{
						uri = new Uri("pack://application:,,,/Images/SI_MB_ICON.png", UriKind.RelativeOrAbsolute);
						break;
					}
				case Norrano.EnvironmentControl.Mainboard.SystemInformationType.Processor:
					{
						uri = new Uri("pack://application:,,,/Images/SI_PROCESSOR_ICON.png", UriKind.RelativeOrAbsolute);
						break;
					}
				default:
					throw new IndexOutOfRangeException();
			}
			System.Windows.Controls.Image si_icon = new System.Windows.Controls.Image();
			si_icon.Source = new BitmapImage(uri);
			System.Windows.Controls.Grid.SetColumn(si_icon, 0);
			System.Windows.Controls.TextBlock si_text = new TextBlock();
			si_text.Text = type.ToString();
			// FindResource searches the control's resource chain and throws if the key is missing,
			// so Header2TextStyle must be reachable from mainUserControl.
			si_text.Style = (Style)mainUserControl.FindResource("Header2TextStyle");
			System.Windows.Controls.Grid.SetColumn(si_text, 1);
			// Each child's position comes from the attached Grid.Column value set above, not from
			// the order in which it is added.
			pNewTitleGrid.Children.Add(si_icon);
			pNewTitleGrid.Children.Add(si_text);
		}

		/// <summary>
		/// Reuses the grid and list view passed in if they exist, or creates them if they are null.
		/// Existing row and column definitions are cleared first, so calling it again does not add
		/// more rows. Row 0 (auto height) holds the title and row 1 (star) holds the list. Existing
		/// children are cleared as well, so calling it again on the same grid does not add
		/// duplicates.
		/// </summary>
		protected void CreateGrid4ConfigData(SystemInformationType type, ref System.Windows.Controls.UserControl mainUserControl, ref System.Windows.Controls.ListView configDataListView, ref System.Windows.Controls.Grid pNewConfigDataGrid)
		{
			if (pNewConfigDataGrid == null)
			{
				pNewConfigDataGrid = new System.Windows.Controls.Grid();
			}

			if (pNewConfigDataGrid.ColumnDefinitions.Count > 0)
			{
				pNewConfigDataGrid.ColumnDefinitions.Clear();
			}
			if (pNewConfigDataGrid.RowDefinitions.Count > 0)
			{
				pNewConfigDataGrid.RowDefinitions.Clear();
			}
			pNewConfigDataGrid.Children.Clear();

			pNewConfigDataGrid.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

			System.Windows.Controls.RowDefinition rowHeader = new System.Windows.Controls.RowDefinition();
			System.Windows.Controls.RowDefinition rowConfigData = new System.Windows.Controls.RowDefinition();
			rowHeader.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto);
			rowConfigData.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
			pNewConfigDataGrid.RowDefinitions.Add(rowHeader);
			pNewConfigDataGrid.RowDefinitions.Add(rowConfigData);

			if (configDataListView == null)
			{
				configDataListView = new System.Windows.Controls.ListView();
			}
			// All four lookups use FindResource, so the keys ListViewTemplate,
			// PerfTuneListViewItemTemplate, PerfTuneItemsPanelTemplateEx and
			// PhaseListViewItemStyle must resolve from mainUserControl or the call throws. They
			// are assigned even on a reused list view, replacing whatever templates it had.
			configDataListView.Template = (ControlTemplate)mainUserControl.FindResource("ListViewTemplate");
			configDataListView.ItemTemplate = (System.Windows.DataTemplate)mainUserControl.FindResource("PerfTuneListViewItemTemplate");
			configDataListView.ItemsPanel = (System.Windows.Controls.ItemsPanelTemplate)mainUserControl.FindResource("PerfTuneItemsPanelTemplateEx");
			configDataListView.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
			configDataListView.SelectionMode = System.Windows.Controls.SelectionMode.Single;
			configDataListView.ItemContainerStyle = (System.Windows.Style)mainUserControl.FindResource("PhaseListViewItemStyle");
			System.Windows.Controls.Grid.SetRow(configDataListView, 1);

			Grid pGridOfTitle;
			// A new title grid is built on every call. An unsupported type throws here, after the
			// grid has already been cleared and given its two rows, so the caller is left with a
			// grid that has no children.
			CreateGrid4Title(type, ref mainUserControl, out pGridOfTitle);
			System.Windows.Controls.Grid.SetRow(pGridOfTitle, 0);

			pNewConfigDataGrid.Children.Add(pGridOfTitle);
			// WPF allows an element only one parent, so the list view must not still sit in
			// another panel. Re-adding it to this same grid works because the children were
			// cleared above.
			pNewConfigDataGrid.Children.Add(configDataListView);
		}

		/// <summary>
		/// Prepares the clock grid: it creates the grid when null and drops its old row and column
		/// definitions before DefineCellGrid sets new ones. Existing children are left in place.
		/// </summary>
		private void CreateGrid4Clock(System.Windows.Controls.UserControl mainUserControl, ref System.Windows.Controls.Grid pMainGridArea, out System.Windows.Controls.TextBlock ptxtCpuFrequencyTitle, out System.Windows.Controls.TextBlock ptxtCpuFrequencyValue, out System.Windows.Controls.TextBlock ptxtBclkFrequencyTitle, out System.Windows.Controls.TextBlock ptxtBclkFrequencyValue, out System.Windows.Controls.TextBlock ptxtMultiplierTitle, out System.Windows.Controls.TextBlock ptxtMultiplierValue, out System.Windows.Controls.TextBlock ptxtDDRTitle, out System.Windows.Controls.TextBlock ptxtDDRValue)
		{
			#region Check first

			if (pMainGridArea == null)
			{
				pMainGridArea = new System.Windows.Controls.Grid();
			}
			if (pMainGridArea.ColumnDefinitions.Count > 0)
			{
				pMainGridArea.ColumnDefinitions.Clear();
			}
			if (pMainGridArea.RowDefinitions.Count > 0)
			{
				pMainGridArea.RowDefinitions.Clear();
			}

			// Out parameters must be assigned on every path; all eight are set to null here and
			// none is assigned again, so the caller receives null for each.
			ptxtCpuFrequencyTitle = ptxtCpuFrequencyValue = null;
			ptxtBclkFrequencyTitle = ptxtBclkFrequencyValue = null;
			ptxtMultiplierTitle = ptxtMultiplierValue = null;
			ptxtDDRTitle = ptxtDDRValue = null;

			#endregion

			try
			{
				#region Define Grid
				// Any exception from DefineCellGrid reaches the caller unchanged. By then the grid
				// may already be newly created and stripped of its definitions.
				GridAreaFunctions.DefineCellGrid(ref pMainGridArea);

				#endregion
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Lays the sections out as a two-by-two block, with separator images at index 1 between
		/// them. Clock is top-left (row 0, column 0), Processor top-right (0, 2), Motherboard
		/// bottom-left (2, 0) and Memory bottom-right (2, 2). If the main grid or any section is
		/// null, it returns without changing anything.
		/// </summary>
		public void ArrangeDynamicGrid(ref System.Windows.Controls.Grid pMainGridArea, ref System.Windows.Controls.Grid pClockGridArea, ref System.Windows.Controls.Grid pProcessorGridArea, ref System.Windows.Controls.Grid pMotherboardGridArea, ref System.Windows.Controls.Grid pMemoryGridArea)
		{
			if (pMainGridArea == null)
			{
				return;
			}

			// Checked before clearing, so a missing section leaves the previous layout intact
			// rather than leaving an empty grid.
			if (pClockGridArea == null || pProcessorGridArea == null || pMotherboardGridArea == null || pMemoryGridArea == null)
			{
				return;
			}

			// Clear Step
			if (pMainGridArea.Children.Count > 0)
			{
				// Clearing first lets the same section grids be added again. WPF allows an element
				// only one parent, so a section still inside another panel makes Add throw.
				pMainGridArea.Children.Clear();
			}

			#region Define New Grid Content
			// Sections sit at indices 0 and 2, so these calls must leave at least three columns
			// and three rows. WPF puts an element whose index exceeds the defined count into the
			// last track, which would make sections overlap the separators.
			GridAreaFunctions.DefineColumns(new List<Double>() { 1, 2 }, true, ref pMainGridArea);
			GridAreaFunctions.DefineRows(2, true, ref pMainGridArea);

			#endregion

			#region split line
			System.Windows.Controls.Image horizontalLine;
			// The image created with true goes in column 1 across three rows, and the one created
			// with false goes in row 1 across three columns, so together they form a cross between
			// the four sections.
			GridAreaFunctions.CreateSplitline(true, out horizontalLine);
			System.Windows.Controls.Grid.SetRow(horizontalLine, 0);
			System.Windows.Controls.Grid.SetColumn(horizontalLine, 1);
			System.Windows.Controls.Grid.SetRowSpan(horizontalLine, 3);

			System.Windows.Controls.Image verticalLine;
			GridAreaFunctions.CreateSplitline(false, out verticalLine);
			System.Windows.Controls.Grid.SetRow(verticalLine, 1);
			System.Windows.Controls.Grid.SetColumn(verticalLine, 0);
			System.Windows.Controls.Grid.SetColumnSpan(verticalLine, 3);

			#endregion

			// Set position for each grid
			System.Windows.Controls.Grid.SetRow(pClockGridArea, 0);
			System.Windows.Controls.Grid.SetColumn(pClockGridArea, 0);

			System.Windows.Controls.Grid.SetRow(pMotherboardGridArea, 2);
			System.Windows.Controls.Grid.SetColumn(pMotherboardGridArea, 0);

			System.Windows.Controls.Grid.SetRow(pProcessorGridArea, 0);
			System.Windows.Controls.Grid.SetColumn(pProcessorGridArea, 2);

			System.Windows.Controls.Grid.SetRow(pMemoryGridArea, 2);
			System.Windows.Controls.Grid.SetColumn(pMemoryGridArea, 2);

			// Add Elements
			// split line
			pMainGridArea.Children.Add(horizontalLine);
			pMainGridArea.Children.Add(verticalLine);

			// When children overlap, later ones draw on top, so the separators added first lie
			// beneath the sections where the spans cross them.
			pMainGridArea.Children.Add(pClockGridArea);
			pMainGridArea.Children.Add(pMotherboardGridArea);
			pMainGridArea.Children.Add(pProcessorGridArea);
			pMainGridArea.Children.Add(pMemoryGridArea);
		}

		/// <summary>
		/// Same null checks and two-by-two placement as ArrangeDynamicGrid; the only difference is
		/// that columns are defined from a count of 2 rather than from the weight list { 1, 2 }.
		/// </summary>
		public void ArrangeDynamicGridWithTwoColumns(ref System.Windows.Controls.Grid pMainGridArea, ref System.Windows.Controls.Grid pClockGridArea, ref System.Windows.Controls.Grid pProcessorGridArea, ref System.Windows.Controls.Grid pMotherboardGridArea, ref System.Windows.Controls.Grid pMemoryGridArea)
		{
			if (pMainGridArea == null)
			{
				return;
			}

			if (pClockGridArea == null || pProcessorGridArea == null || pMotherboardGridArea == null || pMemoryGridArea == null)
			{
				return;
			}

			// Clear Step
			if (pMainGridArea.Children.Count > 0)
			{
				pMainGridArea.Children.Clear();
			}

			#region Define New Grid Content
			GridAreaFunctions.DefineColumns(2, true, ref pMainGridArea);
			GridAreaFunctions.DefineRows(2, true, ref pMainGridArea);

			#endregion

			#region split line
			System.Windows.Controls.Image horizontalLine;
			GridAreaFunctions.CreateSplitline(true, out horizontalLine);
			System.Windows.Controls.Grid.SetRow(horizontalLine, 0);
			System.Windows.Controls.Grid.SetColumn(horizontalLine, 1);
			System.Windows.Controls.Grid.SetRowSpan(horizontalLine, 3);

			System.Windows.Controls.Image verticalLine;
			GridAreaFunctions.CreateSplitline(false, out verticalLine);
			System.Windows.Controls.Grid.SetRow(verticalLine, 1);
			System.Windows.Controls.Grid.SetColumn(verticalLine, 0);
			System.Windows.Controls.Grid.SetColumnSpan(verticalLine, 3);

			#endregion

			// Set position for each grid
			System.Windows.Controls.Grid.SetRow(pClockGridArea, 0);
			System.Windows.Controls.Grid.SetColumn(pClockGridArea, 0);

			System.Windows.Controls.Grid.SetRow(pMotherboardGridArea, 2);
			System.Windows.Controls.Grid.SetColumn(pMotherboardGridArea, 0);

			System.Windows.Controls.Grid.SetRow(pProcessorGridArea, 0);
			System.Windows.Controls.Grid.SetColumn(pProcessorGridArea, 2);

			System.Windows.Controls.Grid.SetRow(pMemoryGridArea, 2);
			System.Windows.Controls.Grid.SetColumn(pMemoryGridArea, 2);

			// Add Elements
			// split line
			pMainGridArea.Children.Add(horizontalLine);
			pMainGridArea.Children.Add(verticalLine);

			pMainGridArea.Children.Add(pClockGridArea);
			pMainGridArea.Children.Add(pMotherboardGridArea);
			pMainGridArea.Children.Add(pProcessorGridArea);
			pMainGridArea.Children.Add(pMemoryGridArea);
		}

		/// <summary>
		/// Lays the sections out across column indices 0 to 6, with a separator image at each odd
		/// index (1, 3 and 5). Clock is at 0, Processor at 2, Motherboard at 4 and Memory at 6, so
		/// Processor comes second here but top-right in the two-by-two layouts. Unlike those
		/// layouts, it does not call DefineRows.
		/// </summary>
		public void ArrangeDynamicGridWithFourColumns(ref System.Windows.Controls.Grid pMainGridArea, ref System.Windows.Controls.Grid pClockGridArea, ref System.Windows.Controls.Grid pProcessorGridArea, ref System.Windows.Controls.Grid pMotherboardGridArea, ref System.Windows.Controls.Grid pMemoryGridArea)
		{
			if (pMainGridArea == null)
			{
				return;
			}

			if (pClockGridArea == null || pProcessorGridArea == null || pMotherboardGridArea == null || pMemoryGridArea == null)
			{
				return;
			}

			// Clear Step
			if (pMainGridArea.Children.Count > 0)
			{
				pMainGridArea.Children.Clear();
			}

			#region Define New Grid Content
			// Seven column indices are used below, so DefineColumns(4, true) must yield at least
			// seven columns; with fewer, every later child is placed in the last column.
			GridAreaFunctions.DefineColumns(4, true, ref pMainGridArea);

			#endregion

			// Set position for each grid
			System.Windows.Controls.Grid.SetColumn(pClockGridArea, 0);

			System.Windows.Controls.Image verticalLine1;
			GridAreaFunctions.CreateSplitline(true, out verticalLine1);
			System.Windows.Controls.Grid.SetColumn(verticalLine1, 1);

			System.Windows.Controls.Grid.SetColumn(pProcessorGridArea, 2);

			System.Windows.Controls.Image verticalLine2;
			GridAreaFunctions.CreateSplitline(true, out verticalLine2);
			System.Windows.Controls.Grid.SetColumn(verticalLine2, 3);

			System.Windows.Controls.Grid.SetColumn(pMotherboardGridArea, 4);

			System.Windows.Controls.Image verticalLine3;
			GridAreaFunctions.CreateSplitline(true, out verticalLine3);
			System.Windows.Controls.Grid.SetColumn(verticalLine3, 5);

			System.Windows.Controls.Grid.SetColumn(pMemoryGridArea, 6);

			// Children are added left to right, with separators between the sections. Since each
			// child has its own column, the add order has no effect on placement.
			pMainGridArea.Children.Add(pClockGridArea);
			pMainGridArea.Children.Add(verticalLine1);
			pMainGridArea.Children.Add(pProcessorGridArea);
			pMainGridArea.Children.Add(verticalLine2);
			pMainGridArea.Children.Add(pMotherboardGridArea);
			pMainGridArea.Children.Add(verticalLine3);
			pMainGridArea.Children.Add(pMemoryGridArea);
		}

		#endregion
	}
}
