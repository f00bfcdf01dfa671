
/*
 * Adds two bindable display strings to the oscillation view model for a multiwave procedure. A
 * caller names a TartScalarIds field through SetTextScalar and SetImageTextScalar. The matching
 * scalar in ProcedureScalarBucket is found by reflection and subscribed to. Each change then
 * rebuilds Text or PlotData and raises PropertyChanged so bound views refresh. Dispose removes
 * both subscriptions after the base cleanup, so both setters must have run before Dispose is
 * called.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using UInt64 = System.UInt64;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    public class AresOscillationMultiwaveViewModel : BaseAresOscillationViewModel
    {
        /// <summary>
        /// Both constructors only forward to the base, which stores the two optional flags (default
        /// true) in SupportContinuousOsc and SupportTransientDataCollection.
        /// </summary>
        public AresOscillationMultiwaveViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true,   bool supportTransientDataCollection = true) : base(doc,scalars, limits, instrument, supportContinuousOsc,supportTransientDataCollection)
        {
        }
        public AresOscillationMultiwaveViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true) : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
        {
        }
        /// <summary>
        /// Kept so Dispose can detach TextScalarChanged from the same scalar instance it was
        /// attached to.
        /// </summary>
        private Scalar _textScalar { get; set; }
        public string Text { get; private set; }
        private Scalar _imageTextScalar { get; set; }
        public string PlotData { get; private set; }

        /// <summary>
        /// textScalar must be the exact, case-sensitive name of a public static Guid field on the
        /// G2 TartScalarIds. The Guid read from that field is the key for the lookup in
        /// ProcedureScalarBucket.
        /// </summary>
        public void SetTextScalar(string textScalar)
        {
            FieldInfo fieldInfo = typeof(TartScalarIds).GetField(textScalar);
            Guid guidVal = (Guid)fieldInfo.GetValue(null);
            _textScalar = ProcedureScalarBucket.Get(guidVal);
            _textScalar.SuperValueChanged += TextScalarChanged;
        }
        public void SetImageTextScalar(string imageTextScalar)
        {
            FieldInfo fieldInfo = typeof(TartScalarIds).GetField(imageTextScalar);
            Guid guidVal = (Guid)fieldInfo.GetValue(null);
            _imageTextScalar = ProcedureScalarBucket.Get(guidVal);
            _imageTextScalar.SuperValueChanged += ImageTextScalarChanged;
            //Hack to force display of initial values for QuickPlot, does it need to trigger rerendering as required
            Scalar harmonic = ProcedureScalarBucket.Get(TartScalarIds.ProcedureHarmonic1);
            // Writing the opposite value and then the original leaves ProcedureHarmonic1 as it
            // was, but raises two change notifications for its listeners.
            bool tempHarmonic = harmonic.GetBool();
            harmonic.SetValue(!tempHarmonic);
            harmonic.SetValue(tempHarmonic);
        }

        /// <summary>
        /// The changed scalar itself is not read. Whatever scalar was registered, the text always
        /// shows ProcedureHarmonicStrainMax, formatted through its display variable with the
        /// document's variable preferences and system overrides, after the localized peak-strain
        /// label and a space.
        /// </summary>
        private void TextScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            Scalar scalar = ProcedureScalarBucket.Get(TartScalarIds.ProcedureHarmonicStrainMax);
            IVariableDisplay displayVariable = Doc.GetVariable(scalar.VariableId);
            String valueString = displayVariable.Format(scalar.GetNumericValue(), Doc.VariablePreferences, Doc.VariablesHandler.SystemOverrides, true, 0, false);
            Text = CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.XAMLDialogTreeControl.QuickPlot_Peakstrain_1 + " " + valueString;
            RaisePropertyChanged("Text");
        }
        /// <summary>
        /// sender is the scalar registered in SetImageTextScalar, so its string value becomes
        /// PlotData unchanged.
        /// </summary>
        private void ImageTextScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            PlotData = (sender as Scalar).GetString();
            RaisePropertyChanged("PlotData");
        }

        public override void Dispose()
        {
            base.Dispose();
            _textScalar.SuperValueChanged -= TextScalarChanged;
            _textScalar = null;
            _imageTextScalar.SuperValueChanged -= ImageTextScalarChanged;
            _imageTextScalar = null;
        }
    }
}
