using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.GeometrySupport
{
    /// <summary>
    /// Test driver of the ARES G2 gap temperature compensation (tool expansion) calibration. It
    /// holds the test settings in its own scalar bucket, starts and aborts the instrument program,
    /// and reports the test state. The instrument's general scalars compute the expansion
    /// coefficient (ToolExpansionCalc) when the program reaches its second temperature point; the
    /// test is Done when that value arrives.
    /// </summary>
    public class toolExpansionScalars : AresCalWrapper
    {
        public enum TestState { Idle, RunT1, RunT2, Done }

        public delegate void TestStateChange();

        /// <summary>
        /// Raised on every state change; may be raised on the instrument's thread.
        /// </summary>
        public event TestStateChange OnTestStateChange;

        /// <summary>
        /// Name of the instrument program that runs the test (a name of our own choosing).
        /// </summary>
        public const string ScriptName = "ToolExpansionCal";

        private readonly AresG2Instrument ares;
        private TestState state = TestState.Idle;

        public toolExpansionScalars(AresG2Instrument ares)
            : base(ares, AresG2ScalarPoolIds.AresToolExpansionCal)
        {
            this.ares = ares;
            initScalars();
        }

        /// <summary>
        /// Step (true) or ramp (false) between the two temperatures.
        /// </summary>
        public bool IsStep { get; set; }

        /// <summary>
        /// Hold a gap (true) or a force (false) during the test.
        /// </summary>
        public bool IsGapMode { get; set; }

        public TestState State
        {
            get { return state; }
        }

        protected override void initScalars()
        {
            base.initScalars();
            // The settings the panel edits; each starts at its scalar's default value.
            AddBucket(RheologyScalarIds.ProcedureTemperature);
            AddBucket(RheologyScalarIds.ProcedureEndTemperature);
            AddBucket(RheologyScalarIds.ProcedureDelayBeforeMeasure);
            AddBucket(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd);
            AddBucket(RheologyScalarIds.ProcedureTemperatureRampRate);
            AddBucket(RheologyScalarIds.ProcedureAutoTensionCommandedForce);
            AddBucket(RheologyScalarIds.Gap);
            AddBucket(CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds.ToolExpansionCalc, 0d);
            Bucket.SetAllScalarsVisible(true);
        }

        public override void InitCal()
        {
            // Only an idle or finished test is reset; a running test keeps its state.
            if (state == TestState.Done)
                setState(TestState.Idle);
        }

        public override void ResetCal()
        {
            setState(TestState.Idle);
        }

        public override void EndCal()
        {
            setState(TestState.Idle);
        }

        /// <summary>
        /// The panel writes the result to the geometry and the instrument; the test returns to Idle.
        /// </summary>
        public override void CommitCal()
        {
            setState(TestState.Idle);
        }

        public void RunScript()
        {
            SuperValue calc = calcValue();
            if (calc != null)
            {
                calc.SuperValueChanged -= onCalcChanged;
                calc.SuperValueChanged += onCalcChanged;
            }
            setState(TestState.RunT1);
            new AresG2CodeWrapper(ares).DoScript(ScriptName);
        }

        /// <summary>
        /// Stops the instrument only while this test runs, then returns to Idle.
        /// </summary>
        public void AbortScript()
        {
            bool running = state == TestState.RunT1 || state == TestState.RunT2;
            unhookCalc();
            if (running)
            {
                ares.StopTest();
                setState(TestState.Idle);
            }
        }

        private SuperValue calcValue()
        {
            IInstrControlBase gs = ares.GeneralScalars;
            if (gs == null || !gs.Bucket.Contains(CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds.ToolExpansionCalc))
                return null;
            return gs.Bucket[CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds.ToolExpansionCalc] as SuperValue;
        }

        private void unhookCalc()
        {
            SuperValue calc = calcValue();
            if (calc != null)
                calc.SuperValueChanged -= onCalcChanged;
        }

        private void onCalcChanged(object sender, SuperValueChangedEventArgs e)
        {
            // The coefficient is written once, at the second temperature point.
            if (state == TestState.RunT1 || state == TestState.RunT2)
            {
                unhookCalc();
                setState(TestState.Done);
            }
        }

        private void setState(TestState s)
        {
            state = s;
            if (OnTestStateChange != null)
                OnTestStateChange();
        }
    }
}
