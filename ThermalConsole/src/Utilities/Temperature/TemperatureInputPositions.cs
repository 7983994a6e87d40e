namespace ThermalConsole.Utilities.Temperature
{
    // Do not alter the definition order or change its values, these values are coordinated with the LibInformation.xml.
    // Include add UIValuePosition and Listeners.
    public enum TemperatureInputPositions
    {
        System_1 = 0,
        PCH = 1,
        Processor = 2,
        PCIEX16_1 = 3,
        VRM = 4,
        EC_1 = 5,
        PCIEX16_2 = 6,
        EC_2 = 7,
        System_2 = 8,
        VSOC = 9,

        /// <summary>
        /// Jumps from 9 to 32, leaving 10 to 31 unused; new board sensors fit below 32 without
        /// moving this value.
        /// </summary>
        GraphicsCard = 32,
    }

    /// <summary>
    /// Values are stored by number, so renumbering changes what saved or mapped positions mean.
    /// </summary>
    internal enum MotherboardLayoutComponentPositions
    {
        /// <summary>
        /// Zero means no layout position is assigned: the board has no such part or sensor, under
        /// every name the layouts use for it.
        /// </summary>
        None = 0,
        NoPosition = 0,
        Unknown = 0,
        NotExistFeature = 0,
        FrontOfCPU = 1,
        RightSideOfCPU = 2,
        RightSideOfATXPowerConnector24pin = 3,
        LeftSideOfATXPowerConnector24pin=4,
        LeftSideOfATXPowerConnector24pin2=5,

        PCIEX16 = 6,
        BackOfLastPCIeSlot = 7,
        PCH = 8,
        LeftSideOfPCH = 9,
        RightSideOfDDR1 = 10,
        RightSideOfDDR2 = 11,
        RightSideOfF_PANEL1 = 12,
        RightSideOfF_PANEL2 = 13

    }

}
