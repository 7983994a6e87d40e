using System.Windows;
using System.Windows.Controls;

namespace ThermalConsole.Features.CustomUserControls
{
    /// <summary>
    /// Board sizes the diagram control can draw; no value set means ATX.
    /// </summary>
    public enum MotherboardFormFactors
    {
        ATX,
        MicroATX,
        MiniITX
    }
}
