using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.TEXT.DATA.FMSD.STATe;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.TEXT.DATA.FMSD {
    /// <summary>
    ///Allows access to the 'FMSD' subsystem.
    ///</summary>
    public class FMSDClass {
        
        private DATA.DATAClass _DATAField;
        
        private STATeClass _STATeField;
        
        internal FMSDClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Both children are built eagerly from the same source, so a failed lookup in either
            // only surfaces when that child is used.
            _DATAField = new DATA.DATAClass(rh);
            _STATeField = new STATeClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'DATA' subsystem.
        ///</summary>
        public virtual DATA.DATAClass DATA {
            get {
                // Always returns the instance created in the constructor.
                return _DATAField;
            }
        }
        
        /// <summary>
        ///Provides access to the 'STATe' subsystem.
        ///</summary>
        public virtual STATeClass STATe {
            get {
                // Always returns the instance created in the constructor.
                return _STATeField;
            }
        }
    }
}
