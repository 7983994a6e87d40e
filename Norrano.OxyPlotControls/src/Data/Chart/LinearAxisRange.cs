/*
 * Holds a minimum and maximum for a linear axis and raises PropertyChanged with the property's
 * name whenever either value actually changes, so bound views refresh only on real changes.
 * Nothing keeps Minimum below Maximum; the caller is responsible for setting them to a sensible
 * pair, in either order.
 */
using System.ComponentModel;

namespace Norrano.OxyPlotControls.Data.Chart
{
    public class LinearAxisRange : INotifyPropertyChanged
    {
        #region Member variables
        private double m_minimum;
        private double m_maximum;
        #endregion

        #region Properties
        public double Maximum
        {
            get
            {
                return m_maximum;
            }
            set
            {
                // Uses exact double comparison, so assigning the current value again raises no
                // event.
                if (m_maximum != value)
                {
                    m_maximum = value;
                    onPropertyChanged(this, "Maximum");
                }
            }
        }
        public double Minimum
        {
            get
            {
                return m_minimum;
            }
            set
            {
                if (m_minimum != value)
                {
                    m_minimum = value;
                    onPropertyChanged(this, "Minimum");
                }
            }
        }
        #endregion

        #region Event handler
        public event PropertyChangedEventHandler PropertyChanged;

        private void onPropertyChanged(object sender, string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
