/*
 * Groups the four monitor children under FUNCtion:SMONitor: IAC, IDC, VAC and VDC. The constructor
 * builds each child from the same source, and each child builds its own STATe wrapper. So all four
 * STATe node lookups happen while this object is being constructed. The getters only return the
 * private fields set here, so every read yields the same instance and none of them is null.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor
{
    public class SMONitorClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IAC.IACClass _IACField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IDC.IDCClass _IDCField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VAC.VACClass _VACField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VDC.VDCClass _VDCField;
        
        /// <summary>
        /// Each child gets rh unchanged, so each leaf can resolve its own full path against the
        /// same source.
        /// </summary>
        internal SMONitorClass(ISource rh)
        {
            _IACField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IAC.IACClass(rh);
            _IDCField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IDC.IDCClass(rh);
            _VACField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VAC.VACClass(rh);
            _VDCField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VDC.VDCClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IAC.IACClass IAC
        {
            get
            {
                return _IACField;
            }
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IDC.IDCClass IDC
        {
            get
            {
                return _IDCField;
            }
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VAC.VACClass VAC
        {
            get
            {
                return _VACField;
            }
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VDC.VDCClass VDC
        {
            get
            {
                return _VDCField;
            }
        }
    }
}
