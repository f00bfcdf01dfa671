/*
 * Ends the chain of path objects from OUTPut through DC to ISOLation. The source passed down from
 * OUTPutClass reaches the LEVel and STATe nodes unchanged, as in output.DC.ISOLation.LEVel.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation {
    /// <summary>
    /// Groups LEVel and STATe under DC isolation; both built from the same source.
    /// </summary>
    public class ISOLationClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.LEVelClass _LEVelField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.STATe.STATeClass _STATeField;
        
        /// <summary>
        /// LEVel is built before STATe, so an exception from the LEVel constructor means STATe is
        /// never created.
        /// </summary>
        internal ISOLationClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._LEVelField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.LEVelClass(rh);
            this._STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.STATe.STATeClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.LEVel.LEVelClass LEVel {
            get {
                return this._LEVelField;
            }
        }
        
        /// <summary>
        /// This STATe type belongs to DC isolation and is a different type from the MMEMory STATe
        /// classes.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.ISOLation.STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
