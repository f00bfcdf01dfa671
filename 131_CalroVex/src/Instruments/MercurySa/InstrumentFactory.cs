namespace CalroVex.Instruments.MercurySa
{
    using System;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using InstrumentTriosSa;
    using Mercury.SAUI;
    using ThermalResources.Properties;
    using Utils;
    using CalroVex.XmlRpc;

    public class InstrumentFactory : IInstrumentFactory
    {
        private IInstrument CreateAndConnect(INST_ACCESS instAccess)
        {
            var instrument = new TriosSaInstrument(new MercuryInstrumentSAUI(), instAccess);

            // An instrument that is already connected is returned without any checks.
            if (!instrument.TheMercuryInstrument.IsConnected)
            {
                // A failed connection is tolerated only in offline mode; online it is fatal.
                if (!instrument.Connect() && !instAccess.offline)
                {
                    throw new Exception(Resources.InstrumentConnectionError);
                }

                // Online, a connection that has a user level but only a monitor session is
                // rejected as a second master.
                if (instAccess.offline == false && instrument.UserLevel != UserLevels.None && instrument.TheMercuryInstrument.ConnectedAs == MercuryDeviceSupport.ConnectAs.Monitor)
                {
                    instrument.TheMercuryInstrument.Disconnect();
                    throw new Exception("A MASTER CONNECTION ALREADY EXISTS!");
                }
            }

            return instrument;
        }

        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            // Type names match without regard to case, so "mercurytriossa" is accepted like
            // "MercuryTriosSA".
            if ((string.CompareOrdinal(InstrumentType.MercuryBCMTriosSA.ToString().ToUpper(), instAccess.type.ToUpper()) == 0)
                || (string.CompareOrdinal(InstrumentType.MercuryTriosSA.ToString().ToUpper(), instAccess.type.ToUpper()) == 0))
            {
                return CreateAndConnect(instAccess);
            }

            // The short names "SA" and "BCMSA", and "MercurySA" that the program's start gives, lead
            // to the same creation path as the full type names.
            if (instAccess.type.ToUpper() == "SA" || instAccess.type.ToUpper() == "BCMSA" || instAccess.type.ToUpper() == "MERCURYSA")
            {
                return CreateAndConnect(instAccess);
            }

            throw new Exception("SA" + ": " + String.Format(Resources.CouldNotCreateInstrumentOfType, instAccess.type.ToUpper()));
        }
    }
}
