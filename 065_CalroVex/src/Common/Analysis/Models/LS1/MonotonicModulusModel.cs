//----------------------------------------------------------------------
//
//      Class: MonotonicModulusModel
//
//  Description:
//
//  •	Calculates modulus according to Appendix C formula
//•	EFAMonotonicModulus.cpp/.h
//
//  User selectable options: 
//	-maximum, minimum, first of both or second of both
//
//----------------------------------------------------------------------
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis.Models.LS1
{
	public class MonotonicModulusModel : AnalysisModel
	{
		public MonotonicModulusModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		/// <summary>
		/// Creates the modulus-only step, which reuses the offset-yield step with yield suppressed.
		/// </summary>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new MonotonicModulusStep(this, stepDefinition);
		}


	}
}
