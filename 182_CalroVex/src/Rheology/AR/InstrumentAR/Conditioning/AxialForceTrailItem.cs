/*
 * Carries the normal-force control settings of a conditioning options step as a run trail item for
 * the gap control accessory. The constructor copies the force, tension or compression, tolerance
 * and gap change limits from the step, and builds the control options from the step's
 * set-initial-value and return settings. These values are exposed read-only through
 * INormalForceControlParameters. The trail hooks add no variables or data configuration and report
 * no error, so the item only supplies these parameters.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Interfaces;
using ReturnType = CalroVex.InstrumentARComms.ActualCommsError;

namespace CalroVex.Rheology.AR.InstrumentAR.Conditioning
{
    internal class AxialForceTrailItem : IRunTrailItem, INormalForceControlParameters
    {
        public ProcedureType ProcedureType => ProcedureType.LimitGroup;
        public int RampType => (int)ArRampType.NoControl;
        public int AccessoryType => (int)ArAccessoryType.GapControl;
        public bool Enabled { get; set; }

        public double NormalForce { get; private set; }
        public TensionOrCompression TensionOrCompression { get; private set; }
        public double Tolerance { get; private set; }
        public double GapChangeLimitDown { get; private set; }
        public double GapChangeLimitUp { get; private set; }
        public ControlNormalForceOptions Options { get; private set; }
        /// <summary>
        /// Not assigned by the constructor, so it keeps the enum's default value.
        /// </summary>
        public AutoTensionMode ControlNormalForceMode { get; private set; }//Not in this procedure

        public AxialForceTrailItem(ConditioningOptionsStep step)
        {
            NormalForce = step.NormalForce;
            TensionOrCompression = step.TensionOrCompression;
            Tolerance = step.Tolerance;
            TensionOrCompression = step.TensionOrCompression;
            GapChangeLimitDown = step.GapChangeLimitDown;
            GapChangeLimitUp = step.GapChangeLimitUp;
            // The last two arguments are fixed to false for every instance; only the step's
            // set-initial-value and return type vary.
            Options = ArGapControl.MakeControlNormalForceOptions(step.SetInitialValue, step.ReturnType, false, false);
        }

        #region Implementation of IRunTrailItem

        /// <summary>
        /// Reports success without adding any variable to the results zone.
        /// </summary>
        public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep) => true;

        public ReturnType AfterExperiement(IProcedure procedure) => ReturnType.NoError;

        public ReturnType AfterStep(ProcedureStep step) => ReturnType.NoError;

        public ReturnType BeforeStep(ProcedureStep step) => ReturnType.NoError;

        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
            => new List<DataConfigurationToVariable>();
        #endregion
    }
}
