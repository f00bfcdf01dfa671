using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance.NOMinal {
    /// <summary>
    /// Sets or queries the nominal value for calculating judgment limits for grading
    /// and tolerance modes.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syntax: :COMParator:TOLerance:NOMinal
    /// </para></remarks>
    public class NOMinalClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal NOMinalClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // A NullReferenceException during lookup leaves _behavior null and postpones the
                // failure.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:TOLerance:NOMinal")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // The set timeout is stored at index 0 and the query timeout at index 1.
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
        /// Command Syntax: <Numeric#1>
        /// :COMParator:TOLerance:NOMinal <numeric>
        /// </remarks>
        public virtual void Command(double numeric) {
            // The nominal value is boxed as a double and sent unchanged; the range is -1E7 to
            // +1E7, and this code does not check it.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = numeric;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :COMParator:TOLerance:NOMinal?
        /// </remarks>
        public virtual void Query(out double numeric) {
            object[] _parameters = new object[0];
            // The reply's first element must be a boxed double, or the cast throws
            // InvalidCastException.
            object[] _response = this._behavior.Invoke(1, _parameters);
            numeric = ((double)(_response[0]));
        }
    }
}
