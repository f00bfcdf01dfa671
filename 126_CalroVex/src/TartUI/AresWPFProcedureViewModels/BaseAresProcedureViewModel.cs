/*
 * Base view model for Ares procedure editors, built on a scalar bucket that holds the procedure's
 * settings. The constructor reads the procedure type and ramp type from that bucket and picks the
 * scalar-list property that supplies the repeat variables. It then seeds the Summary scalar with
 * the thumbnail text and subscribes to its own PropertyChanged, so that later changes to
 * ScalarListScalars refresh the summary and the dependent lists. Several read-only flags drive the
 * view: they depend on the stored instrument, the document's geometry and an application keyed
 * option. Dispose removes the subscription and drops the instrument.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Text;

using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using System.ComponentModel;
using System.Linq;
using CalroVex.Utils;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    public class BaseAresProcedureViewModel : BaseProcedureViewModel
    {
        private ITartInstrument _instrument;
        public BaseAresProcedureViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
            : base(doc, scalars, limits)
        {
            // A missing ProcedureType or RampType scalar falls back to 0, and the numeric value is
            // truncated by the int cast. For example, a stored 3.0 becomes 3 before it is cast to
            // the enum.
            ProcedureType = (ProcedureType)(scalars.Contains(ScalarIds.ProcedureType) ? (int)scalars.Get(ScalarIds.ProcedureType).GetNumericValue() : 0);
            RampType = scalars.Contains(ScalarIds.RampType) ? (int)scalars.Get(ScalarIds.RampType).GetNumericValue() : 0;

            // The key chosen depends on both the procedure type and the ramp type. Any combination
            // without a matching case leaves RepeatVariables at its default null, because only
            // this constructor assigns it.
            switch (ProcedureType)
            {
                case ProcedureType.OrthogonalSuperposition:
                    RepeatVariables = ScalarListScalars["TartProcStepRepeatVars"];
                    break;

                case ProcedureType.SmallAngleOscillation:
                    switch ((OscillationRampType)RampType)
                    {
                        case OscillationRampType.MultiWaveform:
                            RepeatVariables = ScalarListScalars["TartProcOscMultiWaveRepeatVars"];
                            break;
                        case OscillationRampType.Step:
                            RepeatVariables = ScalarListScalars["TartProcStepRepeatVars"];
                            break;
                        // Every oscillation ramp type other than MultiWaveform and Step, including
                        // unknown values, uses the plain oscillation list.
                        default:
                            RepeatVariables = ScalarListScalars["TartProcOscRepeatVars"];
                            break;
                    }
                    break;
                
                case ProcedureType.OtherAngularDisplacement:

                    switch ((OtherRampType)RampType)
                    {
                        // The two gap ramp types share one list. The next group of other ramp
                        // types reuses the step list.
                        case OtherRampType.RotationalGap:
                        case OtherRampType.ThrustGap:
                            RepeatVariables = ScalarListScalars["TartProcGapRepeatVars"];
                            break;
                        case OtherRampType.IsoStrain:
                        case OtherRampType.Conditioning:
                        case OtherRampType.Trim:
                        case OtherRampType.Axial:
                        case OtherRampType.GeometryTest:
                            RepeatVariables = ScalarListScalars["TartProcStepRepeatVars"];
                            break;
                        case OtherRampType.IsoForce:
                            RepeatVariables = ScalarListScalars["TartProcIsoForceRepeatVars"];
                            break;
                    }
                    break;
                
                case ProcedureType.FlowProcedure:
                    switch ((FlowRampType)RampType)
                    {
                        case FlowRampType.ShearRate:
                        case FlowRampType.Stress:
                        case FlowRampType.Torque:
                        case FlowRampType.StepTime:
                            RepeatVariables = ScalarListScalars["TartProcFlowRepeatVars"];
                            break;
                    }
                    break;
                
                case ProcedureType.Step:
                    switch ((StepRampType)RampType)
                    {
                        case StepRampType.Stress:
                        case StepRampType.ShearRate:
                        case StepRampType.Torque:
                        case StepRampType.Strain:
                            RepeatVariables = ScalarListScalars["TartProcStepRepeatVars"];
                            break;
                    }
                    break;
                
                case ProcedureType.Conditioning:
                    switch ((ConditioningCntrlType)RampType)
                    {
                        case ConditioningCntrlType.ShearRate:
                            RepeatVariables = ScalarListScalars["TartProcStepRepeatVars"];
                            break;
                    }    
                    break;
            }

            //initialize the Summary
            scalars.Get(ScalarIds.Summary).SetValue(ThumbnailString);
            // The handler is attached only after the Summary scalar has been seeded, so that
            // seeding does not trigger it.
            PropertyChanged += OnTerminationVariableVarChanged;
            _instrument = instrument;
        }

        public bool CameraConnected
        {
            get
            {
                // This is true whenever a non-null instrument was passed in, and false again once
                // Dispose has cleared it.
                return (_instrument != null)? true: false;
            }
        }

        /// <summary>
        /// This holds whichever scalar-list property the constructor's switch selected.
        /// </summary>
        public IScalarScalarListProperty RepeatVariables { get; private set; }
        
        public bool Is_RDA_Or_AresG2_Or_AresG3
        {
            get
            {
                // This dereferences the instrument directly, so reading the property needs a
                // non-null instrument.
                InstrumentType currentInstrumentType = _instrument.InstrumentType;
                return currentInstrumentType == InstrumentType.Rheo ||
                    currentInstrumentType == InstrumentType.AresG2 ||
                        currentInstrumentType == InstrumentType.AresG3;
            }
        }
        
        public bool ShowSimultaneousDataAcquisition
        {
            get
            {
                bool isVisible = true;
                // Oscillation that is not the Step ramp, and orthogonal superposition in shear
                // mode 0, stay visible only if the keyed option is available. Shear mode 1 is
                // handled below. Every other case keeps the default true.
                if ((ProcedureType == ProcedureType.SmallAngleOscillation && RampType != 41) || //Oscillation experiment without Step ramp type
                    (ProcedureType == ProcedureType.OrthogonalSuperposition && ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPShearMode).GetInt() == 0)) //Orthogonal Superposition experiment with Oscillation Shear Mode
                {
                    // This relies on the running application implementing IKeyedOptionsApp.
                    IKeyedOptionsApp keyedOptionsApp = MainApp.App as IKeyedOptionsApp;
                    if (!keyedOptionsApp.CanRunKeyedOptions(2147483648L))
                    {
                        isVisible = false;
                    } 
                }
                else  if (ProcedureType == ProcedureType.OrthogonalSuperposition && ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPShearMode).GetInt() == 1)//Orthogonal Superposition experiment with Rotation Shear Mode
                {
                    // Orthogonal superposition in rotation shear mode always hides simultaneous
                    // acquisition, with no option check.
                    isVisible = false;
                }
                return isVisible;
            }
            set
            {
                // The assigned value is ignored. Setting the property only raises change
                // notification, so bindings re-read the computed getter.
                RaisePropertyChanged("ShowSimultaneousDataAcquisition");
            }
        }
         
        public bool IsNotOrthogonalProcedure
        {
            get
            {
                // This is true for every procedure type except orthogonal superposition.
                return ProcedureType != ProcedureType.OrthogonalSuperposition;
            }
        }
        
        public bool IsNotOspDMA
        {
            get
            {
                //if this view model's doc is null, that means this is coming from a new procedure view which shouldn't
                //be restricted 
                bool retVal = true;
                // A document without a geometry is also left unrestricted. Only a present geometry
                // that the helper flags makes this false.
                if (Doc != null && Doc.Geometry != null)
                {
                    retVal = !GeometryAresG3Helper.IsOspDMA(Doc.Geometry); 
                }
                return retVal;
            }
        }

        public override string ThumbnailString
        {
            // Routing through the virtual method lets subclasses supply their own summary text.
            // The same value is written into the Summary scalar.
            get { return GetThumbnailString(); }
        }

        /// <summary>
        /// By default the thumbnail is the object's ToString text.
        /// </summary>
        protected virtual string GetThumbnailString() { return ToString(); }

        protected void OnTerminationVariableVarChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a ScalarListScalars change refreshes the summary. Other property notifications
            // are ignored, including the ones this handler raises itself, which avoids re-entry.
            if (e.PropertyName == "ScalarListScalars")
            {
                ProcedureScalarBucket.Get(ScalarIds.Summary).SetValue(ThumbnailString);
                // Bindings on the termination and equilibrium lists are told to re-read, because
                // they derive from the changed scalar lists.
                RaisePropertyChanged("TerminationVariables");
                RaisePropertyChanged("EquilibriumVariables");
            }
        }

        public override void Dispose()
        {
            // The handler is detached before base disposal, so a late notification cannot write to
            // the scalar bucket.
            PropertyChanged -= OnTerminationVariableVarChanged;
            if (_instrument != null)
            {
                _instrument = null;
            }
            base.Dispose();
        }

        public static string DelimitNonEmptyStrings(string delimeter, params string[] strings)
        {
            // Empty strings are skipped, and a delimiter is added only once the builder already
            // holds text. For example, ("; ", "a", "", "b") gives "a; b", and all-empty input
            // gives an empty string.
            return (strings.Aggregate(new StringBuilder(), (sb, str) =>
            {
                if (str.Length == 0) return sb;
                if (sb.Length > 0) sb.Append(delimeter);
                return sb.Append(str);
            })).ToString();
        }
    }
}
