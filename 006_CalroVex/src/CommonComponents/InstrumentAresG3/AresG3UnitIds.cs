/*
 * Supplies two constant Guid values as static readonly fields; readonly stops reassignment, so
 * every caller sees the same identifiers.
 */
using System;
using CalroVex.Rheology.Common.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public sealed class AresG3UnitIds
    {
        public static readonly Guid NormalForceN = new Guid("2267b7ed-2b6a-474d-b652-f0dd9bf05fa7");
        public static readonly Guid TorqueNM = new Guid("a46b4456-6a7b-42e3-9682-a41fc43957e1");
    }
}
