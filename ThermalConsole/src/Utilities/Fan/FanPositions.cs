/*
 * Lists fan placements with fixed integer values, where zero marks an unknown position.
 */
namespace ThermalConsole.Utilities.Fan
{
    public enum FanPositions
    {
        Unknown =0,
        Processor = 1,
        Front = 2,
        Rear = 3,
        LeftSide =4,
        RightSide =5,
        Top = 6,
        Bottom = 7
    }
}
