namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CONFigure {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Sets/queries the LAN configuration mode. The setting remains effective even after power cycling.
    /// </summary>
    public class CONFigureClass {
        /// <summary>
        /// Null if the lookup threw; members then throw NullReferenceException.
        /// </summary>
        private IBehavior _behavior;
        
        internal CONFigureClass(ISource rh) {
            try {
                // The setting on this node survives power cycling, so writes are persistent.
                _behavior = (IBehavior)(rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:CONFigure")).Resource);
            }
            catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the command syntax and index 1 the query syntax.
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Sets/queries the LAN configuration mode. The setting remains effective even after power cycling.
        /// </summary>
        public virtual void Command(string configure) {
            // The mode name is forwarded as text without validation.
            object[] pTmp;
            object[] pArguments = new object[1];
            pArguments[0] = configure;
            pTmp = pArguments;
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Sets/queries the LAN configuration mode. The setting remains effective even after power cycling.
        /// </summary>
        /// <param name="configure">&lt;name&gt; &lt;instrument_name&gt; = {PARameter | ADVanced}</param>
        public virtual void Query(out string configure) {
            object[] pNoArguments = new object[0];
            // Index 1 selects the query syntax.
            object[] pResult = _behavior.Invoke(1, pNoArguments);
            // The result must be a string.
            configure = ((string)(pResult[0]));
        }
    }
}
