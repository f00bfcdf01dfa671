/*
 * Holds the AUTO and VALue wrappers for the DC isolation level and hands them out through
 * same-named read-only properties; both children are created once in the constructor and the same
 * instances are returned on every read.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel {
    /// <summary>
    /// Groups AUTO and VALue under the isolation level; both built once from the same source.
    /// </summary>
    public class LEVelClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.AUTO.AUTOClass _AUTOField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.VALue.VALueClass _VALueField;
        
        internal LEVelClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._AUTOField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.AUTO.AUTOClass(rh);
            this._VALueField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.VALue.VALueClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.AUTO.AUTOClass AUTO {
            get {
                return this._AUTOField;
            }
        }
        
        /// <summary>
        /// Like AUTO, this returns the one object made at construction; the field is never
        /// reassigned, so repeated reads yield the same instance.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.VALue.VALueClass VALue {
            get {
                return this._VALueField;
            }
        }
    }
}
