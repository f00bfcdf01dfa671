using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor.IAC;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor.IDC;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor.VAC;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor.VDC;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor {
    /// <summary>
    ///Allows access to the 'SMONitor' subsystem.
    ///</summary>
    public class SMONitorClass {
        
        private IACClass _IACField;
        
        private IDCClass _IDCField;
        
        private VACClass _VACField;
        
        private VDCClass _VDCField;
        
        internal SMONitorClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // All four monitors are built eagerly from the same source; a missing node only
            // surfaces when that monitor is used.
            _IACField = new IACClass(rh);
            _IDCField = new IDCClass(rh);
            _VACField = new VACClass(rh);
            _VDCField = new VDCClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'IAC' subsystem.
        ///</summary>
        public virtual IACClass IAC {
            get {
                // Always the instance built in the constructor.
                return _IACField;
            }
        }
        
        /// <summary>
        ///Provides access to the 'IDC' subsystem.
        ///</summary>
        public virtual IDCClass IDC {
            get {
                return _IDCField;
            }
        }
        
        /// <summary>
        ///Provides access to the 'VAC' subsystem.
        ///</summary>
        public virtual VACClass VAC {
            get {
                return _VACField;
            }
        }
        
        /// <summary>
        ///Provides access to the 'VDC' subsystem.
        ///</summary>
        public virtual VDCClass VDC {
            get {
                return _VDCField;
            }
        }
    }
}
