/*
 * Runs zero-gap work as an activity handler and raises GapStateChanged with ZeroGapEventArgs. The
 * head-raise prompt and the user-movement prompt are answered through PromptRaiseHeadComplete and
 * UserMovementComplete.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    using System;

    public interface IZeroGapHandler : IActivityHandler
    {
        event EventHandler<ZeroGapEventArgs> GapStateChanged;

        bool RequiresWizard { get; }
        GapStatus GapState { get; }
        ZeroGapRaiseHeadAction RaiseHeadAction { get; set; }
        bool AllowUserHeadMovement { get; set; }

        string TextPrompt { get; set; }

        void PromptRaiseHeadComplete(bool doRaiseHead);
        void UserMovementComplete();
        bool PromptBeforeZeroGap();
        void PerformOnThread();
    }
}
