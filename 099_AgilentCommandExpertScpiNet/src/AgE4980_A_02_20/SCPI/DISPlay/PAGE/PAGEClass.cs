namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.PAGE {
    using System;
    
    
    /// <summary>
    ///<para>Sets and queries the display page.</para>
    ///</summary>
    public class PAGEClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal PAGEClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A null reference here is swallowed, so a missing node only shows up later as a
                // NullReferenceException from the timeout properties or Invoke.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("DISPlay:PAGE")).Resource));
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
                // Syntaxes[0] holds the command timeout and Syntaxes[1] the query timeout,
                // matching Invoke(0) and Invoke(1).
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
        /// <param name="page" type="string">
        ///Selects or queries the display page.
        ///</param>
        public virtual void Command(string page) {
            object[] parameters;
            parameters = new object[] {
                    page};
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="page" type="string">
        ///Selects or queries the display page.
        ///</param>
        public virtual void Query(out string page) {
            object[] parameters;
            parameters = new object[] {};
            object[] results;
            results = _behavior.Invoke(1, parameters);
            // One string result is expected; any other type makes the cast throw.
            page = ((string)(results[0]));
        }
    }
}
