using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.STATe {
    /// <summary>
    /// Sets or queries the comparator function state.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syntax: :COMParator:STATe
    /// </para></remarks>
    public class STATeClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // If lookup fails with NullReferenceException, _behavior remains null and each
                // later call throws.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:STATe")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the set syntax and index 1 the query syntax; the two timeouts are
                // tuned separately.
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
        /// Range: {OFF|0|ON|1}
        /// Command Syntax: <Boolean>
        /// :COMParator:STATe {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(bool boolean) {
            // All three overloads box their argument and invoke syntax 0; only the type of the
            // value handed to the behaviour layer differs.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = boolean;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: {OFF|0|ON|1}
        /// Command Syntax: <Boolean>
        /// :COMParator:STATe {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(int boolean) {
            // The int is forwarded as is, with no clamp to 0 or 1.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = boolean;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: {OFF|0|ON|1}
        /// Command Syntax: <Boolean>
        /// :COMParator:STATe {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(string boolean) {
            // The string is forwarded verbatim; the documented tokens are OFF, 0, ON and 1.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = boolean;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :COMParator:STATe?
        /// </remarks>
        public virtual void Query(out bool boolean) {
            object[] _parameters = new object[0];
            // Index 1 selects the query syntax, and its reply must begin with a boxed bool.
            object[] _response = this._behavior.Invoke(1, _parameters);
            boolean = ((bool)(_response[0]));
        }
    }
}
