using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.CBIas;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.CBIas.STATe {
    public class STATeClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // If this lookup throws NullReferenceException, _behavior stays null, and every
                // member below throws on first use.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("CONTrol:CBIas:STATe")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the set syntax and index 1 the query syntax, each with its own read
                // timeout.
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
        /// :CONTROL:CBIAS:STATE {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(bool state) {
            // All three overloads send one boxed value through syntax 0; the behaviour layer
            // formats it as the Boolean token.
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
        /// :CONTROL:CBIAS:STATE {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(int state) {
            // The int is not clamped, so only 0 and 1 fall inside the documented range.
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
        /// :CONTROL:CBIAS:STATE {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(string state) {
            // The string is sent unchecked and should be OFF, 0, ON or 1.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = state;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :CONTROL:CBIAS:STATE?
        /// </remarks>
        public virtual void Query(out bool state) {
            object[] _parameters = new object[0];
            // The query uses syntax 1, and its first reply element must be a boxed bool.
            object[] _response = this._behavior.Invoke(1, _parameters);
            state = ((bool)(_response[0]));
        }
    }
}
