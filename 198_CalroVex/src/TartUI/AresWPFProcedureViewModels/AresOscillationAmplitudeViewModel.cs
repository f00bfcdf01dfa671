/*
 * Drives the oscillation amplitude procedure screen by exposing the increment property and
 * discrete value list that match the selected oscillation controlled variable. Each constructor
 * serves one instrument interface family. It passes the continuous-oscillation and transient flags
 * to the base, then subscribes to the linear geometry mode flag and to the controlled-variable
 * selector. A selector change raises change notices for IncrementVariable and
 * DiscreteOscillatoryVariable, so bound controls re-read those getters. A geometry mode change may
 * rewrite the amplitude ramp type. Dispose removes both subscriptions and then calls the base.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.ComponentModel;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
  /// <summary>
  /// Handles all Oscillation Amplitude Validatable properties
  /// </summary>
  internal class AresOscillationAmplitudeViewModel : BaseAresOscillationViewModel
  {
    /// <summary>
    /// Creates a new instance of the AresOscillationAmplitudeViewModel class
    /// </summary>
    /// <param name="doc">The ResultsDoc</param>
    /// <param name="scalars">The ProcedureScalars</param>
    /// <param name="limits">The class limits</param>
    /// <param name="supportContinuousOsc">If continuous oscillation is supported set true. If false the procedure will be forced to normal amplitude oscillation mode</param>
    /// <param name="supportTransientDataCollection">Whether transient data collection is supported</param>
    /// <param name="instrument"></param>
    public AresOscillationAmplitudeViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument,
      bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
      : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
    {
      BooleanProperties["ProcedureLinearGeometryMode"].PropertyChanged += LinearGeometryModeChanged;
      ValidatableProperties["ProcedureOscillationControlledVariable"].PropertyChanged += OscillationControlledVariableChanged;

    }

    public AresOscillationAmplitudeViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument,
      bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
      : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
    {
      BooleanProperties["ProcedureLinearGeometryMode"].PropertyChanged += LinearGeometryModeChanged;
      ValidatableProperties["ProcedureOscillationControlledVariable"].PropertyChanged += OscillationControlledVariableChanged;
    }

    protected override void OnScalarListsRefreshed()
    {
      // Raising both discrete names after a refresh makes bindings fetch the list objects from
      // ListScalars again instead of keeping the ones they already hold.
      RaisePropertyChanged("AxialDiscreteOscillatoryVariable");
      RaisePropertyChanged("DiscreteOscillatoryVariable");
    }

    private void ARProcedureOscTerminationVariableChanged(object sender, PropertyChangedEventArgs e)
    {

    }

    private void OscillationAxialControlledVariableChanged(object sender, PropertyChangedEventArgs e)
    {
      RaisePropertyChanged("AxialIncrementVariable");
      RaisePropertyChanged("AxialDiscreteOscillatoryVariable");
    }

    private void OscillationControlledVariableChanged(object sender, PropertyChangedEventArgs e)
    {
      // IncrementVariable and DiscreteOscillatoryVariable both switch on
      // ProcedureOscillationControlledVariable, so both are announced together.
      RaisePropertyChanged("IncrementVariable");
      RaisePropertyChanged("DiscreteOscillatoryVariable");
    }

    private void LinearGeometryModeChanged(object sender, PropertyChangedEventArgs e)
    {
      // Acts only when the mode is switched on and the ramp type is above 2. A ramp type of 3
      // becomes "1", values 0 to 2 are left alone, and switching the mode off changes nothing.
      if (BooleanProperties["ProcedureLinearGeometryMode"].Value &&
          ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt > 2)
      {
        ValidatableProperties["ProcedureAmplitudeRampType"].Value =
          "1";    //Set equal to stress for torsional geometries. Keep equal to strain for normal geometries.
      }
    }

    /// <summary>
    /// Returns the Validatable Double for the IncrementVariable
    /// </summary>
    public IValidatableScalarProperty IncrementVariable
    {
      get
      {
        // The selector is read as a double and truncated by the cast, so 2.7 maps to case 2
        // (displacement). Values outside 0 to 4 return null, leaving the bound control with no
        // property.
        var d = ValidatableProperties["ProcedureOscillationControlledVariable"].DoubleValue;

        switch ((int)d)
        {
          case 0:
            return ValidatableProperties["ProcedureOscillatoryStrainIncrement"];
          case 1:
            return ValidatableProperties["ProcedureOscillatoryStrainPercentIncrement"];
          case 2:
            return ValidatableProperties["ProcedureOscillatoryDisplacementIncrement"];
          case 3:
            return ValidatableProperties["ProcedureOscillatoryStressIncrement"];
          case 4:
            return ValidatableProperties["ProcedureOscillatoryTorqueIncrement"];
          default:
            return null;
        }
      }
    }

    public IValidatableScalarProperty AxialIncrementVariable
    {
      get
      {
        return null;
      }
    }


    public IScalarDoubleListProperty DiscreteOscillatoryVariable
    {
      get
      {
        var d = ValidatableProperties["ProcedureOscillationControlledVariable"].DoubleValue;

        // Uses the same selector and cast as IncrementVariable, but the list order runs the other
        // way: 0 gives torques, 1 stresses, 2 displacements, 3 strains, and 4 or any other value
        // strain percents.
        switch ((int)d)
        {
          case 0:
            return ListScalars["ProcedureDiscreteOscillatoryTorques"];
          case 1:
            return ListScalars["ProcedureDiscreteOscillatoryStresses"];
          case 2:
            return ListScalars["ProcedureDiscreteOscillatoryDisplacements"];
          case 3:
            return ListScalars["ProcedureDiscreteOscillatoryStrains"];
          default:
            return ListScalars["ProcedureDiscreteOscillatoryStrainPercents"];
        }
      }
    }

    public IScalarDoubleListProperty AxialDiscreteOscillatoryVariable
    {
      get
      {
        return null;
      }
    }

    public override void Dispose()
    {
      // Removes exactly the two subscriptions the constructors add, before the base cleanup runs.
      BooleanProperties["ProcedureLinearGeometryMode"].PropertyChanged -= LinearGeometryModeChanged;
      ValidatableProperties["ProcedureOscillationControlledVariable"].PropertyChanged -= OscillationControlledVariableChanged;
      base.Dispose();
    }

  }
}
