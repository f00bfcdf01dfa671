/*
 * Builds a Mercury DSC instrument for an access record whose type string names a known DSC model,
 * then connects it. CreateInstrument matches the type without regard to case, first against a set
 * of enum names and then against literal spellings. Either match sends the record to
 * CreateAndConnect, and any other type throws. CreateAndConnect accepts a failed connection only
 * when the record is marked offline. When online, a successful connection that is not master is
 * dropped and rejected unless the user level is factory.
 */
using CalroVex.XmlRpc;
namespace CalroVex.Instruments.MercuryDsc
{
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.Utils;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.General;
    using CalroVex.InstrumentTriosMercuryDSC;
    using System;

    /// <summary>
    /// The generic instrument factory.
    /// </summary>
    public class InstrumentFactory : IInstrumentFactory
    {
        #region IInstrumentFactory Members
        /// <summary>
        /// Returns the instrument even when it is still unconnected, which happens only in offline
        /// mode.
        /// </summary>
        private IInstrument CreateAndConnect(INST_ACCESS instAccess)
        {
            TriosMercuryDSCInstrument instrument = new TriosMercuryDSCInstrument(
                new CalroVex.Mercury.DSCUI.MercuryInstrumentDSCUI(),
                instAccess, 
                false);

            // An instrument that already reports a connection is returned as is, skipping both the
            // connect call and the master check.
            if (!instrument.TheMercuryInstrument.IsConnected)
            {
                if (!instrument.Connect())
                {
                    // In offline mode a failed connect is not an error, and the unconnected
                    // instrument is returned.
                    if (!instAccess.offline)
                    {
                        throw new Exception(Resources.InstrumentConnectionError);
                    }
                }
                else if (!instAccess.offline && (instrument.UserLevel != UserLevels.uSER_LEVEL_FACTORY && instrument.TheMercuryInstrument.ConnectedAs != ConnectAs.Master))
                {
                    // Disconnects before throwing so the rejected non-master session is not left
                    // open.
                    instrument.TheMercuryInstrument.Disconnect();
                    throw new Exception("A MASTER CONNECTION ALREADY EXISTS!");
                } 
            }

            return instrument;
        }

        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            // Both sides are upper-cased before the ordinal compare, so a type of "dsc25" matches
            // DSC25. A null type throws NullReferenceException at the first ToUpper.
            if (string.CompareOrdinal(InstrumentType.MercuryDSC.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.DSC10.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.DSC25.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.DSC250.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.DSC25P.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.DSC2500M.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.X3DSC.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.X3DSC2.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.DSC250M.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.DSC25M.ToString().ToUpper(), instAccess.type.ToUpper()) == 0)

            {
                return CreateAndConnect(instAccess);
            }

            // A second set of accepted spellings, including spaced forms such as "X3 DSC" and
            // names like "DSC25JPN" and "DSC25L" that are not in the enum list above.
            if (instAccess.type.ToUpper() == "MERCURY DSC" ||
                instAccess.type.ToUpper() == "DSC2500" ||
                instAccess.type.ToUpper() == "DSC25" ||
                instAccess.type.ToUpper() == "DSC250" ||
                instAccess.type.ToUpper() == "DSC25P" ||
                instAccess.type.ToUpper() == "DSC2500M" ||
                instAccess.type.ToUpper() == "X3DSC" ||
                instAccess.type.ToUpper() == "X3 DSC" ||
                instAccess.type.ToUpper() == "DSC250M" ||
                instAccess.type.ToUpper() == "DSC25M" ||
                instAccess.type.ToUpper() == "DSC25JPN" ||
                instAccess.type.ToUpper() == "DSC25L")
            {
                return CreateAndConnect(instAccess);
            }

            // The message shows the requested type upper-cased, after the DSC resource prefix.
            throw new Exception(string.Format("{0}: {1}", Resources.DSC, string.Format(Resources.CouldNotCreateInstrumentOfType, instAccess.type.ToUpper())));
        }
        #endregion
    }
}
