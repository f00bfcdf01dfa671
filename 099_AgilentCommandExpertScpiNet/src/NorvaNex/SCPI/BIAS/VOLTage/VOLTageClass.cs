namespace Agilent.CommandExpert.ScpiNet.NorvaNex.SCPI.BIAS.VOLTage {
    
    
    /// <summary>
    /// Grouping node for BIAS:VOLTage; it exposes the settable voltage LEVel.
    /// </summary>
    public class VOLTageClass {
        
        private Agilent.CommandExpert.ScpiNet.NorvaNex.SCPI.BIAS.VOLTage.LEVel.LEVelClass _LEVelField;
        
        internal VOLTageClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Built eagerly with the same source, so the lookup runs when this object is
            // constructed.
            this._LEVelField = new Agilent.CommandExpert.ScpiNet.NorvaNex.SCPI.BIAS.VOLTage.LEVel.LEVelClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.NorvaNex.SCPI.BIAS.VOLTage.LEVel.LEVelClass LEVel {
            get {
                return this._LEVelField;
            }
        }
    }
}
