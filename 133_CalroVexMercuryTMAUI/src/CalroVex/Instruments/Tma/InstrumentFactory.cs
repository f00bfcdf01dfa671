/*
 * Turns an instrument type string from the access settings into a connected TMA-family instrument.
 * CreateInstrument upper-cases the type and checks it against four InstrumentType names and a
 * fixed list of model names. Any match goes to CreateAndConnect, and any other type throws.
 * CreateAndConnect builds a TriosTmaInstrument and connects it only when it is not already
 * connected. Offline access tolerates a failed connect. Online access requires a successful
 * connect plus a Master user level or a Master connection.
 */
#region

using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.General;
using CalroVex.InstrumentTriosTma;
using CalroVex.Mercury.General;
using CalroVex.Mercury.TmaUI;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using System;
using CalroVex.MercuryDeviceSupport;
using CalroVex.XmlRpc;

#endregion

namespace CalroVex.Instruments.Tma
{
    /// <summary>
    /// Factory class create instrument for TMA.
    /// </summary>
    public class InstrumentFactory : IInstrumentFactory
    {
        private IInstrument CreateAndConnect(INST_ACCESS instAccess)
        {
            IInstrument instrument =
                new TriosTmaInstrument(new InstrumentTmaUI(), instAccess);

            // An instrument that is already connected is returned without further checks.
            if (!((AppCommonInstrument)instrument).TheMercuryInstrument.IsConnected)
            {
                // A failed Connect throws only when online. When offline, the unconnected
                // instrument is still returned.
                if (((TriosMercuryCommonInstrument)instrument).Connect() == false && !instAccess.offline)
                {
                    throw new Exception(Resources.InstrumentConnectionError);
                }
                else
                {
                    // Reached online only after Connect succeeds. If neither the user level nor
                    // the connection role is Master, the instrument disconnects before throwing,
                    // so it does not hold a connection it cannot use.
                    if (!instAccess.offline &&
                    (((AppCommonInstrument)instrument).UserLevel != UserLevels.Master && ((AppCommonInstrument)instrument).TheMercuryInstrument.ConnectedAs != ConnectAs.Master))
                    {
                        ((AppCommonInstrument)instrument).TheMercuryInstrument.Disconnect();
                        throw new Exception("A MASTER CONNECTION ALREADY EXISTS!");
                    }
                }
            }

            return instrument;
        }

        #region IInstrumentFactory Members

        /// <summary>
        /// Both sides are upper-cased, so the match ignores case; CompareOrdinal returning 0 means
        /// the strings are equal. For example, "tma" matches InstrumentType.TMA.
        /// </summary>
        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            //Tag add for LabLink login instrument TA.NET - 8378
            if (string.CompareOrdinal(InstrumentType.TMA.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.DMA.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.Rheometer.ToString().ToUpper(),
                                      instAccess.type.ToUpper()) == 0 ||
                string.CompareOrdinal(InstrumentType.MTMA.ToString().ToUpper(), instAccess.type.ToUpper()) == 0)
            {
                return CreateAndConnect(instAccess);
            }
            //fix 8904
            else if (instAccess.type.ToUpper() == "MERCURY TMA" ||
                     instAccess.type.ToUpper() == "TMA450" ||
                     instAccess.type.ToUpper() == "TMA450EM" ||
                     instAccess.type.ToUpper() == "TMA4500" ||
                     instAccess.type.ToUpper() == "MERCURYTMA")
            {
                return CreateAndConnect(instAccess);
            }
            else
            {
                // The message is prefixed "TMA: " and includes the upper-cased type that was
                // rejected.
                throw new Exception(string.Format("{0}: {1}", "TMA",
                                                  string.Format(Resources.CouldNotCreateInstrumentOfType,
                                                                instAccess.type.ToUpper())));
            }
        }

        #endregion IInstrumentFactory Members
    }
}
