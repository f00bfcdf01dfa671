/*
 * Lets an accessory alter a value, identified by its variable Guid, before it is stored.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using System;

    internal interface IArAccessoryAdjust
    {
        double AdjustValueToStore(double value, Guid variableId);
    }
}
