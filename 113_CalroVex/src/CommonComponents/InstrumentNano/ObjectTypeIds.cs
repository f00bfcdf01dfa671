/*
 * Numbers the serialized object types; ResultsFileNano writes ResultsFileNanoDSC and factories
 * match it.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentNano
{
    public enum ObjectTypeIds : Int16
    {
        None = 0,
        ResultsFileNanoDSC = 12800,
    }
}
