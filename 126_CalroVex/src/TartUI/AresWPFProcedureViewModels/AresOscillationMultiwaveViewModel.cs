/*
 * View model for a multiwave oscillation procedure that exposes two bindable strings, Text and
 * PlotData, driven by scalars chosen at run time. SetTextScalar and SetImageTextScalar each take
 * the name of a static Guid field on TartScalarIds, look up that id in the procedure's scalar
 * bucket, and subscribe to its changes. A text-scalar change formats the
 * ProcedureHarmonicStrainMax value with the document's variable preferences and prefixes a label.
 * An image-scalar change copies that scalar's string into PlotData. Dispose unsubscribes from both
 * scalars without null checks, so both setters must have been called first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    /// <summary>
    /// View model for the Multiwave Oscillation ARES procedure.
    /// </summary>
    public class AresOscillationMultiwaveViewModel : BaseAresOscillationViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">Procedure.</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        public AresOscillationMultiwaveViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
          : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
        {
        }

        /// <summary>
        /// Holds the scalar that triggers Text updates, kept so Dispose can unsubscribe from it.
        /// </summary>
        private Scalar _textScalar { get; set; }
        public string Text { get; private set; }

        /// <summary>
        /// Holds the scalar whose string becomes PlotData, kept for unsubscribing in Dispose.
        /// </summary>
        private Scalar _imageTextScalar { get; set; }
        public string PlotData { get; private set; }

        public void SetTextScalar(string textScalar)
        {
            // Reflection turns the field name into its static Guid. The name must match a field on
            // TartScalarIds exactly, or GetField returns null and the next line throws.
            FieldInfo fi = typeof(TartScalarIds).GetField(textScalar);
            Guid guid = (Guid)fi.GetValue(null);

            _textScalar = ProcedureScalarBucket.Get(guid);
            _textScalar.SuperValueChanged += TextScalarChanged;
        }

        public void SetImageTextScalar(string imageTextScalar)
        {
            FieldInfo fi = typeof(TartScalarIds).GetField(imageTextScalar);
            Guid guid = (Guid)fi.GetValue(null);

            _imageTextScalar = ProcedureScalarBucket.Get(guid);
            _imageTextScalar.SuperValueChanged += ImageTextScalarChanged;

            // Setting the opposite value and then the original leaves ProcedureHarmonic1
            // unchanged, but passes through a real change, so anything that reacts to its changes
            // runs again.
            Scalar c = ProcedureScalarBucket.Get(TartScalarIds.ProcedureHarmonic1);
            bool val = c.GetBool();
            c.SetValue(!val);
            c.SetValue(val);
        }

        private void TextScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            // The scalar that fired is ignored; the text scalar only acts as a trigger, and the
            // shown value always comes from ProcedureHarmonicStrainMax.
            Scalar scalar = ProcedureScalarBucket.Get(TartScalarIds.ProcedureHarmonicStrainMax);
            IVariableDisplay variable = Doc.GetVariable(scalar.VariableId);
            // Format applies the document's display preferences and system overrides to the raw
            // numeric value, producing the displayed string.
            string value = variable.Format(scalar.GetNumericValue(), Doc.VariablePreferences, Doc.VariablesHandler.SystemOverrides);
            Text = XAMLDialogTreeControl.QuickPlot_Peakstrain_1 + " " + value;
            // Text's setter does not notify, so the change is raised by hand for bindings.
            RaisePropertyChanged("Text");
        }

        private void ImageTextScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            // The sender is the scalar that changed, which here is the image-text scalar that was
            // subscribed.
            PlotData = (sender as Scalar).GetString();
            RaisePropertyChanged("PlotData");
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public override void Dispose()
        {
            // Base disposal runs first, and then this class's two subscriptions are removed.
            base.Dispose();

            _textScalar.SuperValueChanged -= TextScalarChanged;
            // Nulling the fields drops this view model's references to the scalars once their
            // handlers are gone.
            _textScalar = null;
            _imageTextScalar.SuperValueChanged -= ImageTextScalarChanged;
            _imageTextScalar = null;
        }
    }
}
