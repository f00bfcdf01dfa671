/*
 * Decodes a reply holding three consecutive unsigned 32-bit states, in the order air cool, event
 * 1, event 2, which is 12 bytes in all. CopyFrom and Clone duplicate these three values after the
 * base class copies its own state.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
    public class TmaCmdGetAccessoryCommandRespnse : MercuryResponse
    {
        #region Properties

        public uint AirCoolState { get; set; }

        public uint Event1State { get; set; }

        public uint Event2State { get; set; }
        #endregion
        #region Public Methods
        // IMercuryBinaryReadable
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
        {
            // Read order is the wire layout; swapping two lines would swap the values they
            // receive.
            AirCoolState = reader.ReadUInt32();
            Event1State = reader.ReadUInt32();
            Event2State = reader.ReadUInt32();
        }

        // IMercuryInstrumentResponse
        public override string ToString()
        {
            return $"Get Accessory status Response: AirCoolState {AirCoolState} Event1State {Event1State} Event2State {Event2State}";
        }

        public override void CopyFrom( object o )
        {
            base.CopyFrom( o );

            CheckParameter.ForNull( o );

            var r = o as TmaCmdGetAccessoryCommandRespnse;
            // The as-cast yields null for any other type, and that null is what this check
            // receives.
            CheckParameter.ForAsFailure( r );

            AirCoolState = r.AirCoolState;
            Event1State = r.Event1State;
            Event2State = r.Event2State;
        }

        public override object Clone()
        {
            var ret = new TmaCmdGetAccessoryCommandRespnse();
            ret.CopyFrom( this );

            return ret;
        }

        #endregion
    }
}
