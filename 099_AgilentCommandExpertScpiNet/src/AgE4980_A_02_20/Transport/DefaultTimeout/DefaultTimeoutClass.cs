using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.DefaultTimeout
{
    /// <summary>
    /// The DefaultTimeout property.
    /// </summary>
    public class DefaultTimeoutClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private Agilent.CommandExpert.InstrumentAbstraction.IEntity _entity;

        /// <summary>
        /// Resolves the "DefaultTimeout" node under the "Transport" source. A
        /// NullReferenceException during the lookup is swallowed, which leaves _entity null so that
        /// Get and Set throw.
        /// </summary>
        internal DefaultTimeoutClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
            try
            {
                this._entity = ((Agilent.CommandExpert.InstrumentAbstraction.IEntity)(rh.GetNode("Transport", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath(@"DefaultTimeout"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Gets the DefaultTimeout, usually the time to wait for events or command completion before giving up and reporting an error.
        /// </summary>
        /// <returns>A value of type System.Int32.</returns>
        public virtual int Get()
        {
            // Unboxes the entity value as an int, so any other boxed type throws
            // InvalidCastException.
            return ((int)(this._entity.Get()));
        }

        /// <summary>
        /// Sets the DefaultTimeout, usually the time to wait for events or command completion before giving up and reporting an error.
        /// </summary>
        /// <param name="value">A value of type System.Int32.</param>
        public virtual void Set(int value)
        {
            // The value is boxed and passed on unchanged, and this wrapper does not check its
            // range.
            this._entity.Set(value);
        }
    }
}
