/*
 * Holds kinetic curves as a six-column matrix and fits model constants to them through a simplex
 * minimiser. Columns 0 to 2 hold reaction time, conversion and rate; columns 3 to 5 hold the
 * calculated rate, conversion and unreacted fraction. A subclass supplies calcFromSolutionVector,
 * which fills calculated conversion from SolutionVector. postCalcMatrix then derives whichever
 * quantity CalcType does not fit directly: rate by spline differentiation, or conversion by
 * trapezoidal integration. calcList maps the compact vector of non-locked parameters that the
 * simplex varies onto positions in SolutionVector.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
	public abstract class KineticsMatrix : TAMatrix, ISimplexClient
	{
		#region Construction
		/// <summary>
		/// Loads the three source variables into columns 0 to 2. Inside a transaction on the source
		/// matrix, it applies the convMin/convMax limits to the conversion column and then removes
		/// NaN values.
		/// </summary>
		internal KineticsMatrix (IsoKineticsWizardStep modelStep, ResultsMatrix rmSrc, double convMin, double convMax) : base(rmSrc, inputVarsIds, false)
		{
			this.convMin	= convMin;
			this.convMax	= convMax;
			this.modelStep	= modelStep;
			using (Transaction txRmSrc = Transaction.On(rmSrc))
			{
				ApplyLimits(iConv, convMin, convMax);
				RemoveNaN();
				TAVector	xSrc	= this[0];
			}
		}

		/// <summary>
		/// Builds an IsoConv theoretical curve on an even time grid; npts = 5 with maxTime = 100
		/// gives times 0, 25, 50, 75 and 100. convMin and convMax keep their defaults of 0 and 1.
		/// </summary>
		internal KineticsMatrix (TAVector paramVector, int npts, double maxTime) : base(npts, inputVarsIds.Count)
		{
			CalcType			= KineticsType.IsoConv;
			SolutionVector	= new TAVector(paramVector);
			double	delt		= maxTime / (npts - 1);
			for (int i = 0; i < npts; i++)
				this[i, iRxnTime]	= i * delt;
			calcFromSolutionVector();
			calculateRxnRate();
		}

		/// <summary>
		/// Builds an IsoRate theoretical curve in which conversion and time are both spaced evenly.
		/// With convMin = 0.1, convMax = 0.9 and npts = 5, the conversion values are 0.1, 0.3, 0.5,
		/// 0.7 and 0.9.
		/// </summary>
		internal KineticsMatrix (TAVector paramVector, int npts, double maxTime, double convMin, double convMax) : base(npts, inputVarsIds.Count)
		{
			this.convMin	= convMin;
			this.convMax	= convMax;
			CalcType			= KineticsType.IsoRate;
			SolutionVector	= new TAVector(paramVector);
			double	delc		= (convMax - convMin) / (npts - 1);
			double	delt		= maxTime / (npts - 1);
			for (int i = 0; i < npts; i++)
			{
				this[i, iConv]	= convMin + i * delc;
				this[i, iRxnTime]	= i * delt;
			}
			calcFromSolutionVector();
			calculateConversion();
		}
		#endregion

		#region Constants
		public const int		iRxnTime	= 0;
		public const int		iConv		= 1;
		public const int		iRate		= 2;
		public const int		iRateCalc	= 3;
		public const int		iConvCalc	= 4;
		public const int		iUnReactCalc	= 5;
		#endregion

		#region Properties
		public TAVector			SolutionVector { get; set; }
		public KineticsType		CalcType { get; set; }

		protected List<int>				calcList		= new List<int>();
		protected IsoKineticsWizardStep	modelStep;
		/// <summary>
		/// Column layout for the constructors. Guid.Empty marks the three calculated columns that
		/// have no source variable.
		/// </summary>
		private static readonly List<Guid> inputVarsIds	= new List<Guid>
		{
			AnalysisThermalVariableConstants.ReactionTime,
			AnalysisThermalVariableConstants.ReactionConversion,
			AnalysisThermalVariableConstants.ReactionRate,
			Guid.Empty,
			Guid.Empty,
			Guid.Empty,
		};
		/// <summary>
		/// Maps variable ids to the columns that hold calculated values, for plotting and export.
		/// </summary>
		private static readonly List<Guid> CalculatedVarsIds	= new List<Guid>
		{
			AnalysisThermalVariableConstants.ReactionTime,
			Guid.Empty,
			Guid.Empty,
			AnalysisThermalVariableConstants.ReactionRate,
			AnalysisThermalVariableConstants.ReactionConversion,
			AnalysisThermalVariableConstants.ReactionUnreacted,
		};
		private readonly double convMin;
		private Double		convMax	= 1.0;
		#endregion

		/// <summary>
		/// Returns -1 for any id that is not in CalculatedVarsIds; FillOutputMatrix treats -1 as
		/// failure.
		/// </summary>
		public int GetCalculatedVariableIndex(Guid id)
		{
			return CalculatedVarsIds.IndexOf(id);
		}

		#region Solution & Calculation
		public abstract void Initialize();

		/// <summary>
		/// When every parameter is locked there is nothing to minimise, so the curve is computed
		/// from the fixed values. Either way, postCalcMatrix then fills the derived columns.
		/// </summary>
		public virtual bool Solve ()
		{
			Simplex	s = new Simplex(this);
			if (calcList.Count > 0)
				s.Minimize();
			else
				GenerateTheoreticalCurve();
			postCalcMatrix();
			return true;
		}

		protected virtual void postCalcMatrix ()
		{
			switch (CalcType)
			{
				case KineticsType.IsoRate :		// IsoRate - always calc conversion; never calc rate
					calculateConversion();
					break;
				case KineticsType.IsoConv :		// IsoConv - never calc conversion; always calc rate
					calculateRxnRate();
					break;
				default :
					break;
			}
		}

		/// <summary>
		/// Writes time together with the calculated conversion, unreacted fraction and rate, not
		/// the measured columns. The zone is linked to the model id only when that id is non-empty.
		/// </summary>
		public void AddConversionZone (IResultsFile rf, AnalysisModel model)
		{
			Guid	relId	= model.Id;
			IResultsZone rz	= rf.AddZone(ProcedureType.AnalysisThermal, false, false, false, false);
			rz.RampType		= (int)AnalysisThermalRampType.ConversionIso;
			rz.Name			= analysisHelper.AnalysisThermalRampTypeString(AnalysisThermalRampType.ConversionIso) + " : " + model.Name;
			int	ptCount		= RowCount;
			using (Transaction tx = Transaction.On (rz))
			{
				if (relId != Guid.Empty)
					rz.ScalarPool[AnalysisScalarIds.RelatedAnalysis].SetValue(relId);
				rz.CanDelete	= true;
				ResultsMatrix	rm	= rz.Matrix;
				rm.AddVariable(AnalysisThermalVariableConstants.ReactionTime);
				rm.AddVariable(AnalysisThermalVariableConstants.ReactionConversion);
				rm.AddVariable(AnalysisThermalVariableConstants.ReactionUnreacted);
				rm.AddVariable(AnalysisThermalVariableConstants.ReactionRate);
				rm.PointCount					= ptCount;
				for (int pCnt = 0; pCnt < ptCount; pCnt++)
				{
					rm.SetValue(AnalysisThermalVariableConstants.ReactionTime, pCnt, this[pCnt, iRxnTime], FromExperiment.Yes);
					rm.SetValue(AnalysisThermalVariableConstants.ReactionConversion, pCnt, this[pCnt, iConvCalc], FromExperiment.Yes);
					rm.SetValue(AnalysisThermalVariableConstants.ReactionUnreacted, pCnt, this[pCnt, iUnReactCalc], FromExperiment.Yes);
					rm.SetValue(AnalysisThermalVariableConstants.ReactionRate, pCnt, this[pCnt, iRateCalc], FromExperiment.Yes);
				}
			}
		}

		protected abstract void calcFromSolutionVector ();
		#endregion

		#region Output
		public bool FillOutputMatrix(AnalysisMatrix outputMatrix,
		                              Guid xPlotVar, Guid yPlotVar)
		{
			int xVar = GetCalculatedVariableIndex(xPlotVar);
			int yVar = GetCalculatedVariableIndex(yPlotVar);

			if (xVar == -1 || yVar == -1)
				return false;

			// Fits a spline of y against x over this matrix's rows and resamples it onto the
			// output matrix's rows. x starts at the first row's value and steps by (xMax - xMin) /
			// ptCount, so 4 output rows over 0 to 100 get x values 0, 25, 50 and 75.
			CubicSpline cs = new CubicSpline(this, xVar, yVar);
			if (!cs.Succeeded)
				return false;

			int ptCount		= outputMatrix.RowCount;
			double xMin		= this[0, xVar];
			double xMax		= this[RowCount - 1, xVar];
			double delt		= (xMax - xMin) / ptCount;
			for (int pt = 0; pt < ptCount; pt++)
			{
				double xIn			= xMin + pt * delt;
				outputMatrix[pt, 0]	= xIn;
				double yOut			= cs.Interpolate(xIn);
				outputMatrix[pt, 1]	= yOut;
			}
			return true;
		}
		#endregion

		#region Statistics
		/// <summary>
		/// Compares measured with calculated values for the quantity that CalcType fits directly;
		/// any other CalcType gives NaN.
		/// </summary>
		public double CalculateRSqr ()
		{
			switch (CalcType)
			{
				case KineticsType.IsoConv :
					return analysisHelper.CalculateRSqr(this[iConv], this[iConvCalc]);
				case KineticsType.IsoRate :
					return analysisHelper.CalculateRSqr(this[iRate], this[iRateCalc]);
				default :
					return double.NaN;
			}
		}
		#endregion

		#region Misc Methods
		public int		Iterations { get; set; }

		public virtual double CalculateStandardError()
		{
			switch (CalcType)
			{
				case KineticsType.IsoRate :
					return calculateStandardErrorIsoRate();
				case KineticsType.IsoConv :
					return calculateStandardErrorIsoConv();
				default :
					return double.NaN;
			}
		}

		/// <summary>
		/// Counts calls in Iterations; the value passed in is ignored.
		/// </summary>
		public void UpdateProgressIndicators(double value)
		{
			Iterations++;
		}

		public AnalysisStepTerminationReason TerminationReason
		{
			set { }
		}

		public bool Accepted
		{
			get { return false; }
		}

		public bool Aborted
		{
			get { return false; }
		}

		public int NonFixedParameterCount
		{
			get { return calcList.Count; }
		}

		/// <summary>
		/// Scatters the simplex vector into SolutionVector by calcList position. With calcList {1},
		/// modelConstants[0] is written to SolutionVector[1] and SolutionVector[0] keeps its locked
		/// value.
		/// </summary>
		public void SetNonFixedParameters(TAVector modelConstants)
		{
			int	i	= 0;
			foreach (int pos in calcList)
				SolutionVector[pos]	= modelConstants[i++];
		}

		public TAVector GetNonFixedParameters()
		{
			int	i		= 0;
			TAVector	pp	= new TAVector(calcList.Count);
			foreach (int pos in calcList)
				pp[i++]	= SolutionVector[pos];
			return pp;
		}

		public void GenerateTheoreticalCurve()
		{
			GenerateTheoreticalCurve(GetNonFixedParameters());
		}

		public void GenerateTheoreticalCurve(TAVector modelConstants)
		{
			int	i	= 0;
			foreach (int pos in calcList)
				SolutionVector[pos]	= modelConstants[i++];
			calcFromSolutionVector();
		}

		public void Recalculate(TAVector pv)
		{
			SolutionVector	= new TAVector(pv);
			calcFromSolutionVector();
			postCalcMatrix();
		}
		#endregion

		#region Calculation Functions
		private void calculateConversion()
		{
			// Trapezoidal integration starting at convMin: with rates 0.2 and 0.4 one time unit
			// apart, the second row gets convMin + 0.3.
			double	Cum	= convMin;
			this[0, iConvCalc]	= Cum;
			this[0, iUnReactCalc]	= 1.0 - Cum;
			for (int pt = 1; pt < RowCount; pt++)
			{
				double	delTIn	= this[pt, iRxnTime] - this[pt - 1, iRxnTime];
				double	rAvg	= 0.5 * (this[pt, iRateCalc] + this[pt - 1, iRateCalc]);
				Cum				+= delTIn * rAvg;
				this[pt, iConvCalc]	= Cum;
				this[pt, iUnReactCalc]	= 1.0 - this[pt, iConvCalc];
			}
		}

		private void calculateRxnRate()
		{
			// Rates are the spline derivatives of calculated conversion over time. If the spline
			// fails, every rate is NaN, but the unreacted fraction is still filled in.
			CubicSpline	cs	= new CubicSpline(this, iRxnTime, iConvCalc);
			if (cs.Succeeded)
			{
				TAVector	der = cs.Derivatives;
				for (int pt = 0; pt < RowCount; pt++)
					this[pt, iRateCalc]		= der[pt];
			}
			else
			{
				for (int pt = 0; pt < RowCount; pt++)
					this[pt, iRateCalc]		= double.NaN;
			}
			for (int pt = 0; pt < RowCount; pt++)
				this[pt, iUnReactCalc]		= 1.0 - this[pt, iConvCalc];
		}

		/// <summary>
		/// Returns the sum of squared residuals between measured and calculated rate. The IsoConv
		/// version below does the same for conversion.
		/// </summary>
		private double calculateStandardErrorIsoRate()
		{
			double	val	= 0;
			for (int pt = 0; pt < RowCount; pt++)
			{
				double	rEx	= this[pt, iRate];
				double	rTh	= this[pt, iRateCalc];
				double	err	= rEx - rTh;
				val		+= err * err;
			}
			return val;
		}

		private double calculateStandardErrorIsoConv()
		{
			double	val	= 0;
			for (int pt = 0; pt < RowCount; pt++)
			{
				double	XEx	= this[pt, iConv];
				double	XTh	= this[pt, iConvCalc];
				double	err	= XEx - XTh;
				val		+= err * err;
			}
			return val;
		}
		#endregion
	}
}
