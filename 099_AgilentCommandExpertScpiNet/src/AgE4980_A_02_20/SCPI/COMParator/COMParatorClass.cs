/*
 * Builds the comparator part of the SCPI command tree by handing one ISource to each child
 * constructor and keeping the resulting objects for the life of this instance. Grouping children
 * such as BIN build their own children from the same source, so one constructor call prepares the
 * whole comparator subtree. The getters only expose those fixed instances, and all instrument
 * traffic goes through the leaf classes' Command and Query methods.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator {
    /// <summary>
    /// Root of the comparator subtree; it only builds and exposes the nine child nodes.
    /// </summary>
    public class COMParatorClass {
        
        /// <summary>
        /// These fields are assigned only in the constructor and never reassigned, so each node
        /// object is shared by every caller of its getter.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.ABIN.ABINClass _ABINField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BEEPer.BEEPerClass _BEEPerField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.BINClass _BINField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.MODE.MODEClass _MODEField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SEQuence.SEQuenceClass _SEQuenceField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SLIMit.SLIMitClass _SLIMitField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.STATe.STATeClass _STATeField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SWAP.SWAPClass _SWAPField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance.TOLeranceClass _TOLeranceField;
        
        /// <summary>
        /// Each child resolves its own node in its own constructor, so creating this object runs
        /// every comparator node lookup at once. Leaf nodes that swallow a lookup failure do not
        /// stop construction; they stay unusable until called.
        /// </summary>
        internal COMParatorClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // The children do not depend on one another, so their construction order is free.
            this._ABINField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.ABIN.ABINClass(rh);
            this._BEEPerField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BEEPer.BEEPerClass(rh);
            // BIN is a grouping node that constructs CLEar and COUNt with this same source, so
            // this single line runs two more node lookups.
            this._BINField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.BINClass(rh);
            this._MODEField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.MODE.MODEClass(rh);
            this._SEQuenceField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SEQuence.SEQuenceClass(rh);
            this._SLIMitField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SLIMit.SLIMitClass(rh);
            this._STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.STATe.STATeClass(rh);
            this._SWAPField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SWAP.SWAPClass(rh);
            // If any child constructor throws an exception it does not catch, the exception
            // propagates and this object is never created.
            this._TOLeranceField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance.TOLeranceClass(rh);
        }
        
        /// <summary>
        /// Each getter returns the same instance created in the constructor, never a new one per
        /// call.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.ABIN.ABINClass ABIN {
            get {
                return this._ABINField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BEEPer.BEEPerClass BEEPer {
            get {
                return this._BEEPerField;
            }
        }
        
        /// <summary>
        /// BIN returns a grouping object rather than a behavior, so callers go one level deeper,
        /// for example BIN.CLEar.Command() to reset the counters.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.BINClass BIN {
            get {
                return this._BINField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.MODE.MODEClass MODE {
            get {
                return this._MODEField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SEQuence.SEQuenceClass SEQuence {
            get {
                return this._SEQuenceField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SLIMit.SLIMitClass SLIMit {
            get {
                return this._SLIMitField;
            }
        }
        
        /// <summary>
        /// This is the comparator's own STATeClass from the COMParator namespace, a different type
        /// from the BIAS STATeClass.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SWAP.SWAPClass SWAP {
            get {
                return this._SWAPField;
            }
        }
        
        /// <summary>
        /// Like the other getters, this is virtual, so a subclass can override it to return a
        /// different node object.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance.TOLeranceClass TOLerance {
            get {
                return this._TOLeranceField;
            }
        }
    }
}
