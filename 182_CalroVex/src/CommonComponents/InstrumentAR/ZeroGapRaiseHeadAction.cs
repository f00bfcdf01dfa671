/*
 * Head-raise actions; NeverRaiseHead is an alias of None (0), and RaiseHeadAfterZeroGap is an
 * alias of RaiseOnCompletion (4).
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum ZeroGapRaiseHeadAction
    {
        None,
        Raise,
        Prompt,
        IgnoreRaisedHead,
        RaiseOnCompletion,
        NeverRaiseHead = None,
        WaitSignalOnUserInterface,
        RaiseHeadAfterZeroGap = RaiseOnCompletion,
    }
}
