namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.LINE {
    using System;
    
    
    /// <summary>
    ///LCR Meter display line setup commands.
    ///<para>Use to write or query the 5-line text over the display.</para>
    ///</summary>
    public class LINEClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal LINEClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A null reference during lookup is swallowed, leaving _behavior null so later
                // calls fail on first use rather than at construction.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("DISPlay:LINE")).Resource));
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
                // Index 0 is the command syntax, index 1 the query syntax; swapping them would
                // change the timeout of the wrong operation.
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
        /// <param name="String" type="string">
        ///Sets the 5 line textover display. Sets the 5-line text, which overwrites the display
        ///contents. The first parameter setting specifies the line of the text to be displayed. The
        ///second parameter specifies the text string up to 40 characters. If you send a parameter string
        ///that exceeds 40 characters, you will get an error, and it will not change the display contents.
        ///</param>
        public virtual void Command(string String) {
            object[] parameters;
            parameters = new object[] {
                    String};
            // The whole string goes as one parameter; per the summary, text over 40 characters is
            // rejected by the instrument and leaves the display unchanged.
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="String" type="string">
        ///Queries the 5-line over-written text display.
        ///</param>
        public virtual void Query(out string String) {
            object[] parameters;
            parameters = new object[] {};
            object[] results;
            results = _behavior.Invoke(1, parameters);
            // The cast yields null if the returned element is null and throws if it is not a
            // string.
            String = ((string)(results[0]));
        }
    }
}
