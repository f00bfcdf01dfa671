/*
 * Wraps the SCPI node FUNCtion:IMPedance:RANGe:AUTO as a switch that is written from a bool, int
 * or string and read back as a bool. Syntaxes and Invoke use the same index for each form: 0 is
 * the command form and 1 is the query form. Each timeout property therefore acts on the same
 * syntax as the methods that use it.
 */
using System;
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.IMPedance.RANGe.AUTO
{
    public class AUTOClass
    {
        private IBehavior _behavior;

        /// <summary>
        /// Looks up the node once. If the lookup raises a NullReferenceException, construction
        /// still finishes and _behavior stays null.
        /// </summary>
        internal AUTOClass(ISource rh)
        {
            try
            {
                INode node = rh.GetNode("SCPI", new HierarchyPath("FUNCtion:IMPedance:RANGe:AUTO"));                 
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

        /// <summary>
        /// Each Command overload boxes its argument into a one-element array and leaves its
        /// conversion to the behavior.
        /// </summary>
        public virtual void Command(bool boolean)
        {
            object[] __values = new object[] { boolean };                
            this._behavior.Invoke(0, __values);
        }

        public virtual void Command(int boolean)
        {
            object[] __values = new object[] { boolean };                
            this._behavior.Invoke(0, __values);
        }

        public virtual void Command(string boolean)
        {
            object[] __values = new object[] { boolean };                
            this._behavior.Invoke(0, __values);
        }

        public virtual void Query(out bool boolean)
        {
            object[] __invokeresult = this._behavior.Invoke(1, new object[]{});
            // The unboxing cast needs the first element of the behavior's result to be a bool.
            boolean = (bool)(__invokeresult[0]);
        }
    }
}
