using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance.BIN {
    /// <summary>
    /// Sets or queries judgment limits for each bin number in the TOLerance mode.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syntax: :COMParator:TOLerance:BIN
    /// </para></remarks>
    public class BINClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal BINClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // If lookup throws NullReferenceException, _behavior stays null until first use.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:TOLerance:BIN")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Syntax 0 is the set form and syntax 1 the query form.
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
        /// Range: 
        /// Command Syntax: {<BIN_number>|ALL},<limit_low>[,<limit_high>]{<Numeric#1>[,<Numeric#2>]}
        /// :COMParator:TOLerance:BIN {<BIN_number>|ALL},<limit_low>[,<limit_high>]
        /// </remarks>
        public virtual void Command(uint BIN_num_, double low, double high) {
            // Three values are always sent: the bin number, the low limit and the high limit. The
            // high limit is sent even though the syntax marks it optional.
            object[] _parameters;
            object[] _tempParameters = new object[3];
            _tempParameters[0] = BIN_num_;
            _tempParameters[1] = low;
            _tempParameters[2] = high;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: 
        /// Command Syntax: {<BIN_number>|ALL},<limit_low>[,<limit_high>]{<Numeric#1>[,<Numeric#2>]}
        /// :COMParator:TOLerance:BIN {<BIN_number>|ALL},<limit_low>[,<limit_high>]
        /// </remarks>
        public virtual void Command(object BIN_num_, double low, double high) {
            // This overload exists so the first argument can be a non-number, for example the ALL
            // token.
            object dbnull_BIN_num_ = BIN_num_;
            // DBNull.Value is turned into null before the call, so callers coming from data-table
            // code reach the behaviour layer with a plain null.
            if ((BIN_num_ == System.DBNull.Value)) {
                dbnull_BIN_num_ = null;
            }
            object[] _parameters;
            object[] _tempParameters = new object[3];
            // Any other object, such as a string or a boxed number, is passed through unchanged.
            _tempParameters[0] = dbnull_BIN_num_;
            _tempParameters[1] = low;
            _tempParameters[2] = high;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :COMParator:TOLerance:BIN? {<BIN_number>|ALL}
        /// </remarks>
        public virtual void Query(uint BIN_num_, out double low, out double high) {
            object[] __parameters;
            object[] __tempParameters = new object[1];
            // The bin number is the only argument of the query. The reply still must hold two
            // doubles, the low limit and then the high limit.
            __tempParameters[0] = BIN_num_;
            __parameters = __tempParameters;
            object[] _response = this._behavior.Invoke(1, __parameters);
            low = ((double)(_response[0]));
            high = ((double)(_response[1]));
        }
        /// <remarks>
        /// Syntax: :COMParator:TOLerance:BIN? {<BIN_number>|ALL}
        /// </remarks>
        public virtual void Query(object BIN_num_, out double low, out double high) {
            object dbnull_BIN_num_ = BIN_num_;
            // This is the same DBNull-to-null mapping as in the object Command overload, so that
            // both overloads treat DBNull alike.
            if ((BIN_num_ == System.DBNull.Value)) {
                dbnull_BIN_num_ = null;
            }
            object[] __parameters;
            object[] __tempParameters = new object[1];
            __tempParameters[0] = dbnull_BIN_num_;
            __parameters = __tempParameters;
            object[] _response = this._behavior.Invoke(1, __parameters);
            // Only the first two reply elements are read. If the reply has fewer than two, this
            // throws IndexOutOfRangeException.
            low = ((double)(_response[0]));
            high = ((double)(_response[1]));
        }
    }
}
