/*
 * Wraps a single float so bindings get a change notification on every assignment of Float, even
 * one storing the same value again. ToString formats the float with the current culture.
 */
using CalroVex.Common.PrismUtility;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public class FloatPropertyChangeWrapper : NotificationObject
    {
        #region Data Members

        private float _float;

        #endregion

        #region Accessors

        public float Float
        {
            get { return _float; }
            set
            {
                _float = value;
                RaisePropertyChanged("Float");
            }
        }

        #endregion

        #region ToString
        public override string ToString()
        {
            return Float.ToString();
        }
        #endregion
    }
}
