using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SLIMit {
    /// <summary>
    /// Sets or queries the judgment limits of secondary parameter, which will be used
    /// for the SORT mode.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syntax: :COMParator:SLIMit
    /// </para></remarks>
    public class SLIMitClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal SLIMitClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // A NullReferenceException during lookup leaves _behavior null and defers the
                // failure to first use.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:SLIMit")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Command and Query each have their own timeout slot, at indices 0 and 1.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Query timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: -1E7 to +1E7 
        /// Command Syntax: <Numeric#1>[,<Numeric#2>]
        /// :COMParator:SLIMit <limit_low>[,<limit_high>]{<Numeric>}
        /// </remarks>
        public virtual void Command(double low, double high) {
            // Both limits are always sent, even though the syntax makes the high limit optional.
            // The range is -1E7 to +1E7.
            object[] _parameters;
            object[] _tempParameters = new object[2];
            // The low limit must come first and the high limit second, because the position in the
            // array decides which limit each value sets.
            _tempParameters[0] = low;
            _tempParameters[1] = high;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :COMParator:SLIMit?
        /// </remarks>
        public virtual void Query(out double low, out double high) {
            object[] _parameters = new object[0];
            // The reply must carry two elements that are boxed doubles, or the casts throw.
            object[] _response = this._behavior.Invoke(1, _parameters);
            low = ((double)(_response[0]));
            high = ((double)(_response[1]));
        }
    }
}
