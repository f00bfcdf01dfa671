/*
 * Models a response that carries no payload of its own. ReadFromBinary consumes nothing from the
 * stream and ToString gives an empty string. Clone builds a new instance and fills it from this
 * one through the inherited CopyFrom.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions
{
    public class MercuryEmptyResponse : InstrumentItemBase, IInstrumentItemBinaryReadable
    {
        #region Public Methods

        #region IInstrumentItemBinaryReadable Members

        /// <summary>
        /// Reads zero bytes, so the reader stays exactly where the caller left it for whatever
        /// comes next.
        /// </summary>
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
        }

        #endregion IInstrumentItemBinaryReadable Members

        public override string ToString()
        {
            return "";
        }

        public override Object Clone()
        {
            MercuryEmptyResponse p = new MercuryEmptyResponse();
            p.CopyFrom(this);
            return p;
        }

        #endregion Public Methods
    }
}
