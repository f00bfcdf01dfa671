using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat.ASCii;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat.BORDer;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat.DATA;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FORMat {
    /// <summary>
    ///Allows access to the 'FORMat' subsystem.
    ///</summary>
    public class FORMatClass {
        
        private ASCiiClass _ASCiiField;
        
        private BORDerClass _BORDerField;
        
        private DATAClass _DATAField;
        
        internal FORMatClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // The three children are built eagerly; each swallows its own lookup failure and fails
            // only when used.
            _ASCiiField = new ASCiiClass(rh);
            _BORDerField = new BORDerClass(rh);
            _DATAField = new DATAClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'ASCii' subsystem.
        ///</summary>
        public virtual ASCiiClass ASCii {
            get {
                // Always the instance built in the constructor.
                return _ASCiiField;
            }
        }
        
        /// <summary>
        ///Provides access to the 'BORDer' subsystem.
        ///</summary>
        public virtual BORDerClass BORDer {
            get {
                return _BORDerField;
            }
        }
        
        /// <summary>
        ///Provides access to the 'DATA' subsystem.
        ///</summary>
        public virtual DATAClass DATA {
            get {
                return _DATAField;
            }
        }
    }
}
