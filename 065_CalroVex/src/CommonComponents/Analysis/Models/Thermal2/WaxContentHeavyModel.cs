/*
 * Configures a peak-integration step for wax content and derives three wax outputs from the base
 * results. WaxContentHeavyModel builds a WaxContentHeavyStep for every step definition, and
 * WaxContentLightStep differs only in the Type it stores. Type is kept in input parameter 29 and
 * picks the standard heat used to turn areas into percentages. DoAnalysis sets the division and
 * special-area options before the base integration runs, then fills outputs 99 to 101 from base
 * outputs.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
  public class WaxContentHeavyModel : PeakIntegrationModel
  {
    public WaxContentHeavyModel(AnalysisModelDefinition definition)
      : base(definition)
    {
    }

    protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
    {
      // Light steps are never created here, so every step this model builds starts with Type
      // Heavy.
      return new WaxContentHeavyStep(this, stepDefinition);
    }
  }

  public class WaxContentLightStep : WaxContentHeavyStep
  {
    public WaxContentLightStep(AnalysisModel model, AnalysisStepDefinition definition)
      : base(model, definition)
    {
      // Runs after the base constructor has stored Heavy, so this overwrites input 29 with Light.
      this.Type = WaxContentType.Light;
    }
  }

  public class WaxContentHeavyStep : PeakIntegrationStep
  {
    protected const double HeavyCrudeStandardHeat = 230000.0;
    protected const double LightCrudeStandardHeat = 210000.0;
    protected int WaxContentTypeIndexInput = 29;
    protected int WaxContentTotalIndexOutput = 99;
    protected int WaxContentAt0FIndexOutput = 100;
    protected int WaxContentAppearanceTemperatureIndexOutput = 101;

    public WaxContentHeavyStep(AnalysisModel model, AnalysisStepDefinition definition)
      : base(model, definition)
    {
      this.Type = WaxContentType.Heavy;
    }

    public WaxContentType Type
    {
      get
      {
        // The value is kept as an integer input parameter, so it is saved with the step's inputs,
        // and the cast returns whatever integer was stored.
        return (WaxContentType) ((SuperValue) this.InputParameters[this.WaxContentTypeIndexInput].Scalar).GetInt();
      }
      set
      {
        this.SetParameter(AnalysisParameterType.InputValue, this.WaxContentTypeIndexInput, (int) value);
      }
    }

    protected override void DoAnalysis()
    {
      this.SpecialAreaCalculation = true;
      this.DividePeak = true;
      this.DivisionCount = 2;
      this.DivideType = PeakIntegrationDivideType.SpecificX;
      // Any type other than Heavy, Light included, uses 210000. This heat is also the divisor for
      // WaxContentAt0FIndexOutput below, and it is set before base.DoAnalysis so the special area
      // calculation uses it.
      this.SpecialAreaCalculationStandardHeat = this.Type != WaxContentType.Heavy ? 210000.0 : 230000.0;
      // Finds the row whose column 3 is nearest -17.777777777 and stores that row's column 0 value
      // as input 11, which must be in place before the base integration reads its inputs.
      int index = this.matrix.FindNearestIndex(3, -17.777777777, -1, -1);
      this.InputParameters[11].Value = this.matrix[index, 0];
      base.DoAnalysis();
      bool flag = this.IsCoolingVsTemperature();
      this.OutputParameters[this.WaxContentTotalIndexOutput].Value = this.OutputParameters[this.specialAreaCalculationPercentCrystallizedIndexOutput].Value;
      // When the data is cooling versus temperature, the second divided area is used instead of
      // the first. Example: a heavy step with that area at 23000 gives 23000 / 230000 * 100 = 10.
      this.OutputParameters[this.WaxContentAt0FIndexOutput].Value = this.OutputParameters[this.peakDivisionAreaNormalizedUnsignedIndexOutput + (flag ? 1 : 0)].Value / this.SpecialAreaCalculationStandardHeat * 100.0;
      this.OutputParameters[this.WaxContentAppearanceTemperatureIndexOutput].Value = this.OutputParameters[this.onsetTemperatureIndexOutput].Value;
    }

    protected override void CreateOutputParameterLabelVisibility()
    {
      base.CreateOutputParameterLabelVisibility();
      // Hides everything the base enabled, so only the entries set visible below are shown.
      this.LabelVisibility.SetAllVisibility(false);
      this.LabelVisibility.SetVisibility(LabelVisibilityKey.OutputParameter(this.PeakAreaNormalizedUnsignedIndexOutput), true);
      this.LabelVisibility.SetVisibility(LabelVisibilityKey.OutputParameter(this.WaxContentTotalIndexOutput), true);
      this.LabelVisibility.SetVisibility(LabelVisibilityKey.OutputParameter(this.WaxContentAt0FIndexOutput), true);
      this.LabelVisibility.SetVisibility(LabelVisibilityKey.OutputParameter(this.WaxContentAppearanceTemperatureIndexOutput), true);
      this.LabelVisibility.SetVisibility("PeakRegionsArea", true);
    }

    protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
    {
      suppressText = false;
      labelIndex = this.labelBaseline;
      bool flag = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
      if (index >= this.WaxContentTotalIndexOutput && index <= this.WaxContentAppearanceTemperatureIndexOutput)
        labelIndex = this.CalculateOnset ? this.labelOnsetPoint : this.labelPeak;
      return flag;
    }

    protected override bool DefaultUseSingleLabel
    {
      get
      {
        return false;
      }
    }
  }
}
