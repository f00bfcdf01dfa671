/*
 * A zero-gap handler for submersion clamps. It always needs a wizard and starts in a
 * geometry-preparation phase with the head set to raise. While PreparingGeometry is true, Perform
 * shows the activity form for this handler. Once it is cleared, Perform runs the base zero-gap
 * routine.
 */
using System.Diagnostics;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class SubmersionClampsZeroGapHandler : ZeroGapHandler, ISubmersionClampsZeroGapHandler       
    {
        public SubmersionClampsZeroGapHandler(ArInstrument instrument)
            : base(instrument)
        {
            PreparingGeometry = true;
            RaiseHeadAction = ZeroGapRaiseHeadAction.Raise;
        }

        #region Overrides of ZeroGapHandler

        public override void Perform()
        {
            Trace.WriteLine("SubmersionClampszeroGapHandler.perform !");
            if (PreparingGeometry)
            {
                InstrumentLocal.UserInterfaceHandler.ShowActivityForm(this);
            }
            else
            {
                base.Perform();
            }
        }

        public override bool RequiresWizard
        {
            get { return true; }
        }

        public bool PreparingGeometry { get; set; }

        #endregion
    }
}
