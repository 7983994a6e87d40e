/*
 * How the fan editors snap a dragged point: with XAxisEvent, odd rounded coordinates are raised to the next even number.
 */
using System;

namespace Norrano.OxyPlotControls.Fan
{
    [Flags]
    public enum CoordinateNumberRules
    {
        None = 0,
        XAxisEvent = 1,
    }
}
