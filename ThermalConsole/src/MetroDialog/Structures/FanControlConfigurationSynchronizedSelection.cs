using System;
using System.Collections.Generic;

namespace ThermalConsole.MetroDialog.Structures
{
    /// <summary>
    /// The fan headers a configuration can be copied to: one description per header, in header
    /// order, and the index of the header the configuration comes from.
    /// </summary>
    public class FanControlConfigurationSynchronizedSelection : ICloneable
    {
        public FanControlConfigurationSynchronizedSelection()
        {
            this.Descriptions = new List<FanControlShortDescription>();
        }

        public int Index { get; set; }

        public List<FanControlShortDescription> Descriptions { get; private set; }

        /// <summary>
        /// Copies the descriptions too, so a dialog can change the copy without touching this one.
        /// </summary>
        public object Clone()
        {
            FanControlConfigurationSynchronizedSelection clone = new FanControlConfigurationSynchronizedSelection() { Index = this.Index };

            foreach (FanControlShortDescription description in this.Descriptions)
            {
                clone.Descriptions.Add(new FanControlShortDescription()
                {
                    Title = description.Title,
                    IsSelected = description.IsSelected,
                    IsSupported4AutoFanStop = description.IsSupported4AutoFanStop,
                });
            }

            return clone;
        }
    }
}
