// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common): the device a temperature input belongs to.
namespace Norrano.EnvironmentControl.Common
{
    public enum ProductDeviceTypes
    {
        Unknown = 0,

        // The board's own sensors, the CPU's among them: Motherboard, CPU (005 advanced page).
        Motherboard = 1,
        CPU = 1,

        // The graphics card: GraphicsCard, GPU, VGA (005), NVIDIA_GPU (004).
        GraphicsCard = 2,
        GPU = 2,
        VGA = 2,
        NVIDIA_GPU = 2,
    }
}
