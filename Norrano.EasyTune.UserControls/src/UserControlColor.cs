namespace Norrano.EasyTune.UserControls
{
    /// <summary>
    /// The colour theme of the panels. The panels draw Blue, Green, Orange and Red; any other
    /// colour is drawn as Blue.
    /// </summary>
    public enum UserControlColor
    {
        Unknown = 0,
        Blue = 1,
        Green = 2,
        Orange = 3,
        Red = 4,
        Amber = 5,
        Silver = 6,
        Pink = 7,
    }
}
