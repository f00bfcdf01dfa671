/*
 * Holds tuning settings for one mover in one of two mutually exclusive modes. Both public
 * constructors chain to a private one that stores the five shared values. The auto-tune
 * constructor then requires a non-null AutoTuningSetup and sets IsAutoTune, while the manual
 * constructor stores an O term and leaves IsAutoTune false. As a result, exactly one of
 * AutoTuneSetup and ManualTuneOTerm is set, and IsAutoTune tells which.
 */
using System;
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class TuningSetupData
    {
        public TuningSetupData(int moverNumber, int tuningFeedback, double tuneIQ1, double tuneIQ2, double tuneIQ3,
            AutoTuningSetup autoTuneSetup)
            : this(moverNumber, tuningFeedback, tuneIQ1, tuneIQ2, tuneIQ3)
        {
            // A null setup throws ArgumentNullException, so an auto-tune instance always carries
            // its setup.
            AutoTuneSetup = autoTuneSetup ?? throw new ArgumentNullException("autoTuneSetup");
            IsAutoTune = true;
        }

        public TuningSetupData(int moverNumber, int tuningFeedback, double tuneIQ1, double tuneIQ2, double tuneIQ3,
            int manualTuneOTerm)
            : this(moverNumber, tuningFeedback, tuneIQ1, tuneIQ2, tuneIQ3)
        {
            ManualTuneOTerm = manualTuneOTerm;
            IsAutoTune = false;
        }

        private TuningSetupData(int moverNumber, int tuningFeedback, double tuneIQ1, double tuneIQ2, double tuneIQ3)
        {
            MoverNumber = moverNumber;
            TuningFeedback = tuningFeedback;
            TuneIQ1 = tuneIQ1;
            TuneIQ2 = tuneIQ2;
            TuneIQ3 = tuneIQ3;
        }

        public int MoverNumber { get; }
        public int TuningFeedback { get; }
        public double TuneIQ1 { get; }
        public double TuneIQ2 { get; }
        public double TuneIQ3 { get; }

        public bool IsAutoTune { get; }
        public AutoTuningSetup AutoTuneSetup { get; }
        /// <summary>
        /// Nullable so it stays null in auto-tune mode; in manual mode it always holds a value.
        /// </summary>
        public int? ManualTuneOTerm { get; }
    }
}
