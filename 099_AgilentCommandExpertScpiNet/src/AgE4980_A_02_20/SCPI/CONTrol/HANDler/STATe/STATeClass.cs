using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.HANDler;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.HANDler.STATe {
    public class STATeClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // A NullReferenceException during lookup leaves _behavior null, and the first use
                // throws.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CONTrol:HANDler:STATe")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // The set timeout is at index 0 and the query timeout at index 1; they are changed
                // independently.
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
        /// :CONTROL:HANDLER:STATE {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(bool state) {
            // Each overload boxes one value and invokes syntax 0; only the argument type differs.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = state;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: {OFF|0|ON|1}
        /// Command Syntax: <Boolean>
        /// :CONTROL:HANDLER:STATE {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(int state) {
            // The int is forwarded without a range check; the documented values are 0 and 1.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = state;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: {OFF|0|ON|1}
        /// Command Syntax: <Boolean>
        /// :CONTROL:HANDLER:STATE {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(string state) {
            // The string is forwarded verbatim and should be OFF, 0, ON or 1.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = state;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :CONTROL:HANDLER:STATE?
        /// </remarks>
        public virtual void Query(out bool state) {
            object[] _parameters = new object[0];
            // Index 1 is the query syntax, and its reply's first element must be a boxed bool.
            object[] _response = this._behavior.Invoke(1, _parameters);
            state = ((bool)(_response[0]));
        }
    }
}
