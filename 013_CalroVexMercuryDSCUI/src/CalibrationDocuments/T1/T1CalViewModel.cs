/*
 * Drives the T1 calibration analysis. It finds the T1 summary among the document's calibration
 * summaries and fills a print template. On the go-to command, it plots the last zone with a
 * straight-line analysis bounded by limits stored in a zone comment. When the user accepts that
 * fit, OnCalibrationAnalysisChng converts the fit's slope, a delta T read at the lower limit, and
 * the limits into the T1 response and summary. It then writes the new limits back into the
 * comment, so the next go-to starts from them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
  public class T1CalViewModel : CalibrationAnalysisBaseViewModel, I1CalViewModel
  {

    #region Private vars

    /// <summary>
    /// Backing field for T1Summary; the setter raises change notification so bound views refresh.
    /// </summary>
    private ICalibrationSummaryBase _t1Summary;

    #endregion

    #region Constructors

    public T1CalViewModel(IAppDoc doc) : base(doc)
    {
      Title = ThermalResources.Properties.Resources.WeightCalibration;
      // T1Summary stays null when no summary has the T1 type. The cast throws if a
      // summary's InstrumentResponse is not an IMercuryCalibration.
      T1Summary = CalibrationSummaries.Find(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.T1);

      // After any AutoCal action is taken, reset state to None.  
      if (AnalysisMode == AutoCalAction.None)
      {
        return;
      }
      DoAutoCal(AnalysisMode);
      AnalysisMode = AutoCalAction.None;
    }


    #endregion

    #region properties

    public ICalibrationSummaryBase T1Summary
    {
      get { return _t1Summary; }
      set
      {
        _t1Summary = value;
        RaisePropertyChanged("T1Summary");
      }
    }

    public override string PrintString
    {
      get
      {       
        var printString = ThermalResources.Properties.Resources.T1CalibrationTemplate;
        printString = CommonPrintStringReplace(printString);
        return printString;
      }
    }

    #endregion

    #region Methods
    public override string CommonPrintStringReplace(string input)
    {
      string printString = base.CommonPrintStringReplace(input);
      // Requires at least one calibration summary; takes the first source file of the first
      // summary whose sample mass is exactly 0.0 as the calibration run.
      ITest iTest = base.CalibrationSummaries[0].SourceFiles.FirstOrDefault((x) =>
      {
        return (x.SamplePan.SampleMass.DoubleValue == 0.0);
      });
      string calFileName = iTest.AbsoluteFilePath;
      // <BRUN> becomes that file's absolute path and <CTYPE> the cooler type; the cast requires
      // the first summary to be a DscCalData.
      return printString.Replace("<BRUN>", calFileName).Replace("<CTYPE>",
          ((DscCalData)this.CalibrationSummaries[0]).CoolerType.ToString()
          );
    }


    /// <summary>
    /// Handles the calibration action
    /// Parent Class Override
    /// </summary>
    /// <param name="arg"></param>
    protected override void OnGoToCommand(object arg)
    {
      // A non-Mercury instrument, or a Mercury instrument without a DSC inner instrument, ends the
      // command without doing anything.
      TriosMercuryDSCInstrument mercuryInst = AnalysisDocument.Instrument as TriosMercuryDSCInstrument;
      if (mercuryInst == null)
        return;

      DSCInstrument dscInst = mercuryInst.TheMercuryInstrument as DSCInstrument;
      if (dscInst == null)
        return;
      var lastZone = AnalysisDocument.Results.LastZone();

      Guid yVariable = ThermalVariableConstants.DeltaTUncUVFilt;
      Guid xVariable = ThermalVariableConstants.SampleTCUnc;

      // The comment holds "Limits,<left>,<right>" in invariant culture, the form
      // OnCalibrationAnalysisChng writes back; for example, "Limits,40.5,120" gives a left limit
      // of 40.5 and a right limit of 120.
      string[] limitsComment =
          lastZone.GetComments().Find(x => x.Contains("Limits")).Split(',');

      ShowExperiment(xVariable, yVariable, double.Parse(limitsComment[1], CultureInfo.InvariantCulture), double.Parse(limitsComment[2], CultureInfo.InvariantCulture));
    }

    protected void ShowExperiment(Guid xVariable, Guid yVariable, double leftLimit, double rightLimit)
    {
      if (AnalysisDocument != null)
      {
        Guid xVariable2 = xVariable;
        var yVariable2 = yVariable;

        if (AnalysisDocument != null)
        {
          var lastZone = AnalysisDocument.Results.LastZone();
          GraphAxisDefaultsCollection graphAxisDefaultsCollection = new GraphAxisDefaultsCollection();
          // Axis 0 takes xVariable and Y1 takes yVariable; the graph is opened for the last zone
          // only.
          graphAxisDefaultsCollection.AddVariable(0, xVariable2);
          graphAxisDefaultsCollection.AddVariable(GraphAxisDefaultsCollection.Y1, yVariable2);
          IDocViewApp docViewApp = MainApp.App as IDocViewApp;
          if (docViewApp != null)
          {
            docViewApp.AddGraphView(AnalysisDocument, new List<Guid>() { lastZone.Id }, graphAxisDefaultsCollection);
          }

          // Takes the last physical view as the graph just added; if it is not analyseable,
          // nothing further happens.
          var graph = AnalysisDocument.PhysicalViews.Last() as IAnalyseableView;
          if (graph != null)
          {
            AnalysisModel model = AnalysisManager.Instance.Create(AnalysisModels.StraightLine);

            if (model != null)
            {
              var sm = model.Step as StraightLineStep;
              var units = this.TriosMercuryCommonPlugin.TheUnitsService;

              if (sm != null)
              {
                // Limits arrive in internal units and are converted to display units, matching the
                // reverse ConvertFromDisplay applied to these same parameters in
                // OnCalibrationAnalysisChng.
                sm.LimitParameters[0].Value = double.Parse(units.ConvertToDisplay(xVariable, leftLimit));
                sm.LimitParameters[1].Value = double.Parse(units.ConvertToDisplay(xVariable, rightLimit));
              }
            }
            var analysis = graph.CreateAndInitializeAnalysis(model);

            graph.UseUIThreadForNextAnalysis = true;
            graph.AcceptAnalysis();

            if (analysis == null)
              return;

            if (ShouldDisableCalibrationEditAfterGoTo())
            {
              analysis.EditingDisabled = true;
            }

            // Subscribing lets OnCalibrationAnalysisChng store results when the fit's state
            // changes; a null analysis returns before this, so nothing is watched.
            analysis.StateChanged += new System.EventHandler<CalroVex.CommonComponents.Analysis.AnalysisModelStateChangedEventArgs>(this.OnCalibrationAnalysisChng);
          }
        }
      }
    }
    protected override void OnCalibrationAnalysisChng(Object sender, CalroVex.CommonComponents.Analysis.AnalysisModelStateChangedEventArgs e)
    {
      //expected as Straight-Line analysis
      var lmAnalysis = e.Model as StraightLineModel;
      if (lmAnalysis == null)
      {
        return;
      }

      // only execute this if the user Accepted the Analysis.
      if (lmAnalysis.State != AnalysisStepState.Finished)
      {
        return;
      }

      // Uses the zone the fit was run on, not LastZone, when the Limits comment is rewritten
      // below.
      var lastZone = AnalysisDocument.GetZone(lmAnalysis.InputZoneId);
      var triosMercuryCommonPlugin = this.TriosMercuryCommonPlugin;

      var triosMercuryUnits = triosMercuryCommonPlugin.TheUnitsService;

      // The value of Parameters[1] is converted as a Y value and inverted, then converted as an X
      // value and inverted again, so both axis conversions apply. With identity conversions, 0.002
      // gives temp 500, then DDSC 0.002, and 2000 after the 1,000,000 scale.
      NumberParseErrorCode parseError = default(NumberParseErrorCode);

      //calculated the DDSC * 10^6
      double temp = 1 / (triosMercuryUnits.ConvertFromDisplay(lmAnalysis.AnalysedYVariable,
          lmAnalysis.Parameters[1].OutputValue.ToString(), out parseError));

      //calculated the DDSC
      double DDSC = 1 / (triosMercuryUnits.ConvertFromDisplay(lmAnalysis.AnalysedXVariable, temp.ToString(), out parseError));

      DDSC = DDSC * 1000000;

      //get the Sample temp limit
      double sampleTempMin = triosMercuryUnits.ConvertFromDisplay(lmAnalysis.AnalysedXVariable,
          lmAnalysis.LimitParameters[0].Value.ToString(), out parseError);

      double deltaTOffset = 0.0;
      // The CurveYatX analysis reads AnalysisDocument.Results[0] with the lower limit copied from
      // the fit and is started on its internal thread. Its second output is read right after Start
      // as the delta T offset; the offset stays 0.0 if the model cannot be created.
      var deltaTAnalysis = AnalysisManager.Instance.Create(AnalysisModels.CurveYatX);
      if (deltaTAnalysis != null)
      {
        AnalysisVariables varLst =
          new AnalysisVariables(AnalysisAxesType.XAxis)
          {
            [(int)AxisName.Y1] = ThermalVariableConstants.SampleTCUnc,
            [(int)AxisName.Y2] = ThermalVariableConstants.DeltaTUncUVFilt
          };
        deltaTAnalysis.SetInputData(null, AnalysisDocument.Results[0], null, null, varLst);
        var yxat = deltaTAnalysis.Step as CurveYatXStep;

        //set the sample temp limit
        if (yxat != null)
        {
          // Copies the display-unit lower limit unchanged, so both analyses are evaluated at the
          // same point.
          yxat.LimitParameters[0].Value = lmAnalysis.LimitParameters[0].Value;
        }

        deltaTAnalysis.Start(AnalysisModelThreading.InternalThread);

        deltaTOffset = deltaTAnalysis.OutputParameters[1].Value;
      }

      double sampleTempMax = triosMercuryUnits.ConvertFromDisplay(lmAnalysis.AnalysedXVariable,
        lmAnalysis.LimitParameters[1].Value.ToString(), out parseError);

      // Slope, offset (scaled by 1,000,000 like the slope) and InitTemp are set only when the
      // response is a T1 calibration response; the summary's limits and description below are set
      // regardless.
      var t1Response = T1Summary.InstrumentResponse as DSCCmdGetT1CalibrationResponse;
      if (t1Response != null)
      {
        t1Response.Slope = (float)DDSC;
        t1Response.Offset = (float)(deltaTOffset * 1000000);
        t1Response.InitTemp = (float)sampleTempMin;
      }

      T1Summary.UpperTemp = (float)sampleTempMax;

      T1Summary.LowerTemp = (float)sampleTempMin;

      // Lower and upper temperatures and heating rate are shown to three decimals in the user's
      // culture.
      T1Summary.Description = string.Format(
          Resources.TZeroCal_descTemplate,
          T1Summary.LowerTemp.ToString(@"N3", CultureInfo.CurrentCulture),
          T1Summary.UpperTemp.ToString(@"N3", CultureInfo.CurrentCulture),
          T1Summary.HeatingRate.ToString(@"N3", CultureInfo.CurrentCulture));

      int limitsLocation = lastZone.GetComments().FindIndex(x => x.Contains("Limits"));
      // Overwrites the existing Limits entry in place, in invariant culture, so OnGoToCommand can
      // parse it back; for example, min 35.25 and max 150 give "Limits,35.25,150".
      lastZone.SetComment(limitsLocation, $"Limits,{sampleTempMin.ToString(CultureInfo.InvariantCulture)},{sampleTempMax.ToString(CultureInfo.InvariantCulture)}");

      // Raised again although the reference is unchanged, so bindings reread the modified summary.
      RaisePropertyChanged("T1Summary");
    }
    #endregion
  }
}
