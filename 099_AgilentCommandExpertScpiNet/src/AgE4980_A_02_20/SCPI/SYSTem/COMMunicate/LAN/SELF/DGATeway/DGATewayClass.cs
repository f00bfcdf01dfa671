/*
 * Wraps the SCPI node SYSTem:COMMunicate:LAN:SELF:DGATeway so callers can write a string setting
 * and read it back as a string. The constructor looks up the node once by hierarchy path and keeps
 * its behavior. Command goes through syntax index 0 and Query through index 1, and the two timeout
 * properties read and write the timeout stored on those same syntax entries.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.DGATeway
{
    public class DGATewayClass
    {
        private IBehavior _behavior;
        
        internal DGATewayClass(ISource rh)
        {
            try
            {
                // If the lookup throws NullReferenceException, the exception is swallowed,
                // _behavior stays null and construction still completes; every later member
                // dereferences _behavior.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:DGATeway")).Resource;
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
        
        /// <summary>
        /// Forwards the string unchanged as the only argument of syntax 0; the returned array is
        /// not read.
        /// </summary>
        public virtual void Command(string @string)
        {
            object[] Parameters;
            object[] _mParametersList_0 = {@string};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out string @string)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Element 0 of the reply is cast to string, so a reply element of another type throws
            // InvalidCastException.
            @string = ((string) (Result[0]));
        }
    }
}
