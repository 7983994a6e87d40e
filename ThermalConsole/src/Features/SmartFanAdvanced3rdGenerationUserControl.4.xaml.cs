/*
 * Saves every fan control's configuration to an XML file and imports one back, copies the edited
 * curve to other fan controls, and opens the fixed-RPM setup dialog for the advanced smart fan
 * page. Each dialog is shown on the hosting MetroWindow and closed by its own event handler, so a
 * show method only wires handlers and awaits the display. Fan configurations travel as a list
 * indexed by fan control number; they are read from and written to m_fanConfigProfileManager and
 * pushed to hardware through m_fanControlManager. ProfileDirectory is shared by save and import so
 * the file picker opens where the last file was. Smaller helpers cache temperature sensor titles,
 * report fan control count and group number, and show or close a busy dialog from auto fan stop
 * progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Shapes;
using Norrano.Diagnostics;
using Norrano.EnvironmentControl.Common;
using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage;
using picker;
using OxyPlot;
using OxyPlot.Series;
using System.ServiceProcess;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ThermalConsole.Features;
using ThermalConsole.Languages;
using Norrano.MetroControls;
using ThermalConsole.Utilities.Fan;
using ThermalConsole.MetroDialog;

namespace ThermalConsole.Features
{
    /// <summary>
    /// SmartFanAdvanced3rdGenerationUserControl.xaml 的互動邏輯
    /// </summary>
    public partial class SmartFanAdvanced3rdGenerationUserControl : UserControl
    {
        #region private void ShowSaveProfileDialog()
        /// <summary>
        /// Opens the save dialog on the hosting MetroWindow; nothing happens when the control is
        /// not inside a MetroWindow. The dialog is closed by whichever of the two handlers below
        /// fires, not here.
        /// </summary>
        private async void ShowSaveProfileDialog()
        {
            MetroWindow oMetroWindow = null;
            SaveProfileCustomDialog oSaveProfileCustomDialog = null;

            oMetroWindow = Window.GetWindow(this) as MetroWindow;

            if (null == oMetroWindow)
            {
                return;
            }

            oMetroWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            oSaveProfileCustomDialog = new SaveProfileCustomDialog(oMetroWindow);
            
            // Both handlers identify the dialog through the sender argument, so they must stay
            // attached to this dialog instance and not to another object.
            oSaveProfileCustomDialog.ApplyClick += new EventHandler(SaveProfileDialog_ApplyClick);
            oSaveProfileCustomDialog.CancelClick += new EventHandler(SaveProfileDialog_CancelClick);

            // The await completes once the dialog is displayed; the result of the dialog arrives
            // later through ApplyClick or CancelClick.
            await oMetroWindow.ShowMetroDialogAsync(oSaveProfileCustomDialog);
        }

        /// <summary>
        /// Takes the folder and file name from the dialog, remembers the folder and exports the
        /// current profile to that path. Any exception is logged as a warning rather than rethrown.
        /// </summary>
        private void SaveProfileDialog_ApplyClick(object sender, EventArgs e)
        {
            SaveProfileCustomDialog oSaveProfileCustomDialog = null;
            string strDirectoryPath = string.Empty;
            string strFileName = string.Empty;
            string strXMLFullFilePath = string.Empty;

            oSaveProfileCustomDialog = sender as SaveProfileCustomDialog;

            if (null == oSaveProfileCustomDialog)
            {
                return;
            }

            try
            {
                oSaveProfileCustomDialog.GetInfo(out strDirectoryPath, out strFileName);

                // An empty folder or name aborts the export, but the finally block still runs, so
                // the dialog is closed on these early returns too.
                if (string.IsNullOrEmpty(strDirectoryPath))
                {
                    return;
                }

                if (string.IsNullOrEmpty(strFileName))
                {
                    return;
                }

                // Stored before the export so the import picker later opens in the folder the user
                // saved to, even if writing the file then throws.
                ProfileDirectory = strDirectoryPath;
                // Example: folder C:\Profiles and name fan.xml give C:\Profiles\fan.xml; the name
                // is used as typed, with no extension added here.
                strXMLFullFilePath = System.IO.Path.Combine(strDirectoryPath, strFileName);

                ExportProfile(strXMLFullFilePath);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
            }
            finally
            {
                // Runs on success, early return and exception alike, so the save dialog never
                // stays open after Apply. The hide call is not awaited.
                MetroWindow oMetroWindow = null;

                oMetroWindow = Window.GetWindow(this) as MetroWindow;

                if (null != oMetroWindow)
                {
                    oMetroWindow.HideMetroDialogAsync(oSaveProfileCustomDialog);
                }
            }
        }

        /// <summary>
        /// Closes the save dialog without touching the profile or ProfileDirectory.
        /// </summary>
        private void SaveProfileDialog_CancelClick(object sender, EventArgs e)
        {
            SaveProfileCustomDialog oSaveProfileCustomDialog = null;

            oSaveProfileCustomDialog = sender as SaveProfileCustomDialog;

            if (null == oSaveProfileCustomDialog)
            {
                return;
            }

            MetroWindow oMetroWindow = null;

            oMetroWindow = Window.GetWindow(this) as MetroWindow;

            if (null == oMetroWindow)
            {
                return;
            }

            oMetroWindow.HideMetroDialogAsync(oSaveProfileCustomDialog);
        }

        /// <summary>
        /// Reads the stored configuration of each fan control from m_fanConfigProfileManager in
        /// index order and writes the whole list to one XML file. Returns quietly when the path is
        /// blank, the manager is missing or it reports no fan controls.
        /// </summary>
        private void ExportProfile(string xmlFilePath)
        {
            int iFanControlCount = 0;
            List<SmartFanDataPointConfig> lstNewSmartFanDataPointConfigs = null;

            if (string.IsNullOrEmpty(xmlFilePath) || string.IsNullOrWhiteSpace(xmlFilePath))
            {
                return;
            }

            if (null == m_fanConfigProfileManager)
            {
                return;
            }

            if (0 == m_fanConfigProfileManager.FanControlCount)
            {
                return;
            }

            iFanControlCount = m_fanConfigProfileManager.FanControlCount;

            lstNewSmartFanDataPointConfigs = new List<SmartFanDataPointConfig>();

            // The list position equals the fan control index, which is the order the import side
            // relies on when it writes entries back by position.
            for (int i = 0; i < iFanControlCount; i++)
            {
                SmartFanDataPointConfig oNewSmartFanDataPointConfig = new SmartFanDataPointConfig();

                m_fanConfigProfileManager.Read(i, ref oNewSmartFanDataPointConfig);

                lstNewSmartFanDataPointConfigs.Add(oNewSmartFanDataPointConfig);
            }

            if (0 == lstNewSmartFanDataPointConfigs.Count)
            {
                return;
            }

            SmartFanDataPointConfigProfileImportExportManagement oSmartFanConfigProfileImportExportManagement = null;

            oSmartFanConfigProfileImportExportManagement = new SmartFanDataPointConfigProfileImportExportManagement();

            oSmartFanConfigProfileImportExportManagement.WriteFile(xmlFilePath, lstNewSmartFanDataPointConfigs);
        }
        #endregion

        #region private async void ShowFanControlConfigurationSynchronizedSelectionDialog()
        /// <summary>
        /// Opens the dialog that picks which fan controls should receive the current curve. The
        /// dialog is given a clone of m_fanControlConfigurationSynchronizedSelection, not the field
        /// itself, and m_fanControlConfigurationSynchronizedSelection must be non-null here or the
        /// Clone call throws.
        /// </summary>
        private async void ShowFanControlConfigurationSynchronizedSelectionDialog()
        {
            MetroWindow oMetroWindow = null;
            FanControlConfigurationSynchronizedSelectionDialog oFanControlConfigurationSynchronizedSelectionDialog = null;
            ThermalConsole.MetroDialog.Structures.FanControlConfigurationSynchronizedSelection oclonedFanControlConfigurationSynchronizedSelection = null;
            
            oMetroWindow = Window.GetWindow(this) as MetroWindow;

            if (null == oMetroWindow)
            {
                return;
            }

            oMetroWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            oFanControlConfigurationSynchronizedSelectionDialog = new FanControlConfigurationSynchronizedSelectionDialog(oMetroWindow);

            oclonedFanControlConfigurationSynchronizedSelection = m_fanControlConfigurationSynchronizedSelection.Clone() as ThermalConsole.MetroDialog.Structures.FanControlConfigurationSynchronizedSelection;

            oFanControlConfigurationSynchronizedSelectionDialog.Initialize(oclonedFanControlConfigurationSynchronizedSelection);

            // Only ApplyClick is wired; the Apply handler below both applies the choice and hides
            // the dialog.
            oFanControlConfigurationSynchronizedSelectionDialog.ApplyClick += new ThermalConsole.MetroDialog.Structures.FanControlConfigurationSynchronizedSelectionChangedEventHandler(SynchronizedSelectionDialog_ApplyClick);

            await oMetroWindow.ShowMetroDialogAsync(oFanControlConfigurationSynchronizedSelectionDialog);
        }

        /// <summary>
        /// Saves the chart configuration to every fan control whose flag is set in
        /// NewSelectedIndexTable, then rebuilds the plot for the current FanControlIndex in Manual
        /// mode. Example: a table of [true, false, true] saves to controls 0 and 2 and skips
        /// control 1.
        /// </summary>
        private void SynchronizedSelectionDialog_ApplyClick(object sender, ThermalConsole.MetroDialog.Structures.FanControlConfigurationSynchronizedSelectionChangedEventArgs e)
        {
            FanControlConfigurationSynchronizedSelectionDialog oFanControlConfigurationSynchronizedSelectionDialog = null;

            oFanControlConfigurationSynchronizedSelectionDialog = sender as FanControlConfigurationSynchronizedSelectionDialog;

            if (null == oFanControlConfigurationSynchronizedSelectionDialog)
            {
                return;
            }

            try
            {
                // An empty table returns early; the finally block still hides the dialog.
                if (0 == e.NewSelectedIndexTable.Count)
                {
                    return;
                }

                for (int i = 0; i < e.NewSelectedIndexTable.Count; i++)
                {
                    if (e.NewSelectedIndexTable[i])
                    {
                        SaveConfig4SmartFanModeChart(i);
                    }
                }

                // Runs once after all saves so the plot reflects the stored state rather than
                // being refreshed per control.
                SyncConfigPlotModel(FanControlIndex, FanConfigMode.Manual);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
            }
            finally
            {
                // Hides the dialog whether the apply succeeded, returned early or threw.
                MetroWindow oMetroWindow = null;

                oMetroWindow = Window.GetWindow(this) as MetroWindow;

                if (null != oMetroWindow)
                {
                    oMetroWindow.HideMetroDialogAsync(oFanControlConfigurationSynchronizedSelectionDialog);
                }
            }
        }
        #endregion

        #region Fan Setup deal with Fixed Mode  

        /// <summary>
        /// Switches the given fan control to fixed-RPM mode in the profile, then opens the setup
        /// dialog with that mode's data point set. It stops without a dialog if the switch fails or
        /// the returned config has no FixedRPM entry among its mode settings.
        /// </summary>
        private void ShowFanSetupFixedModeDialog(FanSetupFixedModeConfigTypes procedureType, int fanControlIndex)
        {
            SmartFanDataPointConfig oSmartFanDataPointConfig = null;
            int indexOfModeSettings = 0;
            
            if (!ChangeToRpmFixedModeInProfile(fanControlIndex, out oSmartFanDataPointConfig))
            {
                return;
            }

            indexOfModeSettings = oSmartFanDataPointConfig.IndexOfModeSettings(FanConfigMode.FixedRPM);

            // IndexOfModeSettings returns -1 when the mode has no entry, which would make the
            // ModeSettings lookup below fail.
            if (-1 == indexOfModeSettings)
            {
                return;
            }

            ShowFanSetupFixedModeDialog(procedureType, fanControlIndex, oSmartFanDataPointConfig.ModeSettings[indexOfModeSettings]);
        }

        /// <summary>
        /// Builds and shows the fixed-mode setup dialog for one fan control, titled with that
        /// control's name from m_fanTachometerTitleManager.
        /// </summary>
        private async void ShowFanSetupFixedModeDialog(FanSetupFixedModeConfigTypes procedureType, int fanControlIndex, SmartFanDataPointSet newSmartFanControlConfig)
        {
            FanSetupFixedModeConfigGenericDialog oFanSetupModeConfigGenericDialog = null;

            MetroWindow oMetroWindow = null;
            string strTitle = string.Empty;
        
            oMetroWindow = Window.GetWindow(this) as MetroWindow;

            if (null == oMetroWindow)
            {
                return;
            }

            oMetroWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;   
        
            m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out strTitle);

            // A blank fan control title stops here, before the dialog is created, so no dialog
            // appears for that control.
            if (string.IsNullOrEmpty(strTitle) || string.IsNullOrWhiteSpace(strTitle))
            {
                return;
            }

            oFanSetupModeConfigGenericDialog = new FanSetupFixedModeConfigGenericDialog(oMetroWindow);
            oFanSetupModeConfigGenericDialog.Title = "Smart Fan Advanced";
            oFanSetupModeConfigGenericDialog.Initialize(procedureType, fanControlIndex, strTitle, newSmartFanControlConfig);

            // The Completed handler below closes the dialog and refreshes the stair-step chart.
            oFanSetupModeConfigGenericDialog.Completed += FanSetupFixedModeConfigGenericDialog_Completed;
            await oMetroWindow.ShowMetroDialogAsync(oFanSetupModeConfigGenericDialog);
        }

        /// <summary>
        /// Hides the finished fixed-mode dialog, queues a rebuild of the stair-step chart and makes
        /// sure a fixed-mode tab is showing.
        /// </summary>
        private void FanSetupFixedModeConfigGenericDialog_Completed(object sender, EventArgs e)
        {
            FanSetupFixedModeConfigGenericDialog oFanSetupFixedModeConfigGenericDialog = null;
            MetroWindow oMetroWindow = null;

            oFanSetupFixedModeConfigGenericDialog = sender as FanSetupFixedModeConfigGenericDialog;

            if (null == oFanSetupFixedModeConfigGenericDialog)
            {
                return;
            }

            oMetroWindow = Window.GetWindow(this) as MetroWindow;

            if (null == oMetroWindow)
            {
                return;
            }

            oMetroWindow.HideMetroDialogAsync(oFanSetupFixedModeConfigGenericDialog);

            // BeginInvoke queues the chart setup at Normal priority, so it runs after this handler
            // returns instead of inside it.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {
                this.fixedModeStairStepChart.Setup(true);
            }));

            // Selects tab index 1 unless the RPM fixed mode tab is already selected or index 1 is
            // already current, so a user already on that view is not moved.
            if (false == this.tabRpmFixedMode.IsSelected && 1 != this.tabControl.SelectedIndex)
            {
                this.tabControl.SelectedIndex = 1;
            }
        }
        #endregion

        #region ShowImportProfileFilePicker

        /// <summary>
        /// Lets the user pick one profile XML, merges it into the stored fan configurations,
        /// applies them to the fan controls and auto fan stop mode, and reloads the page.
        /// Exceptions are logged as warnings and leave the page as it was after the last completed
        /// step.
        /// </summary>
        private void ShowImportProfileFilePicker()
        {
            filePicker oFilePicker = null;
            List<string> lstSelectedItems = null;
            string strSelectedFileName = string.Empty;
            string strDefaultPath = string.Empty;
            FileInfo objectFileInfo = null;
            List<SmartFanDataPointConfig> lstNewSmartFanConfigs = null;
            bool bImportProfileHasSameAttribute = false;

            try
            {
                // A remembered ProfileDirectory is used only if the folder still exists on disk.
                if (!string.IsNullOrEmpty(ProfileDirectory) || !string.IsNullOrWhiteSpace(ProfileDirectory))
                {
                    if (Directory.Exists(ProfileDirectory))
                    {
                        strDefaultPath = ProfileDirectory;
                    }
                }

                // Fallback order when no usable folder was remembered: the export path, and if
                // that folder does not exist, the export root path. The result is stored as
                // ProfileDirectory.
                if (string.IsNullOrEmpty(strDefaultPath) || string.IsNullOrWhiteSpace(strDefaultPath))
                {
                    strDefaultPath = Norrano.SIV.Profile.CoolingDevice.Fan.Depositary.SmartFanConfigProfileImportExportManagement.GetExportPath();

                    if (!Directory.Exists(strDefaultPath))
                    {
                        strDefaultPath = Norrano.SIV.Profile.CoolingDevice.Fan.Depositary.SmartFanConfigProfileImportExportManagement.GetExportRootPath();
                    }

                    ProfileDirectory = strDefaultPath;
                }

                oFilePicker = new filePicker();
                oFilePicker.SeletMode = System.Windows.Controls.SelectionMode.Single;
                // Example: with this filter the picker lists .xml files and also offers all files.
                oFilePicker.FileFilter = "*.xml|*.*";
                oFilePicker.Title = "SIV";
                oFilePicker.DefaultPath = strDefaultPath;

                // ShowDialog returns a nullable bool; only an explicit true reads the selection,
                // so a cancelled picker leaves lstSelectedItems null and the next check returns.
                if (true == oFilePicker.ShowDialog())
                {
                    lstSelectedItems = oFilePicker.GetSelectedItems();
                }

                if (null == lstSelectedItems)
                {
                    return;
                }

                if (0 == lstSelectedItems.Count)
                {
                    return;
                }

                // Selection mode is Single, so only the first item is used.
                strSelectedFileName = lstSelectedItems[0];

                if (string.IsNullOrEmpty(strSelectedFileName))
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(strSelectedFileName))
                {
                    return;
                }

                objectFileInfo = new FileInfo(strSelectedFileName);
                // Remembers the folder of the chosen file so the next save or import starts there.
                ProfileDirectory = objectFileInfo.DirectoryName;

                lstNewSmartFanConfigs = new List<SmartFanDataPointConfig>();

                // The incompatible model message is shown only when the sync fails and no records
                // were imported; a failed sync that did import records still continues to apply
                // the list.
                if (!SyncSmarFanProfile(strSelectedFileName, ref lstNewSmartFanConfigs, out bImportProfileHasSameAttribute) && (false == bImportProfileHasSameAttribute))
                {
                    ShowMessageBox4ImportFileIncompatibleModelName();
                    return;
                }

                // Order matters: fan controls are set from the merged list first, then auto fan
                // stop mode, and only then is the page reloaded from the updated state.
                SetupFanControl(lstNewSmartFanConfigs);

                SetupAutoFanStopMode(lstNewSmartFanConfigs);

                ReloadSetting(true);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Fills the caller's list with the current stored configuration of every fan control, lets
        /// the XML reader merge the file into that list, adjusts the high amperage fan header
        /// entry, and writes each non-Auto entry back to m_fanConfigProfileManager. Returns the
        /// reader's result, or false on bad input or an exception; the out flag reports whether
        /// records were imported.
        /// </summary>
        private bool SyncSmarFanProfile(string xmlFilePath, ref List<SmartFanDataPointConfig> pNewSmartFanConfigs, out bool pbImportProfileHasSameAttribute)
        {
            bool bRet = false;
            int iFanControlCount = 0;
            SmartFanDataPointConfigProfileImportExportManagement oFanControlConfigurationProfileImportExportManagement = null;
            List<bool> lstSupportAutoFanStopStatus = null;
            bool bRecordsImported = false;
            bool bOriginalAttribute = false;

            pbImportProfileHasSameAttribute = false;

            if (null == pNewSmartFanConfigs)
            {
                return bRet;
            }

            // The list is cleared so it holds exactly one entry per fan control, in index order,
            // before the file is read into it.
            if (pNewSmartFanConfigs.Count > 0)
            {
                pNewSmartFanConfigs.Clear();
            }

            if (string.IsNullOrEmpty(xmlFilePath) || string.IsNullOrWhiteSpace(xmlFilePath))
            {
                return bRet;
            }

            if (null == m_fanConfigProfileManager)
            {
                return bRet;
            }

            if (0 == m_fanConfigProfileManager.FanControlCount)
            {
                return bRet;
            }

            iFanControlCount = m_fanConfigProfileManager.FanControlCount;

            for (int i = 0; i < iFanControlCount; i++)
            {
                SmartFanDataPointConfig oNewSmartFanDataPointConfig = new SmartFanDataPointConfig();

                m_fanConfigProfileManager.Read(i, ref oNewSmartFanDataPointConfig);

                pNewSmartFanConfigs.Add(oNewSmartFanDataPointConfig);
            }

            if (0 == pNewSmartFanConfigs.Count)
            {
                return bRet;
            }

            try
            {
                oFanControlConfigurationProfileImportExportManagement = new SmartFanDataPointConfigProfileImportExportManagement();

                // When auto fan stop is supported and its per-control status list can be retrieved
                // with at least one entry, the reader overload that takes that list is used;
                // otherwise the plain overload is used.
                if (CheckSupported4AutoFanStopMode())
                {
                    lstSupportAutoFanStopStatus = new List<bool>();

                    if (RetrieveSupportAutoFanStopStatus(ref lstSupportAutoFanStopStatus) && (lstSupportAutoFanStopStatus.Count > 0))
                    {
                        bRet = oFanControlConfigurationProfileImportExportManagement.ReadFile(xmlFilePath, true, lstSupportAutoFanStopStatus, ref pNewSmartFanConfigs, out bRecordsImported);
                    }
                    else
                    {
                        bRet = oFanControlConfigurationProfileImportExportManagement.ReadFile(xmlFilePath, true, ref pNewSmartFanConfigs, out bRecordsImported);
                    }
                }
                else
                {
                    bRet = oFanControlConfigurationProfileImportExportManagement.ReadFile(xmlFilePath, true, ref pNewSmartFanConfigs, out bRecordsImported);
                }

                // Copied before bRet is checked, so the caller sees the import flag even when
                // reading failed.
                pbImportProfileHasSameAttribute = bRecordsImported;

                if (false == bRet)
                {
                    return bRet;
                }

                if (0 == pNewSmartFanConfigs.Count)
                {
                    return bRet;
                }

                // Passing true replaces a non-qualifying high amperage header entry with that
                // control's currently stored configuration instead of the one from the file.
                SyncSmarFanProfile4HighAmperageFanHeader(true, ref pNewSmartFanConfigs, out bOriginalAttribute);

                for (int i = 0; i < pNewSmartFanConfigs.Count; i++)
                {
                    SmartFanDataPointConfig oSmartFanDataPointConfig = pNewSmartFanConfigs[i];

                    // Auto entries are not written back to the profile manager; SetupFanControl
                    // skips them too.
                    if (oSmartFanDataPointConfig.Mode != FanConfigMode.Auto)
                    {
                        m_fanConfigProfileManager.Write(i, oSmartFanDataPointConfig);
                    }
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Pushes the mode settings of each non-Auto configuration to the fan control with the same
        /// list index. An entry whose current mode has no matching mode settings is skipped.
        /// </summary>
        private void SetupFanControl(List<SmartFanDataPointConfig> newSmartFanConfigs)
        {
            int indexOfModeSettings = 0;

            if (null == newSmartFanConfigs || 0 == newSmartFanConfigs.Count)
            {
                return;
            }

            if (null == m_fanControlManager)
            {
                return;
            }

            for (int i = 0; i < newSmartFanConfigs.Count; i++)
            {
                SmartFanDataPointConfig oSmartFanDataPointConfig = newSmartFanConfigs[i];

                if (oSmartFanDataPointConfig.Mode != FanConfigMode.Auto)
                {
                    indexOfModeSettings = oSmartFanDataPointConfig.IndexOfModeSettings(oSmartFanDataPointConfig.Mode);

                    if (-1 != indexOfModeSettings) m_fanControlManager.Set(i, oSmartFanDataPointConfig.ModeSettings[indexOfModeSettings]);
                }             
            }
        }

        /// <summary>
        /// Checks the fan control that supports zero RPM mode on an enabled high amperage header.
        /// If its entry already qualifies, nothing changes; otherwise it is either replaced with
        /// the stored configuration or adjusted to the lowest bound level. Returns true when no
        /// such header or control applies, and false when the control index is beyond the list.
        /// </summary>
        private bool SyncSmarFanProfile4HighAmperageFanHeader(bool bUseOriginalSmartFanConfig, ref List<SmartFanDataPointConfig> targetSmartFanConfigs, out bool pbTargetConfigChanged)
        {
            bool bRet = false;
            int iZeroRPMModeSupportControlIndex = -1;
            int hwMonitorSensor_FanControlIndex = 0;
            SmartFanDataPointConfig oSmartFanDataPointConfig = null;
            ControlHighAmperageFanHeader3rdGenerationManagement oControlFixedRPMModeManager = null;

            pbTargetConfigChanged = false;

            if (null == targetSmartFanConfigs)
            {
                return bRet;
            }

            if (0 == targetSmartFanConfigs.Count)
            {
                return bRet;
            }

            if (!CheckAnyHighAmperageFanHeaderEnable(out iZeroRPMModeSupportControlIndex, out hwMonitorSensor_FanControlIndex))
            {
                bRet = true;
                return bRet;
            }

            if (-1 == iZeroRPMModeSupportControlIndex)
            {
                bRet = true;
                return bRet;
            }

            // Example: a list of 4 configs and a control index of 5 returns false without changes.
            if (iZeroRPMModeSupportControlIndex >= targetSmartFanConfigs.Count)
            {
                return bRet;
            }

            oControlFixedRPMModeManager = ControlHighAmperageFanHeader3rdGenerationManagement.Instance;

            if (oControlFixedRPMModeManager.IsQualify(targetSmartFanConfigs[iZeroRPMModeSupportControlIndex]))
            {
                bRet = true;
                return bRet;
            }

            // RemoveAt followed by Insert at the same index keeps the list length and the
            // position-to-fan-control mapping intact.
            if (bUseOriginalSmartFanConfig)
            {
                oSmartFanDataPointConfig = new SmartFanDataPointConfig();

                m_fanConfigProfileManager.Read(iZeroRPMModeSupportControlIndex, ref oSmartFanDataPointConfig);

                targetSmartFanConfigs.RemoveAt(iZeroRPMModeSupportControlIndex);
                targetSmartFanConfigs.Insert(iZeroRPMModeSupportControlIndex, oSmartFanDataPointConfig);
                pbTargetConfigChanged = true;
                bRet = true;
                return bRet;
            }
         
            oSmartFanDataPointConfig = targetSmartFanConfigs[iZeroRPMModeSupportControlIndex];

            // Otherwise the change is delegated to the high amperage manager, which reports
            // through pbTargetConfigChanged whether it altered the entry.
            bRet = oControlFixedRPMModeManager.ModifyProfile(iZeroRPMModeSupportControlIndex, SmartFanLevels.LowestBound, ref oSmartFanDataPointConfig, out pbTargetConfigChanged);

            return bRet;
        }

        /// <summary>
        /// Shows the localized caption and message telling the user the imported file does not
        /// match this model.
        /// </summary>
        private void ShowMessageBox4ImportFileIncompatibleModelName()
        {
            string strCaption = string.Empty;
            string strMessage = string.Empty;

            SmartFanText.GetImportFileIncompatibleModelNameString(this, out strCaption, out strMessage);

            MetroMessageBox.Show(strMessage, strCaption);
        }
        #endregion

        #region private void RetrieveTemperatureTitle(int temperatureInputIndex, out string pTitle)
        /// <summary>
        /// Returns the title for a temperature input, caching each result in
        /// m_temperatureTitleTable so the device lookup runs once per index. The first call creates
        /// the table; later calls hit the cache or add a new entry.
        /// </summary>
        private void RetrieveTemperatureTitle(int temperatureInputIndex, out string pTitle)
        {
            string strTemperatureTitle = "CPU";

            pTitle = "CPU";

            if (null == m_temperatureTitleTable)
            {
                m_temperatureTitleTable = new Dictionary<int, string>();

                RetrieveTemperatureTitlebyDeviceType(temperatureInputIndex, out strTemperatureTitle);

                m_temperatureTitleTable.Add(temperatureInputIndex, strTemperatureTitle);

                pTitle = strTemperatureTitle;

                return;
            }

            // On a cache miss TryGetValue sets pTitle to null, which is overwritten below.
            if (m_temperatureTitleTable.TryGetValue(temperatureInputIndex, out pTitle))
            {  
                return;
            }
            
            RetrieveTemperatureTitlebyDeviceType(temperatureInputIndex, out strTemperatureTitle);

            m_temperatureTitleTable.Add(temperatureInputIndex, strTemperatureTitle);

            pTitle = strTemperatureTitle;
        }

        /// <summary>
        /// Maps the input index to a device type: CPU inputs ask m_fanControlManager for the sensor
        /// title, GPU inputs become VGA, and any other type keeps the CPU default. If
        /// m_fanControlManager is null, a CPU input also keeps the CPU default.
        /// </summary>
        private void RetrieveTemperatureTitlebyDeviceType(int temperatureInputIndex, out string pTitle)
        {
            pTitle = "CPU";

            switch (SmartFanMultiCurveConfigConverter.ToProductDeviceType(temperatureInputIndex))
            {
                case ProductDeviceTypes.CPU:

                    if (null != m_fanControlManager) m_fanControlManager.GetSensorTitle(SensorTypes.Temperature, temperatureInputIndex, out pTitle);
                    break;
                case ProductDeviceTypes.GPU:
                    pTitle = "VGA";
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Fan Tachometer Control

        /// <summary>
        /// Disables the fan mounting point, control chart and calibration result areas when the
        /// cooling device is a plain fan, and enables them for a smart blower or any other type.
        /// </summary>
        private void EnableGrid4FanTachometerTextBlock(CoolingDeviceTypes newCoolingDeviceType)
        {
            bool bEnable = false;

            switch (newCoolingDeviceType)
            {
                case CoolingDeviceTypes.Fan:
                    bEnable = false;
                    break;
                case CoolingDeviceTypes.SmartBlower:
                    bEnable = true;
                    break;
                default:
                    bEnable = true;
                    break;
            }

            fanMountingPoint.IsEnabled = bEnable;
            fanControlChartRootGrid.IsEnabled = bEnable;
            fanCalibrationResultRootGrid.IsEnabled = bEnable;
        }
        #endregion

        #region Back-end management

        /// <summary>
        /// Returns 0 when there is no fan control manager or it reports no support; otherwise the
        /// hardware's fan control count.
        /// </summary>
        private int RetrieveFanControlCount()
        {
            int iFanControlCount = 0;

            if (null == m_fanControlManager)
            {
                return iFanControlCount;
            }

            if (!m_fanControlManager.IsSupported)
            {
                return iFanControlCount;
            }

            iFanControlCount = m_fanControlManager.HardwareInfo.FanControlCount;

            return iFanControlCount;
        }

        /// <summary>
        /// Returns the hardware group number, or 0 when there is no fan control manager or it
        /// reports no support.
        /// </summary>
        private UInt64 RetrieveMotherboardGroupNumber()
        {
            UInt64 ulBundleId = 0;

            if (null == m_fanControlManager)
            {
                return ulBundleId;
            }

            if (!m_fanControlManager.IsSupported)
            {
                return ulBundleId;
            }

            ulBundleId = m_fanControlManager.HardwareInfo.GroupNumber;

            return ulBundleId;
        }
        #endregion

        #region Auto Fan Stop Mode

        /// <summary>
        /// With a manager passed in, adopts it and subscribes to its progress events; with null,
        /// creates a new manager only if none exists yet, and does not subscribe in that case.
        /// Returns true unless an exception occurs.
        /// </summary>
        private bool InitAutoFanStopManagementObject(ControlAutoFanStop3rdGenerationManagement oControlZeroRPMFanModeManager)
        {
            bool bRet = false;

            try
            {
                if (null != oControlZeroRPMFanModeManager)
                {
                    m_autoFanStopManager = oControlZeroRPMFanModeManager;

                    // Removing before adding means a repeated call does not add the same handler
                    // twice.
                    m_autoFanStopManager.EnableProgressChanged -= m_autoFanStopManager_EnableProgressChanged;
                    m_autoFanStopManager.EnableProgressChanged += m_autoFanStopManager_EnableProgressChanged;
                }
                else
                {
                    if (null == m_autoFanStopManager)
                    {
                        m_autoFanStopManager = new ControlAutoFanStop3rdGenerationManagement();
                    }
                }

                bRet = true;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Attaches or detaches the progress handler on the current auto fan stop manager; does
        /// nothing when there is no manager. The remove-then-add order avoids a duplicate
        /// subscription.
        /// </summary>
        private void AssignAutoFanStopManagerEventHandlers(bool bAssignEventHandlers)
        {
            if (null == m_autoFanStopManager)
            {
                return;
            }

            if (bAssignEventHandlers)
            {
                m_autoFanStopManager.EnableProgressChanged -= m_autoFanStopManager_EnableProgressChanged;
                m_autoFanStopManager.EnableProgressChanged += m_autoFanStopManager_EnableProgressChanged;
            }
            else
            {
                m_autoFanStopManager.EnableProgressChanged -= m_autoFanStopManager_EnableProgressChanged;
            }
        }

        /// <summary>
        /// Uses two progress values as signals: 10 opens the busy dialog and 100 closes it.
        /// ShowAutoFanStopBusyProgressDialog records whether the dialog is open, so repeated 10
        /// events show it once and a 100 without an open dialog does nothing.
        /// </summary>
        private void m_autoFanStopManager_EnableProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string strTitle = string.Empty;
            string strMessage = string.Empty;

            // Progress events arriving while the control is hidden are dropped, except the close
            // signal for the busy dialog.
            if (!IsVisible && (100 != e.ProgressPercentage))
            {
                return;
            }

            if (10 == e.ProgressPercentage)
            {
                if (null != m_busyProgressDialogManager)
                {
                    SmartFanText.GetSmartFanAdvancedPleaseWaitBusyIndicatorString(this, true, out strTitle, out strMessage);

                    if (!ShowAutoFanStopBusyProgressDialog && (null != m_busyProgressDialogManager))
                    {
                        m_busyProgressDialogManager.Show(strTitle, strMessage);
                        ShowAutoFanStopBusyProgressDialog = true;
                    }
                }
            }
            else if (100 == e.ProgressPercentage)
            {
                if (ShowAutoFanStopBusyProgressDialog && (null != m_busyProgressDialogManager))
                {
                    m_busyProgressDialogManager.Close();
                    ShowAutoFanStopBusyProgressDialog = false;
                }
            }
        }

        private void m_autoFanStopManager_EnableRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
    }
}
