/*
 * Declares an empty internal class, usable only within this assembly.
 */
namespace Norrano.OxyPlotControls.Data
{
    internal class SensorUnitContainer
    {
    }
}
