using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.DATA;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.CLEar;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.STATe;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt {
    /// <summary>
    /// Sets or reads the total binning count. 
    /// </summary>
    public class COUNtClass {
        
        /// <summary>
        /// Each child wrapper is built once in the constructor, so every caller of this node shares
        /// the same instance and the same timeout settings.
        /// </summary>
        private CLEarClass _CLEarField;
        
        private DATAClass _DATAField;
        
        private STATeClass _STATeField;
        
        /// <summary>
        /// All three children resolve their own nodes from the same source handle, so no child
        /// depends on another being built first.
        /// </summary>
        internal COUNtClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._CLEarField = new CLEarClass(rh);
            this._DATAField = new DATAClass(rh);
            this._STATeField = new STATeClass(rh);
        }
        
        /// <summary>
        /// Clears the number of total count judged by the comparator function. 
        /// </summary>
        /// <remarks>
        /// <para>
        /// Type: Command
        /// Syntax: :COMParator:BIN:COUNt:CLEar
        /// </para></remarks>
        public virtual CLEarClass CLEar {
            // This returns the cached instance, so a timeout set through one reference holds for
            // every later use.
            get {
                return this._CLEarField;
            }
        }
        
        /// <summary>
        /// Queries the total comparator count judged by the current cabinet. 
        /// </summary>
        /// <remarks>
        /// <para>
        /// Type: Query
        /// Syntax: :COMParator:BIN:COUNt:DATA?
        /// </para></remarks>
        public virtual DATAClass DATA {
            get {
                return this._DATAField;
            }
        }
        
        /// <summary>
        /// Sets or queries the enable/disable for counting up the total comparator count. 
        /// </summary>
        /// <remarks>
        /// <para>
        /// Syntax: :COMParator:BIN:COUNt:STATe
        /// </para></remarks>
        public virtual STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
