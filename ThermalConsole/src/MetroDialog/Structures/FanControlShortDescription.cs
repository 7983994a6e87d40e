namespace ThermalConsole.MetroDialog.Structures
{
    /// <summary>
    /// One fan header as the synchronized-selection dialog lists it: its title, whether it is
    /// chosen, and whether it can stop its fan (auto fan stop).
    /// </summary>
    public class FanControlShortDescription
    {
        public string Title { get; set; }

        public bool IsSelected { get; set; }

        public bool IsSupported4AutoFanStop { get; set; }
    }
}
