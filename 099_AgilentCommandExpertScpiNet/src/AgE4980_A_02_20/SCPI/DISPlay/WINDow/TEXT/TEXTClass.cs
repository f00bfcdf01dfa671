namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.TEXT {
    /// <summary>
    ///Allows access to the 'TEXT' subsystem.
    ///</summary>
    public class TEXTClass {
        
        private DATA.DATAClass _DATAField;
        
        internal TEXTClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Built once per instance; the DATA property never creates a new object.
            _DATAField = new DATA.DATAClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'DATA' subsystem.
        ///</summary>
        public virtual DATA.DATAClass DATA {
            get {
                // Returns the shared child created in the constructor.
                return _DATAField;
            }
        }
    }
}
