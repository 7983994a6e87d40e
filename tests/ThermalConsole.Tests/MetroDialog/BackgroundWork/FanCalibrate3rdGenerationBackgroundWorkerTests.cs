using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer;
using Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences;
using ThermalConsole.MetroDialog.BackgroundWork;
using Xunit;

namespace ThermalConsole.Tests.MetroDialog.BackgroundWork
{
    // The stores and the simulated board's state live in the data folder.
    [Collection("DataFolder")]
    public class FanCalibrate3rdGenerationBackgroundWorkerTests : DataFolderTest
    {
        public FanCalibrate3rdGenerationBackgroundWorkerTests()
        {
            // The fans of the simulated board follow a duty at once: no settling time between the steps.
            File.WriteAllText(Path.Combine(m_dataFolder, "FanSpeedCalibration.txt"), "StartWaitingTime=0\nEndWaitingTime=0\n");
        }

        // The sweep hands each header back what it ran before: a header on stair steps runs them again, not the duty it
        // happened to run at.
        [Fact]
        public void Sweep_GivesAStairStepHeaderItsStepsBack()
        {
            SmartFanDataPointSet steps;
            new SmartFanCoordinateSystemProfileModulator().GetStairStepModeProfile(out steps);
            new SmartGuardianFanControlCoordinateSystemModule().Set(2, steps);
            string before = BoardFan(2);

            Calibrate();

            Assert.Contains("\"CurveDuties\":[", before);
            Assert.Equal(before, BoardFan(2));
        }

        // The sweep drives every header of the simulated board from full duty down in steps of 10 % and stores each
        // header's cleaned table; the flow meter, whose reading follows the pump rather than its own duty, is stored as
        // a flow indicator and the fans as fans.
        [Fact]
        public void Sweep_StoresEachHeadersTableAndFindsTheFlowIndicator()
        {
            new FlowIndicatorPreferences().Enable(true);

            Calibrate();

            FanSpeedDataCollection cpu = new FanSpeedDataCollection();
            new FanCalibrateDataManagement(6).Read(0, ref cpu);
            Assert.Equal(Enumerable.Range(0, 11).Select(i => 100f - 10 * i), cpu.Select(d => d.PwmPercetage));
            Assert.InRange(cpu[0].RPM, 2150, 2250);
            Assert.True(cpu.Zip(cpu.Skip(1), (higher, lower) => higher.RPM > lower.RPM).All(falls => falls));

            CoolingDeviceTypes fanType;
            CoolingDeviceTypes flowMeterType;
            using (FanTachometerTypeManagement types = new FanTachometerTypeManagement())
            {
                types.Read(0, out fanType);
                types.Read(5, out flowMeterType);
            }
            Assert.Equal(CoolingDeviceTypes.Fan, fanType);
            Assert.Equal(CoolingDeviceTypes.FlowIndicator, flowMeterType);
        }

        private static void Calibrate()
        {
            FanCalibrate3rdGenerationBackgroundWorker worker = new FanCalibrate3rdGenerationBackgroundWorker();
            ManualResetEventSlim completed = new ManualResetEventSlim();
            Exception error = null;
            worker.RunWorkerCompleted += (sender, e) =>
            {
                error = e.Error;
                completed.Set();
            };

            worker.RunWorkerAsync();

            Assert.True(completed.Wait(TimeSpan.FromSeconds(60)));
            Assert.Null(error);
        }

        // What the simulated board runs on the header, as stored.
        private string BoardFan(int fan)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(m_dataFolder, "Board.json")))["Fans"][fan].ToJsonString();
        }
    }
}
