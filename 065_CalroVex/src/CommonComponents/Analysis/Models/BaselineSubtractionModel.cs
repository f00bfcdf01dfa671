/*
 * Analysis model whose steps are baseline subtraction steps. Its parameters property reads and
 * writes the parameters held by the first step.
 */
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public class BaselineSubtractionModel : AnalysisModel
	{
    public BaselineSubtractionParameters BaselineParameters
    {
      // Steps[0] is cast to BaselineSubtractionStep, so a step must exist before this property is
      // read or set.
      get { return ((BaselineSubtractionStep)Steps [0]).BaselineParameters; }
      set { ((BaselineSubtractionStep)Steps [0]).BaselineParameters = value; }
    }

    public BaselineSubtractionModel(AnalysisModelDefinition definition) : base(definition)
    {
    }

    protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
    {
      return new BaselineSubtractionStep(this,stepDefinition);
    }

  }
}
