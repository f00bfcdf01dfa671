using System;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// Bits of the multi-sample setup's sample usage word: bit 0 sample A, bit 1 B, bit 2 C.
    /// </summary>
    [Flags]
    public enum SampleUsageBits : uint
    {
        A = 1,
        B = 2,
        C = 4,
    }
}
