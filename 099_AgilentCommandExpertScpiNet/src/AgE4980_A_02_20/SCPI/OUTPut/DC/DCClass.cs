/*
 * Adds the DC step under OUTPut and holds no instrument behavior itself. The constructor forwards
 * the source to the ISOLation child, reached as output.DC.ISOLation.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC {
    /// <summary>
    /// Pass-through level leading to ISOLation.
    /// </summary>
    public class DCClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.ISOLationClass _ISOLationField;
        
        internal DCClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._ISOLationField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.ISOLationClass(rh);
        }
        
        /// <summary>
        /// Hands back the one ISOLation object built at construction.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.ISOLationClass ISOLation {
            get {
                return this._ISOLationField;
            }
        }
    }
}
