/*
 * Builds a one-line peak summary for an arbitrary-waveform procedure and exposes its termination
 * and equilibrium variable lists. The summary combines a label and units, both chosen by the
 * controlled variable, with the current ProcedureWaveMax value. Nineteen property subscriptions
 * (the controlled variable plus each of six waves' equation, enable flag and time) all route to
 * one handler that re-announces PeakValueString. Dispose removes the same nineteen before the base
 * clean-up.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RheologyWpfControls.Properties;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using System.ComponentModel;

namespace CalroVex.InstrumentARUI.ViewModels
{
    using RheologyWpfControls = CalroVex.RheologyWpfControls.Properties.RheologyWpfControls;

    internal class DHROtherArbitraryWaveViewModel : BaseDHRProcedureViewModel
    {
        public DHROtherArbitraryWaveViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
            : base(doc, scalars, limits, instrument)
        {
            // Every listener is the same handler. The summary reads only the controlled variable,
            // ProcedureWaveMax and the unit scalars, so the wave subscriptions make bindings
            // re-read the summary whenever any wave setting changes.
            ValidatableProperties["ARProcedureOscillationControlledVariable"].PropertyChanged += PeakValueChanged;
            StringProperties["ProcedureWave1Equation"].PropertyChanged += PeakValueChanged;
            StringProperties["ProcedureWave2Equation"].PropertyChanged += PeakValueChanged;
            StringProperties["ProcedureWave3Equation"].PropertyChanged += PeakValueChanged;
            StringProperties["ProcedureWave4Equation"].PropertyChanged += PeakValueChanged;
            StringProperties["ProcedureWave5Equation"].PropertyChanged += PeakValueChanged;
            StringProperties["ProcedureWave6Equation"].PropertyChanged += PeakValueChanged;
            BooleanProperties["ProcedureWave1"].PropertyChanged += PeakValueChanged;
            BooleanProperties["ProcedureWave2"].PropertyChanged += PeakValueChanged;
            BooleanProperties["ProcedureWave3"].PropertyChanged += PeakValueChanged;
            BooleanProperties["ProcedureWave4"].PropertyChanged += PeakValueChanged;
            BooleanProperties["ProcedureWave5"].PropertyChanged += PeakValueChanged;
            BooleanProperties["ProcedureWave6"].PropertyChanged += PeakValueChanged;
            ValidatableProperties["ProcedureWave1Time"].PropertyChanged += PeakValueChanged;
            ValidatableProperties["ProcedureWave2Time"].PropertyChanged += PeakValueChanged;
            ValidatableProperties["ProcedureWave3Time"].PropertyChanged += PeakValueChanged;
            ValidatableProperties["ProcedureWave4Time"].PropertyChanged += PeakValueChanged;
            ValidatableProperties["ProcedureWave5Time"].PropertyChanged += PeakValueChanged;
            ValidatableProperties["ProcedureWave6Time"].PropertyChanged += PeakValueChanged;
        }

        public string PeakValueString
        {
            get
            {
                string text;
                string units;
                // ProcedureWaveMax supplies the number in every case; only the label and the
                // source of the units vary with the controlled variable.
                var peakValue = ValidatableProperties["ProcedureWaveMax"].Value;
                // Cases 0 to 3 pick torque, stress, displacement and strain. Any other number, not
                // just 4, falls through to percent strain. Units come from the matching peak
                // scalar, not from ProcedureWaveMax.
                switch (ValidatableProperties["ARProcedureOscillationControlledVariable"].ValueAsInt)
                {
                    case 0:
                        text = RheologyWpfControls.AR_ArbitraryWaveform_PeakTorque_1;
                        units = ValidatableProperties["ArProcedurePeakTorque"].Units;
                        break;
                    case 1:
                        text = RheologyWpfControls.AR_ArbitraryWaveform_PeakStress_2;
                        units = ValidatableProperties["ArProcedurePeakStress"].Units;
                        break;
                    case 2:
                        text = RheologyWpfControls.AR_ArbitraryWaveform_PeakDisplacement_3;
                        units = ValidatableProperties["ArProcedurePeakDisplacement"].Units;
                        break;
                    case 3:
                        text = RheologyWpfControls.AR_ArbitraryWaveform_PeakStrain_4;
                        units = ValidatableProperties["ArProcedurePeakStrain"].Units;
                        break;
                    default:
                        text = RheologyWpfControls.AR_ArbitraryWaveform_PeakPercentStrain_5;
                        units = ValidatableProperties["ArProcedurePeakPercentStrain"].Units;
                        break;
                }
                // Joins the three parts with single spaces. For example, label text L, a value of
                // 12.5 and units Pa give "L 12.5 Pa".
                return string.Format("{0} {1} {2}", text, peakValue, units);
            }
        }

        /// <summary>
        /// Both lists come straight from ScalarListScalars under arbitrary-wave keys, and each read
        /// repeats the lookup.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables { get { return ScalarListScalars["ARProcedureArbyWaveTerminationVariables"]; } }
        public IScalarScalarListProperty EquilibriumVariables { get { return ScalarListScalars["ARProcedureArbyWaveEquilibriumVariables"]; } }

        /// <summary>
        /// Ignores the sender and event args, so a change to any subscribed property produces the
        /// same PeakValueString notification.
        /// </summary>
        private void PeakValueChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("PeakValueString");
        }

        /// <summary>
        /// Must detach exactly the nineteen subscriptions added in the constructor. A subscription
        /// added there but not removed here would leave that property holding this view model after
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            ValidatableProperties["ARProcedureOscillationControlledVariable"].PropertyChanged -= PeakValueChanged;
            StringProperties["ProcedureWave1Equation"].PropertyChanged -= PeakValueChanged;
            StringProperties["ProcedureWave2Equation"].PropertyChanged -= PeakValueChanged;
            StringProperties["ProcedureWave3Equation"].PropertyChanged -= PeakValueChanged;
            StringProperties["ProcedureWave4Equation"].PropertyChanged -= PeakValueChanged;
            StringProperties["ProcedureWave5Equation"].PropertyChanged -= PeakValueChanged;
            StringProperties["ProcedureWave6Equation"].PropertyChanged -= PeakValueChanged;
            BooleanProperties["ProcedureWave1"].PropertyChanged -= PeakValueChanged;
            BooleanProperties["ProcedureWave2"].PropertyChanged -= PeakValueChanged;
            BooleanProperties["ProcedureWave3"].PropertyChanged -= PeakValueChanged;
            BooleanProperties["ProcedureWave4"].PropertyChanged -= PeakValueChanged;
            BooleanProperties["ProcedureWave5"].PropertyChanged -= PeakValueChanged;
            BooleanProperties["ProcedureWave6"].PropertyChanged -= PeakValueChanged;
            ValidatableProperties["ProcedureWave1Time"].PropertyChanged -= PeakValueChanged;
            ValidatableProperties["ProcedureWave2Time"].PropertyChanged -= PeakValueChanged;
            ValidatableProperties["ProcedureWave3Time"].PropertyChanged -= PeakValueChanged;
            ValidatableProperties["ProcedureWave4Time"].PropertyChanged -= PeakValueChanged;
            ValidatableProperties["ProcedureWave5Time"].PropertyChanged -= PeakValueChanged;
            ValidatableProperties["ProcedureWave6Time"].PropertyChanged -= PeakValueChanged;
            base.Dispose();
        }
    }
}
