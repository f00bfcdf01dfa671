/*
 * Lets an accessory list the variable Guids that can end a step.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using System;
    using System.Collections.Generic;

    internal interface IArAccessoryStepTermination
    {
        List<Guid> GetStepTerminationVariables();
    }
}
