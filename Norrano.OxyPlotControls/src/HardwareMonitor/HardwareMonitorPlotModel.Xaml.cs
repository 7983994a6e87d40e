using System.Windows;
using System.Windows.Controls;

using Norrano.SkinColor;
using OxyPlot;
using OxyPlot.Axes;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.OxyPlotControls.Data;

namespace Norrano.OxyPlotControls.HardwareMonitor
{
    /// <summary>
    /// Interaction logic for HardwareMonitorPlotModel.xaml
    /// </summary>
    public partial class HardwareMonitorPlotModel : UserControl
    {
    }
}
