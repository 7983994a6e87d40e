// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary): a third-generation
// board's fan profiles saved to and loaded from an XML file of the user's choice, marked with the board's group number:
// <SmartFanProfile GroupNumber="..."><FanControl Title="CPU" Mode="Smart" ...><DataPointSet Mode="Smart" ...>
// <DataPoint X="30" Y="76"/>...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary
{
    public class SmartFanDataPointConfigProfileImportExportManagement
    {
        // Entry i of the list is fan header i.
        public void WriteFile(string xmlFilePath, List<SmartFanDataPointConfig> configs)
        {
            XElement root = new XElement("SmartFanProfile", new XAttribute("GroupNumber", GroupNumber));
            foreach (SmartFanDataPointConfig config in configs)
            {
                root.Add(new XElement("FanControl",
                    new XAttribute("Title", config.Title ?? string.Empty),
                    new XAttribute("Mode", config.Mode),
                    new XAttribute("ControlMode", config.ControlMode),
                    new XAttribute("TemperatureInputSelection", config.TemperatureInputSelection),
                    new XAttribute("SoftwareOperationMode", config.SoftwareOperationMode),
                    config.ModeSettings.Select(set => new XElement("DataPointSet",
                        new XAttribute("Mode", set.Mode),
                        new XAttribute("DeltaTemperature", set.DeltaTemperature),
                        new XAttribute("FanSpeed", set.FanSpeed),
                        set.DataPoints.Select(point => new XElement("DataPoint",
                            new XAttribute("X", point.X.ToString(CultureInfo.InvariantCulture)),
                            new XAttribute("Y", point.Y.ToString(CultureInfo.InvariantCulture))))))));
            }
            new XDocument(root).Save(xmlFilePath);
        }

        // The list holds the current profile of each header; the file's profile of a header with the same title replaces
        // it (pbRecordsImported: at least one did). False when the file can't be read or, if checked, was saved on a
        // board of another group number.
        public bool ReadFile(string xmlFilePath, bool bCheckGroupNumber, ref List<SmartFanDataPointConfig> pConfigs, out bool pbRecordsImported)
        {
            return ReadFile(xmlFilePath, bCheckGroupNumber, null, ref pConfigs, out pbRecordsImported);
        }

        // As above; a header that can't stop its fan (entry i false) gets the imported curves without their stop zone.
        public bool ReadFile(string xmlFilePath, bool bCheckGroupNumber, List<bool> supportsAutoFanStop, ref List<SmartFanDataPointConfig> pConfigs, out bool pbRecordsImported)
        {
            XElement root;
            pbRecordsImported = false;
            try
            {
                root = XDocument.Load(xmlFilePath).Root;
                for (int i = 0; i < pConfigs.Count; i++)
                {
                    string title = pConfigs[i].Title;
                    XElement element = root.Elements("FanControl").FirstOrDefault(candidate => (string)candidate.Attribute("Title") == title);
                    if (element == null)
                    {
                        continue;
                    }
                    pConfigs[i] = ToConfig(element);
                    if (supportsAutoFanStop != null && i < supportsAutoFanStop.Count && !supportsAutoFanStop[i])
                    {
                        RemoveStopZone(pConfigs[i]);
                    }
                    pbRecordsImported = true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return !bCheckGroupNumber || (string)root.Attribute("GroupNumber") == GroupNumber;
        }

        private static string GroupNumber
        {
            get { return "0x" + SimulatedBoard.Instance.GroupNumber.ToString("X8", CultureInfo.InvariantCulture); }
        }

        private static SmartFanDataPointConfig ToConfig(XElement element)
        {
            SmartFanDataPointConfig config = new SmartFanDataPointConfig
            {
                Title = (string)element.Attribute("Title"),
                Mode = Enum.Parse<FanConfigMode>((string)element.Attribute("Mode")),
                ControlMode = Enum.Parse<FanSpeedControlModes>((string)element.Attribute("ControlMode")),
                TemperatureInputSelection = (int)element.Attribute("TemperatureInputSelection"),
                SoftwareOperationMode = (bool)element.Attribute("SoftwareOperationMode"),
            };
            foreach (XElement setElement in element.Elements("DataPointSet"))
            {
                SmartFanDataPointSet set = new SmartFanDataPointSet
                {
                    Mode = Enum.Parse<FanConfigMode>((string)setElement.Attribute("Mode")),
                    DeltaTemperature = (int)setElement.Attribute("DeltaTemperature"),
                    FanSpeed = (int)setElement.Attribute("FanSpeed"),
                };
                foreach (XElement pointElement in setElement.Elements("DataPoint"))
                {
                    set.DataPoints.Add(new SmartFanDataPoint((double)pointElement.Attribute("X"), (double)pointElement.Attribute("Y")));
                }
                config.ModeSettings.Add(set);
            }
            return config;
        }

        // A curve's stop zone is the span below its first point: the first point moved to 0 degrees removes it.
        private static void RemoveStopZone(SmartFanDataPointConfig config)
        {
            foreach (SmartFanDataPointSet set in config.ModeSettings)
            {
                if ((set.Mode == FanConfigMode.Smart || set.Mode == FanConfigMode.StairStepping) && set.DataPoints.Count > 0)
                {
                    set.DataPoints[0].X = 0;
                }
            }
        }
    }
}
