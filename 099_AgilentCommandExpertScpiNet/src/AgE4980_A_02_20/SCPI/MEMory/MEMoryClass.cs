/*
 * Exposes the MEMory branch of the instrument's SCPI tree as fixed child objects, each built in
 * the constructor from the caller's source and returned by a matching read-only property. Callers
 * reach commands by chaining, e.g. mem.DIM.Query(name, out size).
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory {
    /// <summary>
    /// Groups the MEMory child nodes; all four share one source and are created once.
    /// </summary>
    public class MEMoryClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.CLEar.CLEarClass _CLEarField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.DIM.DIMClass _DIMField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.FILL.FILLClass _FILLField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.READ.READClass _READField;
        
        /// <summary>
        /// Each child resolves its own node; one that fails leaves only that child unusable.
        /// </summary>
        internal MEMoryClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Children are created in field order. Any exception a child constructor lets through,
            // such as a failed cast of a node's resource, aborts the whole MEMoryClass
            // construction and leaves the later fields unassigned.
            this._CLEarField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.CLEar.CLEarClass(rh);
            this._DIMField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.DIM.DIMClass(rh);
            this._FILLField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.FILL.FILLClass(rh);
            this._READField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.READ.READClass(rh);
        }
        
        /// <summary>
        /// The properties are virtual and only read the fields, so every call returns the same
        /// child. A timeout set through that child therefore holds for later calls.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.CLEar.CLEarClass CLEar {
            get {
                return this._CLEarField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.DIM.DIMClass DIM {
            get {
                return this._DIMField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.FILL.FILLClass FILL {
            get {
                return this._FILLField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.READ.READClass READ {
            get {
                return this._READField;
            }
        }
    }
}
