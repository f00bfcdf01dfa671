/*
 * Read-only wrapper for the SYSTem:COMMunicate:LAN:SELF:MAC node. It has no command, so its single
 * query uses syntax index 0, and QueryTimeout also targets Syntaxes[0].
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.MAC
{
    public class MACClass
    {
        private IBehavior _behavior;
        
        internal MACClass(ISource rh)
        {
            try
            {
                // If the lookup throws NullReferenceException, _behavior is left null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:MAC")).Resource;
            }
            catch (System.NullReferenceException)
            {
            }
        }
        
        /// <summary>
        /// The index is 0 rather than 1 because the query is this node's only syntax.
        /// </summary>
        public virtual int QueryTimeout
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
        
        public virtual void Query(out string macAddress)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(0, Parameters);
            // The first reply element is cast to string and returned unchanged.
            macAddress = ((string) (Result[0]));
        }
    }
}
