using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The response carrying the standby-when-idle behaviour read from the instrument.
    /// </summary>
    public class TmaCmdGetStandByTempResponse : MercuryResponse
    {
        public TmaCmdGetStandByTempResponse()
        {
            // dummy parameterless constructor required by command factory
        }

        /// <summary>
        /// Gets whether the instrument goes to the standby temperature when idle
        /// </summary>
        public bool GotoStandbyTemperatureWhenIdle { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Only exactly 1 reads as true. Zero and every other value read as false.
            GotoStandbyTemperatureWhenIdle = reader.ReadUInt32() == 1 ? true : false;
        }

        public override string ToString()
        {
            return $"StandByTemp Response: gotoStandbyTemperatureWhenIdle: {GotoStandbyTemperatureWhenIdle}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdGetStandByTempResponse;
            CheckParameter.ForAsFailure(castedO);

            // Only the flag needs copying beyond the base state.
            GotoStandbyTemperatureWhenIdle = castedO.GotoStandbyTemperatureWhenIdle;
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetStandByTempResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
