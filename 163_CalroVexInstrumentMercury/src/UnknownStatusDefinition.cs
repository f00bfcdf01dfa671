/*
 * Status definition named "UNKNOWNSTATUS" for any id, holding an UnknownStatus with that same id
 * and passing false as the last argument.
 */
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercury
{
    public class UnknownStatusDefinition: StatusDefinition
    {
        public UnknownStatusDefinition(uint id): base(
            "UNKNOWNSTATUS", 
            new UnknownStatus(id),
            id, 
            false) { }
    }
}
