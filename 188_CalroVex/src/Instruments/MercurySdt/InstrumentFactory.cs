/*
 * Builds and connects an SDT instrument object for an access record, but only when the record's
 * type string names an accepted instrument type. CreateInstrument compares the type,
 * case-insensitively, against four enum names and four literal model names, and hands any match to
 * CreateAndConnect. Any other type raises an exception instead of returning null. CreateAndConnect
 * wraps a new SDT UI object in the instrument and connects only if it is not already connected. An
 * online connection that is neither admin level nor polling is dropped and rejected.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.Mercury.SDTUI;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.Instruments.MercurySdt
{
    public class InstrumentFactory : IInstrumentFactory
    {
        #region IInstrumentFactory implementation

        IInstrument CreateAndConnect(INST_ACCESS instAccess)
        {
            // Check connected state first
            var instrument = new TriosMercurySdtInstrument(new MercuryInstrumentSDTUI(), instAccess);
            if (!instrument.TheMercuryInstrument.IsConnected)
            {
                // A failed Connect throws only for online access; offline access returns the
                // instrument unconnected.
                if (!instrument.Connect() && !instAccess.offline)
                    throw new Exception (CalroVex.ThermalResources.Properties.Resources.InstrumentConnectionError);

                // Disconnecting before the throw keeps a rejected non-admin, non-polling
                // connection from staying open.
                if (!instAccess.offline && 
                    instrument.UserLevel != UserLevels.USER_LEVEL_ADMIN &&
                    instrument.TheMercuryInstrument.ConnectedAs != MercuryDeviceSupport.ConnectAs.POLLING)
                {
                    instrument.TheMercuryInstrument.Disconnect();
                    throw new Exception("A MASTER CONNECTION ALREADY EXISTS!");
                }
            }

            return instrument;
        }

        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            // Both sides are upper-cased, so "mercurysdt" matches MercurySDT. A null type throws
            // NullReferenceException at the first ToUpper call.
            if (string.CompareOrdinal(InstrumentType.MercurySDT.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.TRIOS_SCHEMA_INSTRUMENT.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.TRIOS_SCHEMA_ANALYSIS.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.TRIOS_SCHEMA_USERLEVEL.ToString().ToUpper(), instAccess.type.ToUpper()) == 0)
                return CreateAndConnect(instAccess);

            // Literal model names are checked after upper-casing, so "sdt650lt" is accepted as
            // SDT650LT.
            if (instAccess.type.ToUpper() == "MERCURY SDT" || instAccess.type.ToUpper() == "SDT650"
                || instAccess.type.ToUpper() == "SDT65" || instAccess.type.ToUpper() == "SDT650LT")
                return CreateAndConnect(instAccess);

            // Returning null is not an option...
            throw new Exception(string.Format("{0}: {1}", "SDT", 
                                               string.Format(CalroVex.ThermalResources.Properties.Resources.CouldNotCreateInstrumentOfType,instAccess.type.ToUpper())));
        }
        #endregion
    }
}
