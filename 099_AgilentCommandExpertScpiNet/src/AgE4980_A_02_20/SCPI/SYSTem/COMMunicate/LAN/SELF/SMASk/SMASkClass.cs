/*
 * Wraps the SYSTem:COMMunicate:LAN:SELF:SMASk node: Command takes a string setting and Query
 * returns it as a string. The node is resolved once in the constructor. The command uses syntax 0
 * and the query uses syntax 1, and each timeout property reads or writes the timeout on the
 * matching syntax.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.SMASk
{
    public class SMASkClass
    {
        private IBehavior _behavior;
        
        internal SMASkClass(ISource rh)
        {
            try
            {
                // A swallowed NullReferenceException leaves _behavior null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:SMASk")).Resource;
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
        /// The string is sent as the only argument, with no checks or formatting at this level.
        /// </summary>
        public virtual void Command(string String)
        {
            object[] Parameters;
            object[] _mParametersList_0 = {String};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out string String)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Element 0 of the reply is cast to string and assigned to the out parameter.
            String = ((string) (Result[0]));
        }
    }
}
