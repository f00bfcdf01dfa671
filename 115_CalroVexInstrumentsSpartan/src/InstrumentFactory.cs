/*
 * Creates an InstrumentHelen only when the access record's type string equals
 * InstrumentType.Spartan's name under a case-sensitive String.Compare, and returns null for any
 * other type.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.Instruments.Spartan
{
    public class InstrumentFactory : IInstrumentFactory
    {
        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            IInstrument resultInstrument = null;

            if (0 == String.Compare(InstrumentType.Spartan.ToString(), instAccess.type))
                resultInstrument = new InstrumentHelen();

            return resultInstrument;
        }
    }
}
