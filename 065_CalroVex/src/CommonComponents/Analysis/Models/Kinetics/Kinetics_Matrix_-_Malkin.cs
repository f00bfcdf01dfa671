/*
 * Defines the Malkin kinetics model, its step and the matrix that fits conversion X(t) = 1 - (C0 +
 * 1) / (C0 + exp(C1·t)). The step either builds the matrix from measured conversion data in its
 * results zone, or regenerates a theoretical curve from the current parameters. After the fit,
 * SetOutputParameters derives the half-life, the crystallisation rate and Arrhenius values from C0
 * and C1.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
	public class MalkinKineticsModel : AnalysisModel
	{
		public MalkinKineticsModel (AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) => new MalkinKineticsStep(this, stepDefinition);
	}
	public class MalkinKineticsStep : IsoKineticsWizardStep
	{
		#region Construction
		public MalkinKineticsStep (AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
		{
			_defaultModelNameLabelVisibility = true;
		}
		#endregion

		#region Constants
		/// <summary>
		/// Indices into OutputParameters for the values derived after the fit.
		/// </summary>
		private const int	iHalfLifeOutput		= 3;
		private const int	iCrystallRateOutput	= 4;
		private const int	iNegOneOverRT		= 5;
		private const int	iArrheniusLnK		= 6;
		#endregion

		public override KineticsMatrix RebuildKineticsMatrix()
		{
			TAVector	pv				= buildSolutionVector();
			// The value of output parameter 2 sets the time span of the regenerated curve.
			double		maxTime			= OutputParameters[2].Value;
			KineticsMatrix kineticsMatrix	=
				   new malkinKineticsMatrix(pv, RegenPoints, maxTime);
			return kineticsMatrix;
		}

		#region Properties
		private malkinKineticsMatrix	malkinMat
		{
			get { return KinMatrix as malkinKineticsMatrix; }
			set { KinMatrix	= value; }
		}

		private double				C0Param
		{
			// Reads the fitted output value, but the setter writes the scalar's input value.
			get { return _model.Parameters[0].OutputValue; }
			set { _model.Parameters[0].Scalar.SetNumericValue(value); }
		}
		private double				C1Param
		{
			get { return _model.Parameters[1].OutputValue; }
			set { _model.Parameters[1].Scalar.SetNumericValue(value); }
		}
		#endregion

		#region Methods
		public override void CreateMatrix ()
		{
			kineticsRange(resultsZone.Matrix, AnalysisThermalVariableConstants.ReactionConversion);
			malkinMat		= new malkinKineticsMatrix(this, resultsZone.Matrix, ConvMin, ConvMax);
			malkinMat.Initialize();
		}

		public override IAnalysisInputParametersForm InputParametersForm
		{
			get
			{
				if (inputParametersForm == null)
					inputParametersForm	= new IsoKineticsCommonInputParametersForm(_model);
				return inputParametersForm;
			}
		}

		protected override void SetOutputParameters()
		{
			base.SetOutputParameters();
			// Solving X = 0.5 in the Malkin equation gives exp(C1·t) = C0 + 2, so this is the
			// half-life t = ln(C0 + 2) / C1.
			double	param	= System.Math.Log(C0Param + 2) / C1Param;
			OutputParameters[iHalfLifeOutput].Value		= param;
			// A half-life of zero or NaN has no reciprocal rate, so NaN is stored.
			OutputParameters[iCrystallRateOutput].Value		= (param == 0.0 || double.IsNaN(param)) ? double.NaN : 1.0 / param;
			// Converts IsoTemperature from Celsius to Kelvin and multiplies it by the gas constant
			// in J/(mol·K), giving the Arrhenius abscissa -1/RT.
			OutputParameters[iNegOneOverRT].Value			= -1.0 / (IsoTemperature - (-273.15)) / 8.31451;
			OutputParameters[iArrheniusLnK].Value			= System.Math.Log(1.0 / param);
		}

		#endregion

		#region Kinetics Matrix
		internal class malkinKineticsMatrix : KineticsMatrix
		{
			/// <summary>
			/// Starting values for free parameters, in order: C0 = 1000 and C1 = 0.001.
			/// </summary>
			private readonly List<double>	GuessList	= new List<double> { 1000.0, 0.001 };

			#region Construction
			internal malkinKineticsMatrix (MalkinKineticsStep step, CalroVex.CommonComponents.ResultsHandler.ResultsMatrix rmSrc,
			                               double convMin, double convMax) : base(step, rmSrc, convMin, convMax)
			{
				CalcType	= KineticsType.IsoConv;
			}

			internal malkinKineticsMatrix (TAVector paramVector, int npts, double maxTime) : base(paramVector, npts, maxTime) {}
			#endregion
   
			#region Constants
			internal const int	NumParam		= 2;
				// Vector indices of calculation parameters
			internal const int	iC0Param		= 0;
			internal const int	iC1Param		= 1;
			#endregion

			#region Methods
			/// <summary>
			/// Every parameter that is not Locked is fitted. Free parameters restart from
			/// GuessList, and the others start from their current scalar value.
			/// </summary>
			public override void Initialize()
			{
				calcList.Clear();
				SolutionVector	= new TAVector(NumParam);
      
				for (int i = 0; i < NumParam; i++)
				{
					if (modelStep.Parameters[i].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
						calcList.Add(i);
					if (modelStep.Parameters[i].InputStatus == AnalysisCalculatedParameterInputStatus.Free)
						modelStep.Parameters[i].Scalar.SetNumericValue(GuessList[i]);
					SolutionVector[i]	= modelStep.Parameters[i].Scalar.GetNumericValue();
				}
			}

			public override bool Solve()
			{
				// Copies the fitted constants into the parameters' output values after the base
				// fit and post-calculation.
				base.Solve();
            for (int i = 0; i < NumParam; i++)
					modelStep.Parameters[i].OutputValue	= SolutionVector[i];
				return true;
			}

			protected override void calcFromSolutionVector()
			{
				double	p0	= SolutionVector[iC0Param];
				double	p1	= SolutionVector[iC1Param];
				for (int pt = 0; pt < RowCount; pt++)
				{
					double	Xin	= this[pt, iRxnTime];
					double	a	= p0 + System.Math.Exp(p1 * Xin);
					// At t = 0, exp(0) = 1, so a = C0 + 1 and X = 0; with C0 = 1000 and C1 =
					// 0.001, t = ln(1002)/0.001 ≈ 6910 gives X ≈ 0.5. A zero denominator yields 0.
					double	Xout	= (a != 0) ? 1.0 - (p0 + 1.0) / a : 0;
					this[pt, iConvCalc]	= Xout;
				}
			}
			#endregion
		}
		#endregion
	}
}
