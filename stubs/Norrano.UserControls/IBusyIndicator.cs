// Stand-in for the maker's busy-indicator contract (Norrano.UserControls): a panel that tells its host when a long operation begins and stops.
using System;

namespace Norrano.UserControls
{
    public interface IBusyIndicator
    {
        event EventHandler BusyBegin;

        event EventHandler BusyStop;

        bool BusyStatus { get; set; }
    }
}
