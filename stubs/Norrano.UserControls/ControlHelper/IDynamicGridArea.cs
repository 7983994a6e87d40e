// Stand-in for the maker's layout contract (Norrano.UserControls.ControlHelper): a panel that lays its grids out again, e.g. after a resize.
namespace Norrano.UserControls.ControlHelper
{
    public interface IDynamicGridArea
    {
        void ArrangeGrids();
    }
}
