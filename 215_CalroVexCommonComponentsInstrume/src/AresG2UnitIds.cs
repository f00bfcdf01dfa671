/*
 * Exposes two fixed Guid identifiers as static read-only fields, readable without creating an
 * instance.
 */
using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public sealed class AresG2UnitIds
    {
        /// <summary>
        /// Empty constructor; instances carry no state, since both fields are static.
        /// </summary>
        public AresG2UnitIds() { }

        public static readonly Guid NormalForceN = new Guid("2267b7ed-2b6a-474d-b652-f0dd9bf05fa7");
        public static readonly Guid TorqueNM = new Guid("a46b4456-6a7b-42e3-9682-a41fc43957e1");
    }
}
