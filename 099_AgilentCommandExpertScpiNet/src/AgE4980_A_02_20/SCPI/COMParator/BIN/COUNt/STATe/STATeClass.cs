using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.STATe {
    /// <summary>
    /// Sets or queries the enable/disable for counting up the total comparator count. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syntax: :COMParator:BIN:COUNt:STATe
    /// </para></remarks>
    public class STATeClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // A lookup failure that raises NullReferenceException leaves _behavior null, and
                // each member below then throws on first use.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:BIN:COUNt:STATe")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Syntax 0 is the set form and syntax 1 the query form. The two timeouts are
                // independent, so setting one leaves the other unchanged.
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
        /// :COMParator:BIN:COUNt:STATe {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(bool boolean) {
            // The bool, int and string overloads differ only in the boxed argument type. The
            // behaviour layer formats the value, so all three reach the same syntax 0.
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
        /// :COMParator:BIN:COUNt:STATe {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(int boolean) {
            // This overload boxes the int unchanged, so it is not limited to 0 or 1 here; the
            // documented range is {OFF|0|ON|1}.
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
        /// :COMParator:BIN:COUNt:STATe {OFF|0|ON|1}
        /// </remarks>
        public virtual void Command(string boolean) {
            // The string is passed through as given, so it must be one of the documented tokens;
            // this code does not check it.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = boolean;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :COMParator:BIN:COUNt:STATe?
        /// </remarks>
        public virtual void Query(out bool boolean) {
            object[] _parameters = new object[0];
            // Index 1 selects the query syntax; using 0 would send the set form with no argument.
            object[] _response = this._behavior.Invoke(1, _parameters);
            // The first reply element must be a boxed bool, or the cast throws
            // InvalidCastException.
            boolean = ((bool)(_response[0]));
        }
    }
}
