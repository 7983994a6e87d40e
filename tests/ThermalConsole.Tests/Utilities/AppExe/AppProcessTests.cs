using System.Diagnostics;
using ThermalConsole.Utilities.AppExe;
using Xunit;

namespace ThermalConsole.Tests.Utilities.AppExe
{
    public class AppProcessTests
    {
        // The alert page's Apply starts the daemon whatever happened; with no thermald.exe beside the program it must
        // start nothing and not throw.
        [Fact]
        public void ThermalDaemonApp_Start_StartsNothingWhenTheDaemonIsNotBesideTheProgram()
        {
            Assert.False(new ThermalDaemonApp().Start());
        }

        // The Hardware Monitor button brings a running program to the front instead of starting another: the running
        // check finds a process by its exe's file name.
        [Fact]
        public void IsProcessExist_FindsARunningProgramByItsExeName()
        {
            string runningExe;
            using (Process current = Process.GetCurrentProcess())
            {
                runningExe = current.ProcessName + ".exe";
            }

            Assert.True(new AppProcess(runningExe).IsProcessExist());
            Assert.False(new AppProcess("NoSuchProgramOfThisSuite.exe").IsProcessExist());
        }
    }
}
