namespace CalroVex.Instruments.NGTGA
{
    using System;

    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Utils;
    using CalroVex.XmlRpc;

    using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    /// <summary>
    /// Factory class for creating instruments of the TGA type.
    /// </summary>
    public class InstrumentFactory : InstrumentGeneral.IInstrumentFactory
    {
        /// <summary>
        /// Factory function for creating instruments of the TGA Type
        /// </summary>
        /// <param name="instAccess"> Instrument access information.</param>
        /// <returns>The instrument as instrument interface. The instance is part of the application.</returns>
        public InstrumentGeneral.IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            // Ordinal, case-sensitive match against the enum names, or against "NGTGA", the name the
            // program's start gives a Discovery TGA.
            if (string.CompareOrdinal(InstrumentType.TGA.ToString(), instAccess.type) == 0 ||
                string.CompareOrdinal(InstrumentType.DiscoveryTGA.ToString(), instAccess.type) == 0 ||
                string.CompareOrdinal("NGTGA", instAccess.type) == 0)
            {
                // A Discovery TGA data file's type gets the instrument the start names NGTGA, whose
                // recording (<type>_RpcOfflineObjectCache.xml, written online) it replays offline.
                if (string.CompareOrdinal(InstrumentType.DiscoveryTGA.ToString(), instAccess.type) == 0)
                    instAccess.type = "NGTGA";
                return new ElsaFen.NGTGA.TGAInstrument(instAccess);
            }

            // Null signals that this factory does not handle the requested type, so callers must
            // check before use.
            return null;
        }
    }
}
