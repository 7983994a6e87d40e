// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common): the device a temperature input belongs to.
namespace Norrano.EnvironmentControl.Common
{
    public enum ProductDeviceTypes
    {
        Unknown = 0,

        // The board's own sensors, the CPU's among them: Motherboard, CPU (ThermalConsole advanced page).
        Motherboard = 1,
        CPU = 1,

        // The graphics card: GraphicsCard, GPU, VGA (ThermalConsole), NVIDIA_GPU (sensord).
        GraphicsCard = 2,
        GPU = 2,
        VGA = 2,
        NVIDIA_GPU = 2,
    }
}
