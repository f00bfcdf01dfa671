using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;
using System.Reflection;
using System;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
  /// <summary>
  /// UI for Other Arb Wave procedure
  /// </summary>
  internal class AresOtherArbitraryWaveViewModel : BaseAresProcedureViewModel
  {

    /// <summary>
    /// Arbitrary wave screen. It exposes step-style termination and equilibrium lists plus preview
    /// text and plot data.
    /// </summary>
    public AresOtherArbitraryWaveViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
      
    }

    public AresOtherArbitraryWaveViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
    }

    public IScalarScalarListProperty TerminationVariables
    {
      get
      {
        return ScalarListScalars["TartProcStepTermVars"];
      }
    }

    public IScalarScalarListProperty EquilibriumVariables
    {
      get
      {
        return ScalarListScalars["TartProcStepEquilVars"];
      }
    }

    /// <summary>
    /// Gets the last scalar whose result store procedure
    /// was TextScalarViewer, or null if not set.
    /// </summary>
    Scalar _textScalar { get; set; }

    /// <summary>
    /// Gets the last Text set by SetTextScalar, or null if
    /// not set.
    /// </summary>
    public string Text { get; private set; }

    /// <summary>
    /// Gets the last scalar whose result store procedure
    /// was XYPlotDataHandler, or null if not set.
    /// </summary>
    Scalar _imageTextScalar { get; set; }

    /// <summary>
    /// Gets the last image data set by SetImageTextScalar,
    /// or null if not set.
    /// </summary>
    public string PlotData { get; private set; }

    /// <summary>
    /// Called by procedure UI when user
    /// selects a new result to get text from.
    /// </summary>
    /// <param name="textScalar">name of scalar in TartRheoProcParams, used for name of field</param>
    public void SetTextScalar(string textScalar)
    {
      // The name must match a public static Guid field of RheologyScalarIds. Otherwise field is
      // null and GetValue throws.
      FieldInfo field = typeof(RheologyScalarIds).GetField(textScalar);
      Guid scalarId = (Guid)field.GetValue(null);

      // An earlier text scalar stays subscribed. Only the latest one is unhooked in Dispose.
      _textScalar = ProcedureScalarBucket.Get(scalarId);
      _textScalar.SuperValueChanged += TextScalarChanged;
    }

    /// <summary>
    /// Called by procedure UI when user
    /// selects a new image result to set.
    /// </summary>
    /// <param name="imageTextScalar">name of scalar in TartRheoProcParams, used for name of field</param>
    public void SetImageTextScalar(string imageTextScalar)
    {
      FieldInfo field = typeof(RheologyScalarIds).GetField(imageTextScalar);
      Guid scalarId = (Guid)field.GetValue(null);

      _imageTextScalar = ProcedureScalarBucket.Get(scalarId);
      _imageTextScalar.SuperValueChanged += ImageTextScalarChanged;

      // ensure we get a new scalar signal, as we have not had time to hook changed event
      var peakStrainWave = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWave1);
      bool val = peakStrainWave.GetBool();
      peakStrainWave.SetValue(!val);
      peakStrainWave.SetValue(val);
    }

    private void TextScalarChanged(object sender, SuperValueChangedEventArgs e)
    {
      // The text always shows the wave maximum, not the scalar that raised the event. It is
      // formatted with the document's unit preferences.
      Scalar peakStrainScalar = ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureWaveMax);
      IVariableDisplay variable = Doc.GetVariable(peakStrainScalar.VariableId);
      string valueString = variable.Format(peakStrainScalar.GetNumericValue(), Doc.VariablePreferences, Doc.VariablesHandler.SystemOverrides, true);

      Text = XAMLDialogTreeControl.QuickPlot_Peakstrain_1 + " " + valueString;
      RaisePropertyChanged("Text");
    }

    private void ImageTextScalarChanged(object sender, SuperValueChangedEventArgs e)
    {
      // The sender must be a Scalar, or the as-cast yields null and GetString throws.
      PlotData = (sender as Scalar).GetString();
      RaisePropertyChanged("PlotData");
    }

    public override void Dispose()
    {
      // Base cleanup runs before the handlers are removed. Both fields are cleared so a second
      // Dispose is harmless.
      base.Dispose();
      if (_textScalar != null)
        _textScalar.SuperValueChanged -= TextScalarChanged;
      _textScalar = null;

      if (_imageTextScalar != null)
        _imageTextScalar.SuperValueChanged -= ImageTextScalarChanged;
      _imageTextScalar = null;
    }
  }
}
