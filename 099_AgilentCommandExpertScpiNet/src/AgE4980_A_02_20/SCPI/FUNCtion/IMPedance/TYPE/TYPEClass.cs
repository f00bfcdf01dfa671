/*
 * Wraps the SCPI node FUNCtion:IMPedance:TYPE, whose value is passed both ways as a string with no
 * checking on this side. Command uses index 0 of Syntaxes and Invoke and Query uses index 1,
 * matching the two timeout properties.
 */
using System;
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance.TYPE
{
    public class TYPEClass
    {
        private IBehavior _behavior;

        /// <summary>
        /// A NullReferenceException during the lookup is caught, which leaves _behavior null for
        /// the members below.
        /// </summary>
        internal TYPEClass(ISource rh)
        {
            try
            {
                INode node = rh.GetNode("SCPI", new HierarchyPath("FUNCtion:IMPedance:TYPE"));                 
                _behavior = (IBehavior)node.Resource;
            }
            catch (System.NullReferenceException e)
            { }
        }

        public virtual int CommandTimeout
        {
            get
            {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set
            {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }

        public virtual int QueryTimeout
        {
            get
            {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set
            {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }

        public virtual void Command(string type)
        {
            object[] __values = new object[] { type };                
            // The string goes to the behavior unchanged; nothing here checks which values the
            // instrument accepts.
            this._behavior.Invoke(0, __values);
        }

        public virtual void Query(out string type)
        {
            object[] __invokeresult = this._behavior.Invoke(1, new object[]{});
            // A null first result passes this cast as a null string; any other non-string type
            // throws.
            type = (string)(__invokeresult[0]);
        }
    }
}
