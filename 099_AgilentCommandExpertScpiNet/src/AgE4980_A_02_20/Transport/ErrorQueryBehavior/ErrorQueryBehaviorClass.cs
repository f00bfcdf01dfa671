using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.ErrorQueryBehavior
{
    /// <summary>
    /// The ErrorQueryBehavior property.
    /// </summary>
    public class ErrorQueryBehaviorClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private Agilent.CommandExpert.InstrumentAbstraction.IEntity _entity;

        /// <summary>
        /// Resolves the "ErrorQueryBehavior" transport node. If a NullReferenceException occurs,
        /// _entity stays null and later calls fail.
        /// </summary>
        internal ErrorQueryBehaviorClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
            try
            {
                this._entity = ((Agilent.CommandExpert.InstrumentAbstraction.IEntity)(rh.GetNode("Transport", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath(@"ErrorQueryBehavior"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Gets the ErrorQueryBehavior, determines when to do error queries on the instrument.
        /// </summary>
        /// <returns>A value of type System.String.</returns>
        public virtual string Get()
        {
            // The entity value is cast to string. A null value comes back as null, and any other
            // type throws.
            return ((string)(this._entity.Get()));
        }

        /// <summary>
        /// Sets the ErrorQueryBehavior, determines when to do error queries on the instrument.
        /// </summary>
        /// <param name="value">A value of type System.String.</param>
        public virtual void Set(string value)
        {
            // The string is forwarded as given, and this wrapper does not check which values are
            // accepted.
            this._entity.Set(value);
        }
    }
}
