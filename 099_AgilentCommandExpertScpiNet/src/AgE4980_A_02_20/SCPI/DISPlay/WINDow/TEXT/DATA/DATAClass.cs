namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.TEXT.DATA {
    /// <summary>
    ///Allows access to the 'DATA' subsystem.
    ///</summary>
    public class DATAClass {
        
        private FMSD.FMSDClass _FMSDField;
        
        internal DATAClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            _FMSDField = new FMSD.FMSDClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'FMSD' subsystem.
        ///</summary>
        public virtual FMSD.FMSDClass FMSD {
            get {
                return _FMSDField;
            }
        }
    }
}
