/*
 * Wraps the SYSTem:COMMunicate:LAN:SELF:DHCP:STATe node for setting an on/off value and reading it
 * back as a bool. Three Command overloads accept a bool, an int or a string, and each forwards one
 * boxed value to syntax 0, leaving interpretation to the behavior. Query reads through syntax 1.
 * CommandTimeout and QueryTimeout act on the timeouts of syntax 0 and syntax 1.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.DHCP.STATe
{
    public class STATeClass
    {
        private IBehavior _behavior;
        
        internal STATeClass(ISource rh)
        {
            try
            {
                // A NullReferenceException during the lookup is swallowed, which leaves _behavior
                // null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:DHCP:STATe")).Resource;
            }
            catch (System.NullReferenceException)
            {
            }
        }
        
        public virtual int CommandTimeout
        {
            get
            {
                return ((IScpiBehaviorDescription) _behavior.Syntaxes[0]).Timeout;
            }
            set
            {
                ((IScpiBehaviorDescription) _behavior.Syntaxes[0]).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout
        {
            get
            {
                return ((IScpiBehaviorDescription) _behavior.Syntaxes[1]).Timeout;
            }
            set
            {
                ((IScpiBehaviorDescription) _behavior.Syntaxes[1]).Timeout = value;
            }
        }
        
        public virtual void Command(bool state)
        {
            object[] Parameters;
            object[] _mParametersList_0 = {state};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        /// <summary>
        /// Uses the same syntax 0 as the bool overload, but the int is boxed as is, so 1 reaches
        /// the behavior as an int and not as true.
        /// </summary>
        public virtual void Command(int state)
        {
            object[] Parameters;
            object[] _mParametersList_1 = {state};
            Parameters = _mParametersList_1;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        /// <summary>
        /// The text is passed through without parsing.
        /// </summary>
        public virtual void Command(string state)
        {
            object[] Parameters;
            object[] _mParametersList_2 = {state};
            Parameters = _mParametersList_2;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out bool state)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Unboxes element 0 of the reply; an element that is not a boxed bool throws
            // InvalidCastException.
            state = ((bool) (Result[0]));
        }
    }
}
