/*
 * Keeps a set of procedure scalars for a windowed chirp signal consistent with one another. From
 * the start and end sweep frequencies and the oversampling factor it derives the total signal
 * length, a samples-per-second value, a control frequency pair, and three wave zones, each with a
 * duration and an equation string. SetOWChirpEquation fetches the scalars from
 * ProcedureScalarBucket, computes every derived value once, and only then attaches
 * SuperValueChanged handlers; each handler reruns the part of that chain its input feeds. Signal
 * length is always written first, because the zone times and window strings read it back from its
 * scalar. SetTextScalar and SetImageTextScalar bind two further scalars by field name and expose
 * them as Text and PlotData, and Dispose detaches the handlers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using System.Reflection;
using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    class AresOtherOWChirpViewModel : BaseAresOtherViewModel
    {
        /// <summary>
        /// Value of the frequency-type selection scalar that EnsureUnityOversamplingWhenFftSelected
        /// treats as the FFT sweep; any other integer leaves the oversampling factor alone.
        /// </summary>
        private const int OwChFrequencySweepFft = 3;

        /// <summary>
        /// The constructor fetches no scalars, so none of the chirp fields are set and no handlers
        /// are attached until SetOWChirpEquation runs.
        /// </summary>
        public AresOtherOWChirpViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) :
            base(doc, scalars, limits, instrument, false)
        {
        }

        #region Scalars

        /// <summary>
        /// Set by SetTextScalar and kept only so Dispose can detach TextScalarChanged from the same
        /// instance.
        /// </summary>
        private CalroVex.CommonComponents.General.Scalar _textScalar {
            get;
            set;
        }

        /// <summary>
        /// Always set to the Waveform resource string whenever the bound text scalar changes,
        /// whatever that scalar holds; only TextScalarChanged writes it.
        /// </summary>
        public string Text {
            get;
            private set;
        }
        #endregion

        #region ImageScalars

        /// <summary>
        /// Set by SetImageTextScalar and kept so Dispose can detach ImageTextScalarChanged.
        /// </summary>
        private Scalar _imageTextScalar {
            get;
            set;
        }

        /// <summary>
        /// Holds the string value of the image text scalar, copied on each of its changes by
        /// ImageTextScalarChanged.
        /// </summary>
        public string PlotData {
            get;
            private set;
        }

        #endregion

        public void SetTextScalar(string textScalar)
        {
            // The argument must be the name of a public field on RheologyScalarIds; GetField
            // returns null for an unknown name, and the next line then throws a
            // NullReferenceException.
            FieldInfo info = typeof (RheologyScalarIds).GetField(textScalar);
            // GetValue(null) reads the field as static, so the named field must be a static Guid.
            Guid value = (Guid)info.GetValue(null);

            _textScalar = ProcedureScalarBucket.Get(value);
            // Calling this twice attaches the handler to a second scalar without detaching the
            // first, and Dispose detaches only the last one.
            _textScalar.SuperValueChanged += TextScalarChanged;
        }

        public void SetImageTextScalar(string imageTextScalar)
        {
            // Same name-to-Guid lookup as SetTextScalar, with the same requirement that the name
            // match a static Guid field.
            FieldInfo info = typeof(RheologyScalarIds).GetField(imageTextScalar);
            Guid value = (Guid)info.GetValue(null);

            _imageTextScalar = ProcedureScalarBucket.Get(value);
            _imageTextScalar.SuperValueChanged += ImageTextScalarChanged;

            //this is for updating the plot image 
            Scalar scalar=ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave1);
            bool currentValue=scalar.GetBool();
            // Flipping ProcedureWave1 and then writing its old value back leaves the flag as it
            // was, but gives its listeners two value writes to react to.
            scalar.SetValue(!currentValue);
            scalar.SetValue(currentValue);
        }
                 
        /// <summary>
        /// Ignores the sender and the event data; any change only re-sends the fixed resource text.
        /// </summary>
        private void TextScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            Text = CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.Waveform; 
            RaisePropertyChanged("Text");
        }

        public void SetOWChirpEquation()
        {
             // Every Get below must succeed for the later steps, because the helpers dereference
             // most of these fields without a null check.
             _ProcedureTotalLengthOfSignal = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTotalLengthOfSignal);
             _ProcedureAngularFrequency = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAngularFrequency);
             _ProcedureEndAngularFrequency= ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureEndAngularFrequency);
             _ProcedureFrequency= ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureFrequency);
             _ProcedureEndFrequency = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureEndFrequency);
             _ProcedureOscillatoryStrainPercent = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOscillatoryStrainPercent);
             _ProcedureWaitingTime = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWaitingTime);
             _ProcedureTaperingParameter = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTaperingParameter);
             _ProcedureWave1Time= ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave1Time);
             _ProcedureWave2Time = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave2Time);
             _ProcedureWave3Time = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave3Time);
             _ProcedureWave1Equation = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave1Equation);
             _ProcedureWave2Equation = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave2Equation);
             _ProcedureWave3Equation = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave3Equation);
             _ProcedureOversamplingFactor = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOversamplingFactor);
             _ProcedureFrequencyTypeSelect=ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureFrequencyTypeSelect);
             _ProcedureOWChSamplesPerSecond = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOWChSamplesPerSecond);
             _ProcedureOscillatoryDisplacement= ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOscillatoryDisplacement);
             _ProcedureOscillationControlledVariable= ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOscillationControlledVariable);
             _ProcedureOwchControlFrequency=ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOwchControlFrequency);
             _ProcedureOwchControlAngularFrequency=ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOwchControlAngularFrequency);
             _ProcedureOwchSetAutostrainControlFrequency=ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOwchSetAutostrainControlFrequency);
             // ProcedureFrequencyType is optional. When the bucket lacks it, the field stays null
             // and EnsureOwchControlScalarPairFromProcedureFrequencyType returns without deriving
             // the control pair.
             if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureFrequencyType))
             {
                 _ProcedureFrequencyType=ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureFrequencyType);
                 _ProcedureFrequencyType.SuperValueChanged+= ProcedureFrequencyTypeChanged;
             }

             // Derived values are computed here, before the handlers below are attached. That way
             // the writes made during setup, such as forcing the oversampling factor to 1, do not
             // reenter those handlers. Oversampling comes first because the signal length divides
             // it by the lower frequency, and length comes before the zone refresh, which reads
             // it.
             EnsureUnityOversamplingWhenFftSelected();
             SetProcedureTotalLengthOfSignal();
             InitializeOwchAutostrainControlScalarsOnViewLoad();
             RefreshOwchWaveZonesEquationsAndTimes();

             // The angular-frequency scalars trigger the same recomputation as the plain
             // frequencies, although the computations themselves read only ProcedureFrequency and
             // ProcedureEndFrequency.
             _ProcedureAngularFrequency.SuperValueChanged+= FrequencyChanged;
             _ProcedureEndAngularFrequency.SuperValueChanged+= FrequencyChanged;
             _ProcedureFrequency.SuperValueChanged+= FrequencyChanged;
             _ProcedureEndFrequency.SuperValueChanged+= FrequencyChanged;
             _ProcedureWaitingTime.SuperValueChanged+= WaitingTimeChanged;
             _ProcedureOwchSetAutostrainControlFrequency.SuperValueChanged+= OwchSetAutostrainControlFrequencyChanged;
             _ProcedureOscillatoryStrainPercent.SuperValueChanged+= OscillatoryStrainPercentChanged;
             _ProcedureTaperingParameter.SuperValueChanged+= TaperingParameterChanged;
             _ProcedureOversamplingFactor.SuperValueChanged+= OversamplingFactorChanged;
             _ProcedureFrequencyTypeSelect.SuperValueChanged+= FrequencyTypeSelectChanged;

             _ProcedureOscillatoryDisplacement.SuperValueChanged+=OscillatoryDisplacementChanged;
             _ProcedureOscillationControlledVariable.SuperValueChanged+= OscillationControlledVariableChanged;
        }

        /// <summary>
        /// Forces an oversampling factor of 1 when the FFT frequency sweep type is selected.
        /// </summary>
        private void EnsureUnityOversamplingWhenFftSelected()
        {
            if (_ProcedureFrequencyTypeSelect == null || _ProcedureOversamplingFactor == null) return;
            if (_ProcedureFrequencyTypeSelect.GetInt() != OwChFrequencySweepFft) return;
            const double oversamplingUnity = 1d;
            // The tolerance avoids rewriting a factor that already equals 1, so an unchanged value
            // produces no extra write.
            if (Math.Abs(_ProcedureOversamplingFactor.GetDouble() - oversamplingUnity) > 1e-12)
            {
                _ProcedureOversamplingFactor.SetValue(oversamplingUnity);
            }
        }

        /// <summary>
        /// Filled by SetOWChirpEquation and null before it runs. Dispose dereferences several of
        /// them directly, so it expects SetOWChirpEquation to have been called.
        /// </summary>
        private Scalar _ProcedureTotalLengthOfSignal;
        private Scalar _ProcedureAngularFrequency;
        private Scalar _ProcedureEndAngularFrequency;
        private Scalar _ProcedureFrequency;
        private Scalar _ProcedureEndFrequency;
        private Scalar _ProcedureOscillatoryStrainPercent;
        private Scalar _ProcedureWaitingTime;
        private Scalar _ProcedureTaperingParameter;
        private Scalar _ProcedureWave1Equation;
        private Scalar _ProcedureWave2Equation;
        private Scalar _ProcedureWave3Equation;
        private Scalar _ProcedureWave1Time;
        private Scalar _ProcedureWave2Time;
        private Scalar _ProcedureWave3Time;
        private Scalar _ProcedureOversamplingFactor;
        private Scalar _ProcedureFrequencyTypeSelect;
        private Scalar _ProcedureOWChSamplesPerSecond;
        private Scalar _ProcedureOscillatoryDisplacement;
        private Scalar _ProcedureOscillationControlledVariable;
        private Scalar _ProcedureOwchControlFrequency;
        private Scalar _ProcedureOwchControlAngularFrequency;
        private Scalar _ProcedureOwchSetAutostrainControlFrequency;
        private Scalar _ProcedureFrequencyType;

        /// <summary>
        /// Switching to FFT can change the oversampling factor, so the signal length, the control
        /// pair and the zones are recomputed in that order.
        /// </summary>
        private void FrequencyTypeSelectChanged(object sender, SuperValueChangedEventArgs e)
        {
            EnsureUnityOversamplingWhenFftSelected();
            SetProcedureTotalLengthOfSignal();
            ApplyOwchAutostrainOffOrPairOnly();
            RefreshOwchWaveZonesEquationsAndTimes();
        }

        /// <summary>
        /// Only the control pair depends on which of frequency or angular frequency the user
        /// entered, so nothing else is recomputed.
        /// </summary>
        private void ProcedureFrequencyTypeChanged(object sender, SuperValueChangedEventArgs e)
        {
            ApplyOwchAutostrainOffOrPairOnly();
        }

        private void SetProcedureOWChSamplesPerSecond()
        {
            double start=_ProcedureFrequency.GetDouble();
            double end=_ProcedureEndFrequency.GetDouble();
            // The rate is ten times the higher sweep frequency plus 0.5, rounded with Math.Round's
            // default round-half-to-even. Example: start 0.1 Hz and end 12.34 Hz give 123.4 + 0.5
            // = 123.9, which rounds to 124.
            double computedOWChSamplesPerSecond=Math.Round(Math.Max(start,end)*10+0.5);
            _ProcedureOWChSamplesPerSecond.SetValue(computedOWChSamplesPerSecond);
            RaisePropertyChanged("GetString");
        }

        /// <summary>
        /// Signal length is the oversampling factor divided by the lower sweep frequency.
        /// When the lower sweep frequency is above 1 Hz, 1 Hz is used instead, so the duration is never shorter than oversampling seconds.
        /// </summary>
        private double GetOwchChirpDurationSeconds()
        {
            double frequency = _ProcedureFrequency.GetDouble();
            double endFrequency = _ProcedureEndFrequency.GetDouble();
            double minSweepFrequency = Math.Min(frequency, endFrequency);

            // The test is true when the lower frequency is above 1 Hz, and also when it is
            // negative, since 1/f is then below 1. A lower frequency of 0 gives 1/0 = infinity,
            // which fails the test, so the division below is by zero.
            if (1d / minSweepFrequency < 1d)
            {
                minSweepFrequency = 1d;
            }

            // Example: start 0.1 Hz, end 10 Hz and factor 2 give 2 / 0.1 = 20 s. Start 5 Hz, end
            // 50 Hz and factor 2 clamp the lower frequency to 1 and give 2 s.
            double oversamplingFactor = _ProcedureOversamplingFactor.GetDouble();
            return oversamplingFactor / minSweepFrequency;
        }

        private void SetProcedureTotalLengthOfSignal()
        {
            // Listeners are told through a GetString property-changed notification after each
            // derived scalar is written here and in the other setters.
            double totalTime = GetOwchChirpDurationSeconds();
            _ProcedureTotalLengthOfSignal.SetValue(totalTime);
            RaisePropertyChanged("GetString");
        }

        /// <summary>
        /// Clears control scalars when Auto-Control is off. When Auto-Control is on, fills whichever control scalar the user did not choose from OWCh frequency type, leaving the other untouched.
        /// </summary>
        private void ApplyOwchAutostrainOffOrPairOnly()
        {
            // All three scalars are fetched unconditionally in SetOWChirpEquation, so these guards
            // only matter after Dispose has nulled them.
            if (_ProcedureOwchSetAutostrainControlFrequency == null ||
                _ProcedureOwchControlFrequency == null ||
                _ProcedureOwchControlAngularFrequency == null)
            {
                return;
            }

            if (!_ProcedureOwchSetAutostrainControlFrequency.GetBool())
            {
                _ProcedureOwchControlFrequency.SetValue(0);
                _ProcedureOwchControlAngularFrequency.SetValue(0);
                return;
            }

            // Unlike ApplyOwchControlFromChirpGeometricMean, this keeps the user's entered control
            // value and only recomputes its partner.
            EnsureOwchControlScalarPairFromProcedureFrequencyType();
        }

        /// <summary>
        /// Control frequency is the geometric mean of sweep start and end; angular control is 2*pi*F. Both are cleared when Auto-Control is off.
        /// </summary>
        private void ApplyOwchControlFromChirpGeometricMean()
        {
            if (_ProcedureOwchSetAutostrainControlFrequency == null ||
                _ProcedureOwchControlFrequency == null ||
                _ProcedureOwchControlAngularFrequency == null ||
                _ProcedureFrequency == null ||
                _ProcedureEndFrequency == null)
            {
                return;
            }

            if (!_ProcedureOwchSetAutostrainControlFrequency.GetBool())
            {
                _ProcedureOwchControlFrequency.SetValue(0);
                _ProcedureOwchControlAngularFrequency.SetValue(0);
                return;
            }

            double frequency = _ProcedureFrequency.GetDouble();
            double endFrequency = _ProcedureEndFrequency.GetDouble();
            // Example: 0.1 Hz and 10 Hz give sqrt(1) = 1 Hz. A negative product, such as a
            // negative start frequency, makes Math.Sqrt return NaN, which is written as is.
            double control = Math.Sqrt(frequency * endFrequency);
            _ProcedureOwchControlFrequency.SetValue(control);
            _ProcedureOwchControlAngularFrequency.SetValue(RheologyProcedureScalarHandler.FrequencyToAngularFrequency(control));
        }

        /// <summary>
        /// On screen load, clears the control scalars when Auto-Control is off. If neither value is set (both zero), derive from chirp bounds. Otherwise fill the other scalar per OWCh frequency type.
        /// </summary>
        private void InitializeOwchAutostrainControlScalarsOnViewLoad()
        {
            if (_ProcedureOwchSetAutostrainControlFrequency == null ||
                _ProcedureOwchControlFrequency == null ||
                _ProcedureOwchControlAngularFrequency == null)
            {
                return;
            }

            if (!_ProcedureOwchSetAutostrainControlFrequency.GetBool())
            {
                _ProcedureOwchControlFrequency.SetValue(0);
                _ProcedureOwchControlAngularFrequency.SetValue(0);
                return;
            }

            double controlFrequency = _ProcedureOwchControlFrequency.GetDouble();
            double controlAngularFrequency = _ProcedureOwchControlAngularFrequency.GetDouble();

            // Both values within 1e-12 of zero counts as nothing entered, so the pair is seeded
            // from the sweep. Otherwise the stored value is kept and its partner is recalculated.
            if (Math.Abs(controlFrequency) < 1e-12 && Math.Abs(controlAngularFrequency) < 1e-12)
            {
                ApplyOwchControlFromChirpGeometricMean();
                return;
            }

            EnsureOwchControlScalarPairFromProcedureFrequencyType();
        }

        private void EnsureOwchControlScalarPairFromProcedureFrequencyType()
        {
            if (_ProcedureOwchControlFrequency == null ||
                _ProcedureOwchControlAngularFrequency == null ||
                _ProcedureFrequencyType == null)
            {
                return;
            }

            // Type 0 treats the control frequency as the entered value and derives the angular one
            // from it; every other value derives the frequency from the stored angular frequency.
            int frequencyType = _ProcedureFrequencyType.GetInt();
            if (frequencyType == 0)
            {
                double frequency = _ProcedureOwchControlFrequency.GetDouble();
                _ProcedureOwchControlAngularFrequency.SetValue(
                    RheologyProcedureScalarHandler.FrequencyToAngularFrequency(frequency));
            }
            else
            {
                double angularFrequency = _ProcedureOwchControlAngularFrequency.GetDouble();
                _ProcedureOwchControlFrequency.SetValue(
                    RheologyProcedureScalarHandler.AngularFrequencyToFrequency(angularFrequency));
            }
        }

        /// <summary>
        /// Refreshes the wave zone flags and equations and the zone times.
        /// </summary>
        private void RefreshOwchWaveZonesEquationsAndTimes()
        {
            // Equations are written before times; neither reads the other, but both read the
            // signal length, which callers set first.
            SetProcedureWaveEquationSet();
            SetProcedureWaveTime();
        }

        private void SetProcedureWaveEquationSet()
        {
            // The chirp always uses exactly three zones: flags 1 to 3 are switched on and 4 to 6
            // off on every refresh, overwriting any other setting.
            Scalar wave1 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave1);
            wave1.SetValue(true);

            Scalar wave2 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave2);
            wave2.SetValue(true);

            Scalar wave3 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave3);
            wave3.SetValue(true);

            Scalar wave4 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave4);
            wave4.SetValue(false);

            Scalar wave5 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave5);
            wave5.SetValue(false);

            Scalar wave6 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave6);
            wave6.SetValue(false);

            SetProcedureWaveEquation1to3();
        }

        private void SetProcedureWaveEquation1to3()
        {
            _ProcedureWave1Equation.SetValue(GetProcedureWave1Equation());
            RaisePropertyChanged("GetString");

            _ProcedureWave2Equation.SetValue(GetProcedureWave2Equation());
            RaisePropertyChanged("GetString");

            _ProcedureWave3Equation.SetValue(GetProcedureWave3Equation());
            RaisePropertyChanged("GetString");
        }

        private void SetProcedureWaveTime()
        {
            // Dividing the tapering percentage by 200 gives half the tapered fraction, because the
            // taper is split between the rising and falling zones.
            double taperingParameterDivisiveScalar = 200;

            double TotalTime = _ProcedureTotalLengthOfSignal.GetDouble();
            double TaperingParameter = _ProcedureTaperingParameter.GetDouble();

            // Despite the names, these are zone durations that sum to TotalTime. With p =
            // tapering/200, zone 1 is T*p, zone 2 is T*(1-2p) and zone 3 is T*p. Example: T = 20 s
            // and tapering 10 give p = 0.05 and zone times of 1, 18 and 1 s. Tapering 100 makes
            // zone 2 zero, and values above 100 make it negative.
            double wave1EndTimeScalar = TotalTime * (TaperingParameter / taperingParameterDivisiveScalar);
            double wave2EndTimeScalar = TotalTime * (1 - (TaperingParameter / taperingParameterDivisiveScalar)) - wave1EndTimeScalar;
            double wave3EndTimeScalar = TotalTime - wave1EndTimeScalar - wave2EndTimeScalar;

            _ProcedureWave1Time.SetValue(wave1EndTimeScalar);
            RaisePropertyChanged("GetString");

            _ProcedureWave2Time.SetValue(wave2EndTimeScalar);
            RaisePropertyChanged("GetString");

            _ProcedureWave3Time.SetValue(wave3EndTimeScalar);
            RaisePropertyChanged("GetString");
        }

        private string GetChirpFunction()
        {
            // Controlled variable 2 takes the displacement as given; any other value uses the
            // strain percentage divided by 100, so 5 % becomes 0.05.
            int OscillationVariable = _ProcedureOscillationControlledVariable.GetInt();
            double OscillatoryZone;

            if (OscillationVariable == 2)
            {
                OscillatoryZone = _ProcedureOscillatoryDisplacement.GetDouble();
            }
            else
            {
                OscillatoryZone = _ProcedureOscillatoryStrainPercent.GetDouble();
                OscillatoryZone = OscillatoryZone / 100;
            }
            StringBuilder sb = new StringBuilder();

            // Invariant culture keeps a decimal point in the equation text regardless of the
            // user's locale. Only the amplitude is emitted; no time-dependent term is added.
            sb.Append(OscillatoryZone.ToString(CultureInfo.InvariantCulture));

            return sb.ToString();
        }

        private string GetWindowingFunctionZone1()
        {
            double taperingParameter = _ProcedureTaperingParameter.GetDouble();
            // Converts the percentage to a fraction r. The string is a rising cosine-squared
            // taper, cos((PI/r)*(t/T - r/2))^2, which goes from 0 at t = 0 to 1 at t = r*T/2, the
            // end of zone 1.
            taperingParameter = taperingParameter / 100;

            StringBuilder sb = new StringBuilder();
            sb.Append("(cos((PI/");
            sb.Append(taperingParameter.ToString(CultureInfo.InvariantCulture));
            sb.Append(")*((t/");
            // The signal length is baked into the text as a number, so the equation only stays
            // correct if it is rebuilt whenever the length changes, which the handlers do.
            sb.Append(_ProcedureTotalLengthOfSignal.GetDouble().ToString(CultureInfo.InvariantCulture));
            sb.Append(")-(");
            sb.Append(taperingParameter.ToString(CultureInfo.InvariantCulture));
            sb.Append("/2)))^2)");

            return sb.ToString();
        }

        private string GetWindowingFunctionZone2()
        {
            // The middle zone is unwindowed, so its factor is the constant 1 and its equation is
            // just the amplitude times 1.
            string windowingFunction = "1";
            return windowingFunction;
        }

        private string GetWindowingFunctionZone3()
        {
            double taperingParameter = _ProcedureTaperingParameter.GetDouble();
            // Mirror of zone 1: cos((PI/r)*(t/T - 1 + r/2))^2 is 1 at t = T*(1 - r/2) and falls to
            // 0 at t = T. Example: r = 0.1 and T = 20 give "(cos((PI/0.1)*((t/20)-1+(0.1/2)))^2)".
            taperingParameter = taperingParameter / 100;

            StringBuilder sb = new StringBuilder();
            sb.Append("(cos((PI/");
            sb.Append(taperingParameter.ToString(CultureInfo.InvariantCulture));
            sb.Append(")*((t/");
            sb.Append(_ProcedureTotalLengthOfSignal.GetDouble().ToString(CultureInfo.InvariantCulture));
            sb.Append(")-1+(");
            sb.Append(taperingParameter.ToString(CultureInfo.InvariantCulture));
            sb.Append("/2)))^2)");

            return sb.ToString();
        }

        /// <summary>
        /// Each zone equation is the amplitude string, "*", and that zone's window string. With 5 %
        /// strain, zone 2 becomes "0.05*1".
        /// </summary>
        private string GetProcedureWave1Equation()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetChirpFunction());
            sb.Append("*");
            sb.Append(GetWindowingFunctionZone1());
            return sb.ToString();
        }

        private string GetProcedureWave2Equation()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetChirpFunction());
            sb.Append("*");
            sb.Append(GetWindowingFunctionZone2());
            return sb.ToString();
        }

        private string GetProcedureWave3Equation()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetChirpFunction());
            sb.Append("*");
            sb.Append(GetWindowingFunctionZone3());
            return sb.ToString();
        }
        #region SuperValue Changed Event

        /// <summary>
        /// The oversampling factor feeds the signal length, which in turn feeds the zone times and
        /// window strings.
        /// </summary>
        private void OversamplingFactorChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureTotalLengthOfSignal();
            RefreshOwchWaveZonesEquationsAndTimes();
        }

        /// <summary>
        /// While Auto-Control is on, any sweep-frequency change replaces the control pair with the
        /// new geometric mean, discarding a value the user entered. The samples-per-second value is
        /// also recomputed from the new frequencies.
        /// </summary>
        private void FrequencyChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureTotalLengthOfSignal();
            ApplyOwchControlFromChirpGeometricMean();
            RefreshOwchWaveZonesEquationsAndTimes();
            SetProcedureOWChSamplesPerSecond();
        }

        /// <summary>
        /// Recomputes the same chain as an oversampling change, although the waiting time itself is
        /// not read by the duration calculation.
        /// </summary>
        private void WaitingTimeChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureTotalLengthOfSignal();
            RefreshOwchWaveZonesEquationsAndTimes();
        }

        private void OwchSetAutostrainControlFrequencyChanged(object sender, SuperValueChangedEventArgs e)
        {
            // Turning Auto-Control on seeds the pair from the sweep. Turning it off goes through
            // ApplyOwchAutostrainOffOrPairOnly, which sees the off state and zeroes both values.
            if (_ProcedureOwchSetAutostrainControlFrequency != null &&
                _ProcedureOwchSetAutostrainControlFrequency.GetBool())
            {
                ApplyOwchControlFromChirpGeometricMean();
            }
            else
            {
                ApplyOwchAutostrainOffOrPairOnly();
            }
        }

        /// <summary>
        /// The amplitude appears only in the equation strings, so times and signal length are left
        /// as they are.
        /// </summary>
        private void OscillatoryStrainPercentChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureWaveEquationSet();
        }

        private void OscillatoryDisplacementChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureWaveEquationSet();
        }

        /// <summary>
        /// Which amplitude the equations use depends on this selection, so the zone equations are
        /// rebuilt along with the length and times.
        /// </summary>
        private void OscillationControlledVariableChanged(object sender, SuperValueChangedEventArgs e)
        {
            SetProcedureTotalLengthOfSignal();
            RefreshOwchWaveZonesEquationsAndTimes();
        }

        /// <summary>
        /// Tapering affects zone times and window strings but not the signal length, so the length
        /// is not recomputed.
        /// </summary>
        private void TaperingParameterChanged(object sender, SuperValueChangedEventArgs e)
        {
            RefreshOwchWaveZonesEquationsAndTimes();
        }

        private void ImageTextScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            // Uses the sender rather than _imageTextScalar, so the sender must be a Scalar; any
            // other sender makes the as-cast null and the call throw.
            PlotData = (sender as Scalar).GetString();
            RaisePropertyChanged("PlotData");
        }

        public override void Dispose()
        {
            // The base class is disposed first. The handlers below are then detached so the shared
            // scalars no longer hold references to this view model.
            base.Dispose();

            if (_textScalar != null)
            {
                _textScalar.SuperValueChanged -= TextScalarChanged;
                _textScalar = null;
            }
            if (_imageTextScalar != null)
            {
                _imageTextScalar.SuperValueChanged -= ImageTextScalarChanged;
                _imageTextScalar = null;
            }
            // Unlike the guarded fields below, these are dereferenced without a null check, so
            // they must have been set by SetOWChirpEquation.
            _ProcedureAngularFrequency.SuperValueChanged -= FrequencyChanged;
            _ProcedureAngularFrequency = null;
            _ProcedureEndAngularFrequency.SuperValueChanged -= FrequencyChanged;
            _ProcedureEndAngularFrequency = null;
            if (_ProcedureFrequency != null)
            {
                _ProcedureFrequency.SuperValueChanged -= FrequencyChanged;
                _ProcedureFrequency = null;
            }
            if (_ProcedureEndFrequency != null)
            {
                _ProcedureEndFrequency.SuperValueChanged -= FrequencyChanged;
                _ProcedureEndFrequency = null;
            }
            if (_ProcedureWaitingTime != null)
            {
                _ProcedureWaitingTime.SuperValueChanged -= WaitingTimeChanged;
            }
            if (_ProcedureOwchSetAutostrainControlFrequency != null)
            {
                _ProcedureOwchSetAutostrainControlFrequency.SuperValueChanged -= OwchSetAutostrainControlFrequencyChanged;
                _ProcedureOwchSetAutostrainControlFrequency = null;
            }
            if (_ProcedureFrequencyType != null)
            {
                _ProcedureFrequencyType.SuperValueChanged -= ProcedureFrequencyTypeChanged;
                _ProcedureFrequencyType = null;
            }
            // The control pair scalars had no handlers attached, so they are only cleared.
            _ProcedureOwchControlFrequency = null;
            _ProcedureOwchControlAngularFrequency = null;
            _ProcedureOscillatoryStrainPercent.SuperValueChanged -= OscillatoryStrainPercentChanged;
            _ProcedureOscillatoryStrainPercent = null;
            _ProcedureTaperingParameter.SuperValueChanged -= TaperingParameterChanged;
            _ProcedureTaperingParameter = null;
            _ProcedureOversamplingFactor.SuperValueChanged -= OversamplingFactorChanged;
            _ProcedureOversamplingFactor = null;
            _ProcedureFrequencyTypeSelect.SuperValueChanged -= FrequencyTypeSelectChanged;
            _ProcedureFrequencyTypeSelect = null;

            _ProcedureOscillatoryDisplacement.SuperValueChanged -= OscillatoryDisplacementChanged;
            _ProcedureOscillatoryDisplacement = null;
            _ProcedureOscillationControlledVariable.SuperValueChanged -= OscillationControlledVariableChanged;
            _ProcedureOscillationControlledVariable = null;
        }
        #endregion
    }
}
