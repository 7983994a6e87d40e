using System;
using System.Collections.Generic;

namespace ThermalConsole.MetroDialog.Structures
{
    /// <summary>
    /// The headers chosen in the synchronized-selection dialog: entry i is true when fan header i
    /// takes the configuration.
    /// </summary>
    public class FanControlConfigurationSynchronizedSelectionChangedEventArgs : EventArgs
    {
        public FanControlConfigurationSynchronizedSelectionChangedEventArgs(List<bool> newSelectedIndexTable)
        {
            this.NewSelectedIndexTable = newSelectedIndexTable;
        }

        public List<bool> NewSelectedIndexTable { get; private set; }
    }
}
