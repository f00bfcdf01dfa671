/*
 * Builds a coin-cell DSC instrument object when the requested type name matches and connects it.
 * CreateInstrument accepts the enum name or several alternate spellings, ignoring case, and hands
 * off to CreateAndConnect; any other name throws. CreateAndConnect tries to connect only when the
 * new instance is not already connected. A failed connection is tolerated offline, and a
 * non-manufacturing user who did not get the master connection is disconnected and rejected.
 */
using CalroVex.XmlRpc;
namespace CalroVex.Instruments.MercuryDscCoinCell
{
    using System;
    using CommonComponents;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using InstrumentTriosMercuryDSCCoinCell;
    using ThermalCommon;
    using Utils;

    /// <summary>
    /// create an instance of the requested instrument
    /// </summary>
    public class InstrumentFactory : IInstrumentFactory
    {
        /// <summary>
        /// Create instance
        /// </summary>
        /// <param name="instAccess"></param>
        /// <returns></returns>
        private IInstrument CreateAndConnect(INST_ACCESS instAccess)
        {
            var inst = new TriosCoinCellDSCInstrument(new CalroVex.Mercury.DSCCoinCellUI.InstrumentCoinCellDSCUI(), instAccess);
            // An instance that already reports a connection skips the connect and master checks
            // and is returned as is.
            if (!inst.TheMercuryInstrument.IsConnected)
            {
                // A failed Connect throws only when not offline; offline, the unconnected instance
                // is still returned.
                if (!inst.Connect() && !instAccess.offline)
                {
                    throw new Exception(CalroVex.ThermalResources.Properties.Resources.InstrumentConnectionError);
                }

                //if master, double check we are allowed, note connection query returns false if offline
                if (!instAccess.offline && inst.UserLevel != Utils.UserLevels.LEVEL_MANUFACTURING && inst.TheMercuryInstrument.ConnectedAs != CalroVex.MercuryDeviceSupport.ConnectAs.Master)
                {
                    // The connection made above is released before the error is raised.
                    inst.TheMercuryInstrument.Disconnect();
                    throw new Exception("A MASTER CONNECTION ALREADY EXISTS!");
                }
            }

            return inst;
        }

        /// <summary>
        /// Create a new or connect to an existing device of the requested type
        /// </summary>
        /// <param name="instAccess"></param>
        /// <returns></returns>
        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            // Both sides are upper-cased before the ordinal compare, so "dsc_coincell" matches
            // DSC_CoinCell.
            if (String.CompareOrdinal(InstrumentType.DSC_CoinCell.ToString().ToUpper(), instAccess.type.ToUpper()) == 0)
            {
                return CreateAndConnect(instAccess);
            }
            else if (instAccess.type.ToUpper() == "COINCELLDSC" || instAccess.type.ToUpper() == "COINCELL DSC" || instAccess.type.ToUpper() == "COIN CELL DSC" || string.Equals(instAccess.type, "CoinCell", StringComparison.OrdinalIgnoreCase))
            {
                // Spellings such as "Coin Cell DSC" or "coincell" take the same path as the enum
                // name.
                return CreateAndConnect(instAccess);
            }
            else
            {
                // For an unknown type, the DSC resource prefixes a formatted error that carries
                // the upper-cased type name.
                throw new Exception(string.Format("{0}: {1}", ThermalResources.Properties.Resources.DSC, string.Format(CalroVex.ThermalResources.Properties.Resources.CouldNotCreateInstrumentOfType, instAccess.type.ToUpper())));
            }
        }
    }
}
