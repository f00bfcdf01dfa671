using System;

namespace CalroVex.ISLCode.Arch3
{
    /// <summary>
    /// Bits of the step termination and step equilibrium words of a script step. The enable bits
    /// are bit 0 (the equilibrium consecutive count sits above it); Gt and Lt pick the comparator.
    /// </summary>
    [Flags]
    public enum B1
    {
        Nothing = 0,
        CompareEn = 1,
        StepEqEn = 1,
        Gt = 2,
        Lt = 4
    }
}
