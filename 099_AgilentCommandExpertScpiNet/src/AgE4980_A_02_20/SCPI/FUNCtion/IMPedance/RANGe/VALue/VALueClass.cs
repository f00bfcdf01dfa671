/*
 * Wraps the SCPI node FUNCtion:IMPedance:RANGe:VALue, setting and reading one numeric value
 * through the behavior found for that path. The command form uses index 0 of Syntaxes and Invoke,
 * and the query form uses index 1. For example, setting CommandTimeout to 5000 changes only
 * Syntaxes[0] and leaves QueryTimeout as it was.
 */
using System;
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance.RANGe.VALue
{
    public class VALueClass
    {
        private IBehavior _behavior;

        /// <summary>
        /// If the node lookup raises a NullReferenceException, it is caught and _behavior stays
        /// null.
        /// </summary>
        internal VALueClass(ISource rh)
        {
            try
            {
                INode node = rh.GetNode("SCPI", new HierarchyPath("FUNCtion:IMPedance:RANGe:VALue"));                 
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

        public virtual void Command(double numeric)
        {
            object[] __values = new object[] { numeric };                
            this._behavior.Invoke(0, __values);
        }

        /// <summary>
        /// Number and unit are packed into one ResourceValue, so the behavior still receives a
        /// single argument, just as with the plain overload.
        /// </summary>
        public virtual void Command(double numeric, string numericUnits)
        {
            object[] __values = new object[] { new ResourceValue(numeric, numericUnits) };                
            this._behavior.Invoke(0, __values);
        }

        public virtual void Query(out double numeric)
        {
            object[] __invokeresult = this._behavior.Invoke(1, new object[]{});
            // Unboxes the first result, which must be a boxed double; a boxed float or int would
            // make this cast throw.
            numeric = (double)(__invokeresult[0]);
        }
    }
}
