/*
 * Before WPF's own startup runs, this calls Change2ExeDirectory on a new WorkingDirectory and then
 * WpfSingleInstance.Make.
 */
using System.Windows;
using Norrano.Shell;
using Norrano.SystemManagement;

namespace ThermalConsole
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            new WorkingDirectory().Change2ExeDirectory();

            WpfSingleInstance.Make();

            // This comes after both calls so that the Startup event is raised only once they have
            // run.
            base.OnStartup(e);
        }
    }
}
