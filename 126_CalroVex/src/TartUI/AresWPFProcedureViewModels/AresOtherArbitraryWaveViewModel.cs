/*
 * Keeps a procedure's total signal length in step with six wave selections and their durations,
 * and supplies the bound Text and PlotData strings. SetTotalLengthOfSignal fetches the twelve wave
 * scalars from ProcedureScalarBucket, writes the sum of the selected waves' times to the
 * total-length scalar, and re-sums whenever any of them changes. SetTextScalar and
 * SetImageTextScalar choose trigger scalars by field name on RheologyScalarIds. Their change
 * events rebuild Text from the maximum-wave scalar and copy PlotData from the image scalar, each
 * raising PropertyChanged. Dispose detaches these handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;
using System.Reflection;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    class AresOtherArbitraryWaveViewModel : BaseAresOtherViewModel
    {
        /// <summary>
        /// Output scalar, written only by CalculateTotalLengthOfSignal; nothing subscribes to it
        /// here.
        /// </summary>
        private Scalar _ProcedureTotalLengthOfSignal;
        /// <summary>
        /// Wave selection flags, read with GetBool; a wave's time counts only while its flag is
        /// true.
        /// </summary>
        private Scalar _ProcedureWave1;
        private Scalar _ProcedureWave2;
        private Scalar _ProcedureWave3;
        private Scalar _ProcedureWave4;
        private Scalar _ProcedureWave5;
        private Scalar _ProcedureWave6;
        /// <summary>
        /// Per-wave durations, read with GetDouble and added into the total.
        /// </summary>
        private Scalar _ProcedureWave1Time;
        private Scalar _ProcedureWave2Time;
        private Scalar _ProcedureWave3Time;
        private Scalar _ProcedureWave4Time;
        private Scalar _ProcedureWave5Time;
        private Scalar _ProcedureWave6Time;

        public AresOtherArbitraryWaveViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base(doc, scalars, limits, instrument, false)
        {            
        }

        /// <summary>
        /// Trigger scalar for Text; its own value is not read, only its change event is used.
        /// </summary>
        private Scalar _textScalar { get; set; }
        public string Text { get; private set; }

        /// <summary>
        /// Scalar whose string value becomes PlotData on each change.
        /// </summary>
        private Scalar _imageTextScalar { get; set; }
        public string PlotData { get; private set; }

        /// <summary>
        /// All twelve fields must be assigned before CalculateTotalLengthOfSignal runs, because it
        /// dereferences each of them. The initial sum is computed before subscribing, so the total
        /// is correct even if no wave scalar ever changes.
        /// </summary>
        public void SetTotalLengthOfSignal()
        {
            _ProcedureTotalLengthOfSignal = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTotalLengthOfSignal);

            _ProcedureWave1Time = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave1Time);
            _ProcedureWave2Time = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave2Time);
            _ProcedureWave3Time = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave3Time);
            _ProcedureWave4Time = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave4Time);
            _ProcedureWave5Time = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave5Time);
            _ProcedureWave6Time = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave6Time);

            _ProcedureWave1 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave1);
            _ProcedureWave2 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave2);
            _ProcedureWave3 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave3);
            _ProcedureWave4 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave4);
            _ProcedureWave5 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave5);
            _ProcedureWave6 = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave6);

            CalculateTotalLengthOfSignal();

            // Each flag and each time scalar gets the same handler, so toggling a wave or editing
            // its time re-sums all six.
            _ProcedureWave1Time.SuperValueChanged += RecalculateTotalLengthOfSignal;
            _ProcedureWave1.SuperValueChanged += RecalculateTotalLengthOfSignal;
            
            _ProcedureWave2Time.SuperValueChanged += RecalculateTotalLengthOfSignal;
            _ProcedureWave2.SuperValueChanged += RecalculateTotalLengthOfSignal;

            _ProcedureWave3Time.SuperValueChanged += RecalculateTotalLengthOfSignal;
            _ProcedureWave3.SuperValueChanged += RecalculateTotalLengthOfSignal;
            
            _ProcedureWave4Time.SuperValueChanged += RecalculateTotalLengthOfSignal;
            _ProcedureWave4.SuperValueChanged += RecalculateTotalLengthOfSignal;
            
            _ProcedureWave5Time.SuperValueChanged += RecalculateTotalLengthOfSignal;
            _ProcedureWave5.SuperValueChanged += RecalculateTotalLengthOfSignal;
            
            _ProcedureWave6Time.SuperValueChanged += RecalculateTotalLengthOfSignal;
            _ProcedureWave6.SuperValueChanged += RecalculateTotalLengthOfSignal;
        }

        /// <summary>
        /// textScalar must name a public field of RheologyScalarIds holding a Guid. An unknown name
        /// makes GetField return null and GetValue throw. A non-Guid field fails the cast. Text
        /// stays unset until the scalar first changes.
        /// </summary>
        public void SetTextScalar(string textScalar)
        {
            FieldInfo field = typeof(RheologyScalarIds).GetField(textScalar);
            Guid scalarScid = (Guid)field.GetValue(null);
            _textScalar = ProcedureScalarBucket.Get(scalarScid);

            // Attach event callbacks after all scalars have been set.
            _textScalar.SuperValueChanged += TextScalarChanged;
        }

        public void SetImageTextScalar(string imageTextScalar)
        {
            // Same name-to-Guid lookup as SetTextScalar, with the same failures on an unknown name
            // or a non-Guid field.
            FieldInfo field = typeof(RheologyScalarIds).GetField(imageTextScalar);
            Guid scalarScid = (Guid)field.GetValue(null);
            _imageTextScalar = ProcedureScalarBucket.Get(scalarScid);

            // Attach event callbacks after all scalars have been set.
            _imageTextScalar.SuperValueChanged += ImageTextScalarChanged;

            // Toggle the checkbox to regenerate the wave plot so the control gets updated.
            Scalar scalar = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave1);
            // The flag ends with its starting value, so only the side effects of the two changes
            // matter. Subscribing _imageTextScalar first lets a plot regenerated by those changes
            // reach PlotData. Once SetTotalLengthOfSignal has run, the total is also re-summed.
            bool boolValue = scalar.GetBool();
            scalar.SetValue(!boolValue);
            scalar.SetValue(boolValue);
        }

        /// <summary>
        /// Example: waves 1 and 3 selected with times 10 and 5, the rest unselected, writes 15.
        /// With no wave selected the result is 0. Unselected waves' times are never read.
        /// </summary>
        private void CalculateTotalLengthOfSignal()
        {
            double length = 0.0;
            double waveTime;
            bool waveSelected;

            waveSelected = _ProcedureWave1.GetBool();
            if (waveSelected)
            {
                waveTime = _ProcedureWave1Time.GetDouble();
                length += waveTime;
            }
            waveSelected = _ProcedureWave2.GetBool();
            if (waveSelected)
            {
                waveTime = _ProcedureWave2Time.GetDouble();
                length += waveTime;
            }
            waveSelected = _ProcedureWave3.GetBool();
            if (waveSelected)
            {
                waveTime = _ProcedureWave3Time.GetDouble();
                length += waveTime;
            }
            waveSelected = _ProcedureWave4.GetBool();
            if (waveSelected)
            {
                waveTime = _ProcedureWave4Time.GetDouble();
                length += waveTime;
            }
            waveSelected = _ProcedureWave5.GetBool();
            if (waveSelected)
            {
                waveTime = _ProcedureWave5Time.GetDouble();
                length += waveTime;
            }
            waveSelected = _ProcedureWave6.GetBool();
            if (waveSelected)
            {
                waveTime = _ProcedureWave6Time.GetDouble();
                length += waveTime;
            }

            _ProcedureTotalLengthOfSignal.SetValue(length);
        }

        /// <summary>
        /// Sender and arguments are ignored; any change triggers a full recomputation over all six
        /// waves.
        /// </summary>
        private void RecalculateTotalLengthOfSignal(object sender, SuperValueChangedEventArgs e)
        {
            CalculateTotalLengthOfSignal();
        }

        /// <summary>
        /// Text is built from ProcedureWaveMax, formatted through the document's variable display
        /// with its preferences and system overrides, and prefixed by the localized resource
        /// string. The subscribed scalar serves only as the trigger.
        /// </summary>
        private void TextScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            Scalar maxAmp = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWaveMax);

            IVariableDisplay variable = Doc.GetVariable(maxAmp.VariableId);
            string formattedValue = variable.Format(maxAmp.GetNumericValue(), Doc.VariablePreferences, Doc.VariablesHandler.SystemOverrides, true, 0, false);
            Text = String.Format("{0} {1}", XAMLDialogTreeControl.QuickPlot_Peakstrain_1, formattedValue);

            RaisePropertyChanged("Text");
        }

        private void ImageTextScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            // The string is taken from the scalar that raised the event, which is the image-text
            // scalar subscribed in SetImageTextScalar.
            PlotData = (sender as Scalar).GetString();
            RaisePropertyChanged("PlotData");
        }

        /// <summary>
        /// Both SetTextScalar and SetImageTextScalar must have been called before Dispose, or the
        /// unsubscribe throws. The wave scalar handlers from SetTotalLengthOfSignal are also
        /// detached here.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // All twelve wave fields are assigned together in SetTotalLengthOfSignal, so a
            // non-null _ProcedureWave6 shows that method ran and its handlers need removing.
            if (_ProcedureWave6 != null)
            {
                _ProcedureWave1Time.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave1.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave2Time.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave2.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave3Time.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave3.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave4Time.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave4.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave5Time.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave5.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave6Time.SuperValueChanged -= RecalculateTotalLengthOfSignal;
                _ProcedureWave6.SuperValueChanged -= RecalculateTotalLengthOfSignal;
            }
            _textScalar.SuperValueChanged -= TextScalarChanged;
            // Clearing the references after unsubscribing drops this view model's hold on the
            // bucket's scalars.
            _textScalar = null;
            _imageTextScalar.SuperValueChanged -= ImageTextScalarChanged;
            _imageTextScalar = null;
        }
    }
}
