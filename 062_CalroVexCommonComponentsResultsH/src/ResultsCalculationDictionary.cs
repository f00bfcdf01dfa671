/*
 * Maps Guids to ForwardCalculation objects through an Add that ignores duplicate keys.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    using System;
    using System.Collections.Generic;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.CommonComponents.General.FastSerialization;
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Immutable2;
    public sealed class ResultsCalculationDictionary : Dictionary<Guid, ForwardCalculation>
    {
        /*************************************************************************/

       

        public void Add(Guid key, ForwardCalculation value)
        {
            // Hides Dictionary.Add rather than overriding it: a repeated key keeps the first
            // value, but a call made through a Dictionary reference still throws on duplicates.
            if (!this.ContainsKey(key))
            {
                base.Add(key, value);
            }
        }
    }
}
