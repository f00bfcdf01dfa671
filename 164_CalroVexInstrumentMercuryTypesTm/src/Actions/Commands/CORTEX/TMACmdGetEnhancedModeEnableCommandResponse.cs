/*
 * Decodes the reply to the enhanced-mode query. ReadFromBinary reads one unsigned 32-bit value
 * into EnhancedMode. CopyFrom and Clone duplicate that value after the base class has copied its
 * own state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
    public class TmaCmdGetEnhancedModeEnableCommandResponse : MercuryResponse
    {
        #region Properties

        public uint EnhancedMode { get; set; }

        #endregion
        #region Public Methods

        // IMercuryBinaryReadable
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
        {
            // Reads exactly four bytes from the reply. Nothing after them is read here.
            EnhancedMode = reader.ReadUInt32();
        }

        // IMercuryInstrumentResponse
        public override string ToString()
        {
            return $" EnhancedMode: {EnhancedMode}";
        }

        public override void CopyFrom( object o )
        {
            base.CopyFrom( o );

            CheckParameter.ForNull( o );

            // The as-cast gives null for any other type, and the check below receives that null.
            var r = o as TmaCmdGetEnhancedModeEnableCommandResponse;
            CheckParameter.ForAsFailure( r );

            EnhancedMode = r.EnhancedMode;
        }

        public override object Clone()
        {
            var ret = new TmaCmdGetEnhancedModeEnableCommandResponse();
            ret.CopyFrom( this );

            return ret;
        }

        #endregion
    }
}
