using System;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosTmaRH;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.Mercury.TmaUI;
using CalroVex.XmlRpc;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Instruments.TmaRH
{
    /// <summary>
    /// Holds all services for the containing results handler definition
    /// </summary>
    public class InstrumentFactory : IInstrumentFactory
    {
        /// <summary>
        /// Creates an instrument handle for communication with the instrument
        /// </summary>
        /// <param name="instAccess">Details of instrument type and connect settings required for the connect</param>
        /// <returns>instrument handle for instrument communication</returns>
        private IInstrument CreateAndConnect(INST_ACCESS instAccess)
        {
            // The instrument is built before any connection check, so offline access still gets a
            // usable handle even when no link is made.
            TriosTmaRHInstrument instrument = new TriosTmaRHInstrument(new InstrumentTmaUI(), instAccess);
            if (instrument.TheMercuryInstrument.IsConnected == false)
            {
                // A failed connect only throws when online; offline access falls through and
                // returns the unconnected instrument.
                if (instrument.Connect() == false && instAccess.offline == false)
                    throw new Exception(Resources.InstrumentConnectionError);
                // Online, a user level other than None is rejected unless this session joined as a
                // portal slave, so a second master connection is refused.
                if (instAccess.offline == false && instrument.UserLevel != UserLevels.None && instrument.TheMercuryInstrument.ConnectedAs != ConnectAs.PortalSlave)
                {
                    instrument.TheMercuryInstrument.Disconnect();
                    throw new Exception("A MASTER CONNECTION ALREADY EXISTS!");
                }
            }
            return instrument;
        }

        /// <summary>Create an instrument; used to create specific instruments</summary>
        /// <param name="instAccess">Instrument access info</param>
        /// <returns>The created instrument</returns>
        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            // The type match is case-insensitive: both sides are upper-cased before the ordinal
            // compare.
            if (string.CompareOrdinal(InstrumentType.TriosTMARH.ToString().ToUpper(), instAccess.type.ToUpper()) == 0)
                return CreateAndConnect(instAccess);

            // A plain "TMARH" type string is also accepted, even when it differs from the enum
            // name.
            if (instAccess.type.ToUpper() == "TMARH")
                return CreateAndConnect(instAccess);
            // Any other type ends here; the message carries the upper-cased type name behind a
            // "TMA" prefix.
            throw new Exception(string.Format("{0}: {1}", "TMA", string.Format(Resources.CouldNotCreateInstrumentOfType, instAccess.type.ToUpper())));
        }
    }
}
