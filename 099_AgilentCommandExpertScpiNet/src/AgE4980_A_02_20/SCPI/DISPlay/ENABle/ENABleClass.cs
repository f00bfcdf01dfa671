namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.ENABle {
    using System;
    
    
    /// <summary>
    ///LCR Meter display enable setup commands.
    ///<para>Use to enable / disable display updates during SCPI controlled measurements.</para>
    ///</summary>
    public class ENABleClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal ENABleClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // If the node lookup throws a null reference, the exception is swallowed and
                // _behavior stays null, so every later timeout access or Invoke call on this
                // instance fails with a NullReferenceException instead of failing here.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("DISPlay:ENABle")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        /// <summary>
        ///Gets or sets the timeout for the command.
        ///</summary>
        /// <value type="int">
        ///The timeout for the command, in ms.
        ///</value>
        public virtual int CommandTimeout {
            get {
                // Syntax index 0 is the command form and index 1 the query form; this order must
                // match the indexes passed to Invoke below.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        /// <summary>
        ///Gets or sets the timeout for the query.
        ///</summary>
        /// <value type="int">
        ///The timeout for the query, in ms.
        ///</value>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="boolean" type="bool">
        ///Enables or disables the display.
        ///</param>
        public virtual void Command(bool boolean) {
            object[] parameters;
            parameters = new object[] {
                    boolean};
            // All three overloads send the value unconverted as the single parameter of syntax 0;
            // bool, int and string forms reach the same command.
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="boolean" type="int">
        ///Enables or disables the display.
        ///</param>
        public virtual void Command(int boolean) {
            object[] parameters;
            parameters = new object[] {
                    boolean};
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="boolean" type="string">
        ///Enables or disables the display.
        ///</param>
        public virtual void Command(string boolean) {
            object[] parameters;
            parameters = new object[] {
                    boolean};
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="boolean" type="bool">
        ///Is the display enabled?
        ///</param>
        public virtual void Query(out bool boolean) {
            object[] parameters;
            parameters = new object[] {};
            object[] results;
            // The query takes no parameters and expects exactly one result; the cast throws
            // InvalidCastException if the result is not a boxed bool.
            results = _behavior.Invoke(1, parameters);
            boolean = ((bool)(results[0]));
        }
    }
}
