//----------------------------------------------------------------------
//
//      Class: MonotonicModulusWithOffsetYieldModel
//
//  Description:
//
//  First find monotonic modulus (see Appendix C),
//  – Calculate the strain at yield. This strain must result in a 
//    point on the curve that is at least 0.01% lower.
//
//  To clip the strain data for \delta L/L\geq \left( 0.01\%+0.2\% \right)
//  To calculate the Monotonic modulus (according to Appendix C), 
//  every time one has to clip the strain values to \delta L/L\geq 0.2\%,
//  
//
//----------------------------------------------------------------------
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis.Models.LS1
{
	public class MonotonicModulusWithOffsetYieldModel : AnalysisModel
	{
		public MonotonicModulusWithOffsetYieldModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		/// <summary>
		/// Each step computes the monotonic modulus and then the offset yield strain.
		/// </summary>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new MonotonicModulusWithOffsetYieldStep(this, stepDefinition);
		}


	}
}
