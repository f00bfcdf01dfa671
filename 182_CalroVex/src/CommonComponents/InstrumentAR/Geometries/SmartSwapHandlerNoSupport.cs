/*
 * Implements every smart swap member as a no-op. The enable setting always reads false and ignores
 * writes, the text properties are empty, and the comms calls report NoError without contacting the
 * instrument. Nothing here calls OnSmartSwapChanged, so listeners never hear from this handler.
 */
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Smart swap handler of the variants without smart swap: detection is always off and nothing
    /// is sent to the instrument.
    /// </summary>
    public class SmartSwapHandlerNoSupport : SmartSwapHandlerBase
    {
        public SmartSwapHandlerNoSupport(ArInstrument instrument)
            : base(instrument)
        {
        }

        public override bool SmartSwapEnabled
        {
            get { return false; }
            // The value is discarded, so the base ToggleSmartSwapEnabled leaves detection off.
            set { }
        }

        public override bool SupportsSmartSwap => false;

        public override string Status => string.Empty;

        public override string SerialNumberText => string.Empty;

        public override bool CanViewGeometry => false;

        public override void Initialize()
        {
        }

        public override ActualCommsError SendSmartSwapEnabled(CommsRequestFlags requestFlags)
        {
            return ActualCommsError.NoError;
        }

        public override ActualCommsError InitializeSmartSwap(CommsRequestFlags requestFlags)
        {
            return ActualCommsError.NoError;
        }

        public override ActualCommsError ReadSmartSwapSerialNumber(CommsRequestFlags flags, out long serialNumberRead)
        {
            // The out parameter must be assigned, so callers get a serial number of 0 along with
            // NoError.
            serialNumberRead = 0;
            return ActualCommsError.NoError;
        }

        public override void CheckStoredSmartSwapSerialNumber()
        {
        }

        public override void ForceCreateGeometry()
        {
        }
    }
}
