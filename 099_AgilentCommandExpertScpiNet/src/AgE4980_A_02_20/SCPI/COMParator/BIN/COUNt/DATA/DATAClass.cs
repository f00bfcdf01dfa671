using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.DATA {
    /// <summary>
    /// Queries the total comparator count judged by the current cabinet. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Type: Query
    /// Syntax: :COMParator:BIN:COUNt:DATA?
    /// </para></remarks>
    public class DATAClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal DATAClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // If the node is not found, _behavior stays null and the first Query call throws
                // instead of the constructor.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:BIN:COUNt:DATA")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Query timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                // This node is query-only, so syntax 0 is the query and its timeout is the read
                // timeout for the whole reply.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        /// <remarks>
        /// The syntax definition of the received return message
        /// 
        /// Range: 
        /// Query Syntax: Return Parameter
        /// :COMPARATOR:BIN:COUNt:DATA? Integer,Integer,Integer,Integer,Integer,Integer,Integer,Integer,Integer,Integer,Integer
        /// </remarks>
        public virtual void Query(out int bin1, out int bin2, out int bin3, out int bin4, out int bin5, out int bin6, out int bin7, out int bin8, out int bin9, out int outOfBin, out int auxBin) {
            object[] _parameters = new object[0];
            // The reply must hold at least eleven values. A shorter reply throws
            // IndexOutOfRangeException before any out parameter is set by this code.
            object[] _response = this._behavior.Invoke(0, _parameters);
            // Each unboxing cast needs the element to be a boxed int exactly; a boxed long or
            // double throws InvalidCastException.
            bin1 = ((int)(_response[0]));
            bin2 = ((int)(_response[1]));
            bin3 = ((int)(_response[2]));
            bin4 = ((int)(_response[3]));
            bin5 = ((int)(_response[4]));
            bin6 = ((int)(_response[5]));
            bin7 = ((int)(_response[6]));
            bin8 = ((int)(_response[7]));
            bin9 = ((int)(_response[8]));
            // The order is fixed: positions 0 to 8 are bins 1 to 9, position 9 is out-of-bin and
            // position 10 is the auxiliary bin.
            outOfBin = ((int)(_response[9]));
            auxBin = ((int)(_response[10]));
        }
    }
}
