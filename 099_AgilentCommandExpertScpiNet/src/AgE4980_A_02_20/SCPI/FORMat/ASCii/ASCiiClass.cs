using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat.ASCii.LONG;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat.ASCii {
    /// <summary>
    ///Allows access to the 'ASCii' subsystem.
    ///</summary>
    public class ASCiiClass {
        
        private LONGClass _LONGField;
        
        internal ASCiiClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Built once; the LONG property always returns this instance.
            _LONGField = new LONGClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'LONG' subsystem.
        ///</summary>
        public virtual LONGClass LONG {
            get {
                return _LONGField;
            }
        }
    }
}
