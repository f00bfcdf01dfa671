/*
 * Oscillation view model that adds two feature flags, the oscillation termination and equilibrium
 * scalar lists, and a one-line procedure summary. GetThumbnailString picks a layout from the ramp
 * type and fills it from property values through the private helpers. It stores the result in the
 * Summary scalar when the bucket has one. The helpers read integer selector properties, such as
 * the frequency type and the controlled variable, to decide which property names to show. The
 * summary therefore follows whatever options the dialog currently holds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using UInt64 = System.UInt64;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    public class BaseAresOscillationViewModel : BaseAresProcedureViewModel
    {
        private bool _supportContinuousOsc;
        private bool _supportTransientDataCollection;
        /// <summary>
        /// Built once per instance from the current culture, for example ", " where the list
        /// separator is a comma; a later culture change does not alter it.
        /// </summary>
        private readonly string listSeparatorString = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";

        public BaseAresOscillationViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true,
            bool supportTransientDataCollection = true) : base(doc, scalars, limits, instrument)
        {
            // Assigning through the properties rather than the fields raises PropertyChanged for
            // each flag during construction.
            SupportContinuousOsc = supportContinuousOsc; 
            SupportTransientDataCollection = supportTransientDataCollection;
        }

        public BaseAresOscillationViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool supportContinuousOsc = true,
            bool supportTransientDataCollection = true) : base(doc, scalars, limits, instrument)
        {
            SupportContinuousOsc = supportContinuousOsc;
            SupportTransientDataCollection = supportTransientDataCollection;
        }

        /// <summary>
        /// Every assignment raises PropertyChanged, even when the value does not change.
        /// </summary>
        public bool SupportContinuousOsc
        {
            get
            {
                return _supportContinuousOsc;
            }
            set
            {
                _supportContinuousOsc = value;
                RaisePropertyChanged("SupportContinuousOsc");
            }
        }

        public bool SupportTransientDataCollection
        {
            get
            {
                return _supportTransientDataCollection;
            }
            set
            {
                _supportTransientDataCollection = value;
                RaisePropertyChanged("SupportTransientDataCollection");
            }
        }

        /// <summary>
        /// Keyed under the oscillation names, unlike the step and flow lists of the sibling view
        /// models.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get { return ScalarListScalars["TartProcOscTermVars"]; }
        }

        public IScalarScalarListProperty EquilibriumVariables
        {
            get { return ScalarListScalars["TartProcOscEquilVars"]; }
        }

        #region Procedure Dialog Summary String Helpers

        private static List<String> sampleStrings = new List<String> { "ProcedureSamplesPerSecond", "ProcedureSecondsPerSample", "ProcedureSamplePoints" };

        private string CurrentString { get { return CalroVex.CommonComponents.TartUI.Properties.Resources.ThumbnailString_Current; } }

        /// <summary>
        /// ThumbnailString calls this on each read, so every read rebuilds the text and, when
        /// ScalarIds.Summary is in the bucket, overwrites that scalar. RampType, set in the base
        /// constructor, is reinterpreted here as an OscillationRampType. A value outside the
        /// handled cases yields "Unhandled: " plus the enum name.
        /// </summary>
        protected override string GetThumbnailString()
        {
            var rv = new System.Text.StringBuilder();
            switch ((OscillationRampType)RampType)
            {
                // Time layout: temperature, then frequency and controlled amplitude, then total
                // time, each followed by a space.
                case OscillationRampType.Time: 
                handleTemperature(rv);
                oscParamString(rv);
                addTime(rv);
                break;

                case OscillationRampType.Frequency:
                {
                    handleTemperature(rv);
                    rv.AppendFormat("{0}{1} ", PropValue("ProcedureFrequencyTypeSelect"), listSeparatorString);
                    // A selector value of 2 shows only the controlled amplitude. Otherwise the
                    // start frequency is written with PropValue and the end with PropValueUnits,
                    // using the angular properties when ProcedureFrequencyType is not 0.
                    if (ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 2)
                        rv.Append(PropValueUnits(GetCntrlParam()));
                    else
                    {
                        var frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
                        if (frequencyType == 0)
                            rv.AppendFormat("{0} → {1}{2} {3}", PropValue("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"), listSeparatorString, PropValueUnits(GetCntrlParam()));
                        else
                            rv.AppendFormat("{0} → {1}{2} {3}", PropValue("ProcedureAngularFrequency"), PropValueUnits("ProcedureEndAngularFrequency"), listSeparatorString, PropValueUnits(GetCntrlParam()));
                    }
                    }
                    break;

                case OscillationRampType.Amplitude:
                    handleTemperature(rv);
                    rv.AppendFormat("{0}{1} ", PropValue("ProcedureAmplitudeRampType"), listSeparatorString);
                    // A ramp type of 2 writes the literal Discrete. Otherwise the start and end of
                    // the controlled variable come from the paired name helpers, followed by the
                    // frequency.
                    if (ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt == 2)
                        rv.Append("Discrete");
                    else
                        rv.AppendFormat("{0} → {1}{2} {3}", PropValue(GetCntrlParam()), PropValueUnits(GetCntrlParamEnd()), listSeparatorString, handleFrequency());
                    break;

                case OscillationRampType.TemperatureRamp:
                {
                    // When the step inherits its temperature, the localized Current text replaces
                    // the start temperature.
                    bool inheritTemp = BooleanProperties["ProcedureInheritTemperature"].Value;
                    oscParamString(rv);

                    string startTemp = inheritTemp ? CurrentString : PropValue("ProcedureTemperature");
                    rv.AppendFormat("{0} → {1}{2} {3}", startTemp, PropValueUnits("ProcedureEndTemperature"), listSeparatorString, PropValueUnits("ProcedureTemperatureRampRate"));
                }
                    break;

                case OscillationRampType.TemperatureSweep:
                    // Lists the controlled amplitude and frequency first, then the start and end
                    // temperature, the ProcedureTemperatureSteps value and the equilibration time,
                    // joined by the list separator.
                    rv.AppendFormat("{0}{1} {2}{3} ", PropValueUnits(GetCntrlParam()), listSeparatorString, handleFrequency(), listSeparatorString);
                    rv.AppendFormat("{0} → {1}{2} {3}{4} {5}", PropValue("ProcedureTemperature"), PropValueUnits("ProcedureEndTemperature"), listSeparatorString, PropValueUnits("ProcedureTemperatureSteps"), listSeparatorString, PropValueUnits("ProcedureEquilibrationTime"));
                    break;

                case OscillationRampType.OscTestGeneral:
                    handleTemperature(rv);
                    break;

                case OscillationRampType.Multiwave:
                    // ProcedureMultiWaveType 0 gives the same layout as the Time case; any other
                    // value gives the TemperatureRamp layout.
                    var multiWaveUseTemperature = ValidatableProperties["ProcedureMultiWaveType"].ValueAsInt;

                    if (multiWaveUseTemperature == 0)
                    {
                        handleTemperature(rv);
                        oscParamString(rv);
                        addTime(rv);
                    }
                    else
                    {
                        bool inheritTemp = BooleanProperties["ProcedureInheritTemperature"].Value;
                        oscParamString(rv);
                        string startTemp = inheritTemp ? CurrentString : PropValue("ProcedureTemperature");
                        rv.AppendFormat("{0} → {1}{2} {3}", startTemp, PropValueUnits("ProcedureEndTemperature"), listSeparatorString, PropValueUnits("ProcedureTemperatureRampRate"));
                    }
                    break;

                default: rv.AppendFormat("Unhandled: " + ((OscillationRampType) RampType).ToString()); break;
            }
            if (ProcedureScalarBucket.Contains(ScalarIds.Summary)) ProcedureScalarBucket[ScalarIds.Summary].SetValue(rv.ToString());
            return rv.ToString();
        }

        /// <summary>
        /// Writes the temperature with units and a trailing space; most layouts use it as their
        /// leading field.
        /// </summary>
        private void handleTemperature(StringBuilder sb)
        {
            sb.AppendFormat("{0} ", PropValueUnits("ProcedureTemperature"));
        }

        /// <summary>
        /// Returns the angular frequency only for a frequency type of 1; every other value shows
        /// the ordinary frequency.
        /// </summary>
        private string handleFrequency()
        {
            var frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
            return frequencyType == 1 ? PropValueUnits("ProcedureAngularFrequency") : PropValueUnits("ProcedureFrequency");
        }

        /// <summary>
        /// Here only a frequency type of 0 shows the ordinary frequency; any other value shows the
        /// angular one. The controlled amplitude follows in the same segment.
        /// </summary>
        private void oscParamString(StringBuilder sb)
        {
            var frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
            if (frequencyType == 0)
                sb.AppendFormat("{0} {1} ", PropValueUnits("ProcedureFrequency"), PropValueUnits(GetCntrlParam()));
            else
                sb.AppendFormat("{0} {1} ", PropValueUnits("ProcedureAngularFrequency"), PropValueUnits(GetCntrlParam()));
        }

        private void addTime(StringBuilder sb)
        {
            sb.AppendFormat("{0} ", PropValueUnits("ProcedureTotalTime"));
        }

        /// <summary>
        /// Maps the controlled-variable selector to the property name of its start value: 0 strain,
        /// 1 strain percent, 2 displacement, 3 stress, and any other value torque. GetCntrlParamEnd
        /// must keep the same order so that Amplitude summaries pair matching start and end names.
        /// </summary>
        private string GetCntrlParam()
        {
            switch (ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
            {
                case 0: return "ProcedureOscillatoryStrain";
                case 1: return "ProcedureOscillatoryStrainPercent";
                case 2: return "ProcedureOscillatoryDisplacement";
                case 3: return "ProcedureOscillatoryStress";
                default: return "ProcedureOscillatoryTorque";

            }
        }

        /// <summary>
        /// Same selector mapping as GetCntrlParam, returning the end-value property names.
        /// </summary>
        private string GetCntrlParamEnd()
        {
            switch (ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
            {
                case 0: return "ProcedureEndOscillatoryStrain";
                case 1: return "ProcedureEndOscillatoryStrainPercent";
                case 2: return "ProcedureEndOscillatoryDisplacement";
                case 3: return "ProcedureEndOscillatoryStress";
                default: return "ProcedureEndOscillatoryTorque";
            }
        }

        #endregion
    }
}
