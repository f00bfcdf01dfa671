/*
 * Runs a wait step whose work is a progress-reporting task. Before the wait, it shows the status
 * text and a zeroed percent-progress value on the instrument. The wait itself runs the task, which
 * pushes percentages back through a callback into the instrument's status scalars.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.CommonStep
{
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.InstrumentAR.CommonStep;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARComms;

    /// <summary>
    /// Handles wait complete logic with progress including wait-user-override
    /// </summary>
    internal class WaitCompleteProgressHandler : WaitHandlerBase
    {
        private readonly IPerformWithProgress<ActualCommsError> _task;

        /// <summary>
        /// Sets the progress percentage.
        /// </summary>
        /// <value>The progress percentage.</value>
        private int ProgressPercentage
        {
            set => ((SuperValue)Instrument.StatusScalarPool[ScalarIds.PercentProgress]).SetValue(value);
        }

        public WaitCompleteProgressHandler(string statusText, AllowUserOverride overrideAllowed, ArInstrument instrument, 
            IPerformWithProgress<ActualCommsError> task) : base (statusText,  overrideAllowed, instrument)
        {
            _task = task;
            // Hooks the task's progress callback to the setter above, so each reported percentage
            // lands in the PercentProgress status scalar.
            _task.UpdatePercentProgress = progress => ProgressPercentage = progress;
        }

        protected override void BeforeWait()
        {
            // The text, the zeroed progress and the display flags are set inside one transaction
            // on the status scalar pool.
            using (Transaction.On(Instrument.StatusScalarPool))
            {
                StatusText1 = StatusText;
                ProgressPercentage = 0;
                // ORs in the two flags, keeping any display items that are already on.
                StatusDisplay |= StatusControlDisplayItems.PercentProgress | StatusControlDisplayItems.Text1;
            }
        }


        protected override ActualCommsError PerformWait() => _task.Perform();
    }
}
