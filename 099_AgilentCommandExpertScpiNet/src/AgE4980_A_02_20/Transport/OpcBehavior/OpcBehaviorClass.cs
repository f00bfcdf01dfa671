using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.OpcBehavior
{
    /// <summary>
    /// The OpcBehavior property.
    /// </summary>
    public class OpcBehaviorClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private Agilent.CommandExpert.InstrumentAbstraction.IEntity _entity;

        /// <summary>
        /// Resolves the "OpcBehavior" transport node. If a NullReferenceException occurs, _entity
        /// stays null and later calls fail.
        /// </summary>
        internal OpcBehaviorClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
            try
            {
                this._entity = ((Agilent.CommandExpert.InstrumentAbstraction.IEntity)(rh.GetNode("Transport", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath(@"OpcBehavior"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Gets the OpcBehavior, determines when to use the *OPC command for synchronization.
        /// </summary>
        /// <returns>A value of type System.String.</returns>
        public virtual string Get()
        {
            // The entity value is cast to string. A null value comes back as null, and any other
            // type throws.
            return ((string)(this._entity.Get()));
        }

        /// <summary>
        /// Sets the OpcBehavior, determines when to use the *OPC command for synchronization.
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
