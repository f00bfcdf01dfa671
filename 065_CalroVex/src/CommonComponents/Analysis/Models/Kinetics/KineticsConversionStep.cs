/*
 * Turns a peak integration into a conversion curve and writes it to a separate results zone.
 * DoAnalysis runs the base peak integration first. When the data is not cooling faster than the
 * minimum rate, PrepareConversionZoneData builds a five-column matrix of relative time,
 * conversion, unreacted fraction, rate and temperature in _convMat. addConversionZone then copies
 * that matrix into a related zone and labels the zone as isothermal or ramp.
 * GenerateTheoreticalCurve reads the flag that DoAnalysis sets, so its conversion curve depends on
 * an analysis pass, and CanConvert is a static pre-check on raw results that uses the same
 * heating-rate threshold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using TANotificationCenter;

using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
	public class KineticsConversionStep : PeakIntegrationStep
	{

		private KineticsConversionModel Model { get; set; }

		/// <summary>
		/// Columns are 0 time since the first point, 1 conversion, 2 unreacted fraction (1 minus
		/// conversion), 3 rate from the spline derivative and 4 temperature; addConversionZone
		/// copies them in that order.
		/// </summary>
		protected TAMatrix _convMat;
		private readonly AnalysisParameterHelper _paramHelper;
		/// <summary>
		/// True only when the last DoAnalysis passed the row-count and heating-rate checks and
		/// built _convMat; without it GenerateTheoreticalCurve adds no conversion curve.
		/// </summary>
		private bool _calcFlag = false;

		/// <summary>
		/// Threshold in temperature per minute; rates above its negative pass, so isothermal and
		/// heating data are accepted and cooling faster than 0.05 per minute is not.
		/// </summary>
		private const double _minHeatingRate = 0.05;

		private List<IAnalysisInputParametersForm> additionalInputParametersForms = null;


		public KineticsConversionStep(AnalysisModel model, AnalysisStepDefinition definition ) : base(model, definition)
        {
            Model = model as KineticsConversionModel;

            _paramHelper = new AnalysisParameterHelper(this);
        }

        #region forms

		public override List<IAnalysisInputParametersForm> AdditionalInputParametersForms
		{
			get
			{
				// Built once on first access and reused afterwards.
				if (additionalInputParametersForms == null)
				{
					additionalInputParametersForms = new List<IAnalysisInputParametersForm>();
					additionalInputParametersForms.Add(new KineticsConversionInputParametersForm(_model as KineticsConversionModel));
				}

				return additionalInputParametersForms;
			} 
		}

		public override Control InputLimitsForm
        {
            get { return inputLimitsForm ?? (inputLimitsForm = new PeakIntegrationLimitsForm(_model as PeakIntegrationModel)); }
            
        }

        #endregion

		protected override void DoAnalysis()
		{
			// do the peak integration first.
            base.DoAnalysis();
            _calcFlag = false;

            // The rate is the slope of column 3 (temperature) against column 2 (time), multiplied
            // by 60 to compare with _minHeatingRate. Example: a slope of -0.002 gives -0.12, which
            // fails the check and leaves _calcFlag false.
            if (matrix.RowCount > 3)
            {
                double heatingRate = calcHeatingRate() * 60.0;

                if (heatingRate > -_minHeatingRate)
                {
                    _calcFlag = true;

                    // Order matters: addConversionZone copies _convMat, which
                    // PrepareConversionZoneData has to fill first.
                    PrepareConversionZoneData();
                    addConversionZone();
                }
                else
                    _calcFlag = false;
            }
        }

		public override void GenerateTheoreticalCurve()
		{
			base.GenerateTheoreticalCurve();

			// gotta generate the theoretical curve

			if( _calcFlag ) {
                // calculate...
                double dXmin = GetEndPointX(0);
                // Endpoints 0 and 5 give the X span; dividing by 99 yields 100 evenly spaced
                // samples whose first and last fall exactly on the two endpoints.
                double dXmax = GetEndPointX(5);
                double dExp = (dXmax - dXmin) / 99.0;

                // Find the min of the starting/ending Y values and the max Y value:
                double dY1 = GetEndPointY(0);
                double dY2 = GetEndPointY(5);
                
				Scalar s = _paramHelper.FindOutputParameterScalar(AnalysisScalarIds.PeakMaxY);
				double dY3 = s.GetNumericValue();

                // The Y range runs from the lowest to the highest of the two endpoint Ys and the
                // peak maximum, so conversion 0 maps to dMin and conversion 1 to dMax.
                IList<double> lst = new List<double>() { dY1, dY2, dY3 };
                double dMin = lst.Min();
                double dMax = lst.Max();

                double dYcalc = dMax - dMin;

                AnalysisMatrixInputData matrixInputData = MatrixInputData;
                int count = matrixInputData.OutputData.Count;
                // The new 100x2 matrix is appended to the step's output data; count holds its
                // index from before the add.
                matrixInputData.OutputData.Add(new AnalysisMatrix(100, 2));
                AnalysisMatrix analysisMatrix = matrixInputData.OutputData[count++];

                double integralDataMax = integral.Max;
                double integralDataMin = integral.Min;
                // Keeps the sign of whichever extreme has the larger magnitude, so dividing by it
                // turns that extreme into exactly 1. Example: min -4 and max 1 give -4, and an
                // integral value of -2 becomes 0.5.
                double dMaxValUnsigned = Math.Abs(integralDataMax) > Math.Abs(integralDataMin) ? integralDataMax : integralDataMin;

                // Limited to the shorter of the integral and the data so both can be indexed on
                // each row.
                int pointCount = this.integral.Count < matrix.RowCount ? this.integral.Count : matrix.RowCount;                
				TAMatrix mat = new TAMatrix(pointCount, 2);
                for (int row = 0; row < pointCount; row++)
                {
                    mat[row, 0] = matrix[row, 2];
                    mat[row, 1] = integral[row] / dMaxValUnsigned;
                }

                double dXX1 = mat[0].Min;
                double dXX2 = mat[0].Max;
                double dExpXX = (dXX2 - dXX1) / 99.0;
                // Conversion is sampled over the data's own time range (column 0 of mat), while
                // the output X uses the endpoint range; row i of each is paired by position, not
                // by value.
                CubicSpline spline = new CubicSpline(mat, 0, 1);

        	    for (int row = 0; row < 100; row++)
				{
                    double dXX = dXX1 + (row * dExpXX);
                    double dConv = spline.Interpolate(dXX);
                    double dVal= dMin + (dConv * dYcalc);

                    analysisMatrix[row, 0] = dXmin + (row * dExp);
                    analysisMatrix[row, 1] = dVal;
                }
			}
		}

		private void PrepareConversionZoneData()
		{
			// Same signed-extreme normalization as in GenerateTheoreticalCurve, then adjusted
			// below by the conversion limits.
			int nDataLast = integral.Count-1;
			double dMaxVal = integral.Max;
			double dMinVal = integral.Min;

			double dMaxValUnsigned = Math.Abs(dMaxVal) > Math.Abs(dMinVal) ? dMaxVal : dMinVal;

			//Constants
			double dConvNorm = 1.0;
			// Defaults for modes other than FromMax and Enthalpy: conversion runs from 0 to 1 with
			// no rescaling.
			double dMinConv = 0.0;
			double dMaxConv = 1.0;

			// Copy the peak data to the reaction variables & normalize:

		    ConversionLimitMode nEnthapy = (ConversionLimitMode)_paramHelper.GetInputInt(AnalysisThermalVariableConstants.ConversionLimitType);

		    switch (nEnthapy)
		    {   // Max Limit:
		        case ConversionLimitMode.FromMax:
                    dMinConv = _paramHelper.GetInputDbl(AnalysisThermalVariableConstants.ReactionInitial);
		            dMaxConv = _paramHelper.GetInputDbl(AnalysisThermalVariableConstants.ReactionFinal);
		            
		            // Reversed limits are swapped so the span dConvNorm is never negative.
		            if (dMaxConv < dMinConv)
		            {
                        double dTemp = dMaxConv;
		                dMaxConv = dMinConv;
		                dMinConv = dTemp;
		            }
		        
                    // Example: initial 0.2 and final 0.9 give a span of 0.7; after the division
                    // below, the normalized integral is scaled by 0.7 and shifted by 0.2, so
                    // conversion runs from 0.2 to 0.9.
                    dConvNorm = dMaxConv - dMinConv;
		            break;

		        // Enthalpy Limit:
		        case ConversionLimitMode.Enthalpy:
		            double dEnthalpyRxn = _paramHelper.GetInputDbl(AnalysisThermalVariableConstants.ReactionEnthalpy);
                    
		            // Fraction of the full reaction enthalpy covered by the measured peak; a
		            // non-positive input falls back to 1. Example: 80 measured against 100 gives
		            // 0.8.
		            dConvNorm = dEnthalpyRxn > 0 ? EnthalpyNormalizedUnsigned / dEnthalpyRxn : 1;
                    
		            EnthalpyLimitMode nEnthalpyLimit = (EnthalpyLimitMode)((int)_paramHelper.GetInputDbl(AnalysisThermalVariableConstants.EnthalpyLimitType));
                    // RxnStart places the measured part at the end of the reaction (0.2 to 1.0 for
                    // a fraction of 0.8); otherwise it starts at 0 (0 to 0.8).
                    if (nEnthalpyLimit == EnthalpyLimitMode.RxnStart)
                    {
                        dMinConv = 1.0 - dConvNorm;
                        dMaxConv = 1.0;
                    }
                    else
                    {
                        dMinConv = 0.0;
                        dMaxConv = dConvNorm;
                    }

		            break;
		    }

		    // Dividing the normalizer by the span makes integral/dMaxValUnsigned equal to the span
		    // at the extreme, before dMinConv is added.
		    dMaxValUnsigned /= dConvNorm;

            // The conversion matrix has one row fewer than the integral; rows 0 through Count-2
            // are copied.
            int nRowCount = nDataLast;

			// Set appropriate limits:
            _convMat = new TAMatrix(nRowCount, 5);

            double dStartTime = matrix[0,2];

			// Set the variable data:
			for (int row = 0; row < nRowCount; row++)
			{
			    // Time is made relative to the first data point.
			    _convMat[row, 0] = matrix[row, 2]-dStartTime;
                _convMat[row, 1] = integral[row]/ dMaxValUnsigned + dMinConv;
                _convMat[row, 2] = 1.0 - _convMat[row, 1];
			    _convMat[row, 4] = matrix[row, 3];
			}

			// Now calculate the reaction rate:
            var cubicSpline = new CubicSpline(_convMat, 0, 1);
            var derivatives = cubicSpline.Derivatives;
            _convMat.CopyColumnFrom(3, derivatives);
		}

		private AnalysisThermalRampType handleRampType(ResultsMatrix rm)
		{
			// Auto decides between iso and ramp from the temperature-versus-time slope: a
			// magnitude below 1/1200 counts as isothermal, and 1/1200 times 60 is 0.05, the same
			// value as _minHeatingRate.
			ConvOutputMode outputType = Model.ConversionStepType;
			if(outputType == ConvOutputMode.Auto)
			{		
			    Statistics stat = new Statistics(matrix, 2, 3);
			    var slope = stat.Slope;
                if (Math.Abs(slope) < 1/1200.0)
					outputType = ConvOutputMode.IsoAvg;
			    else
			        outputType = ConvOutputMode.RampAvg;

			}


			// Each mode sets at most one of these; the other stays NaN and is still written out,
			// and the chosen one also stays NaN if its spline cannot be built.
			double ConversionTemp = double.NaN;
			double ConversionHeatingRate = double.NaN;

			switch (outputType)
			{
				case(ConvOutputMode.IsoAvg):
					// Average of column 3, the temperature.
					ConversionTemp = matrix[3].Average();
					break;

				case (ConvOutputMode.IsoConv):
					CubicSpline spline;
					// Built from the zone that addConversionZone has just filled; temperature is
					// interpolated at the model's reference conversion.
					if (analysisHelper.BuildInterpolateMatrix(rm,
						AnalysisThermalVariableConstants.ReactionConversion,
						Variables.VariableConstants.Temperature, out spline))
					{

						ConversionTemp = spline.Interpolate(Model.ReferenceConversion);
					}
					
					break;

				case (ConvOutputMode.RampAvg):
					// The raw slope, without the factor of 60 used in DoAnalysis and CanConvert.
					ConversionHeatingRate = calcHeatingRate();
					break;

				case (ConvOutputMode.RampConv):
					// ramp conversion
					CubicSpline spline2;
					// Finds the reaction time at the reference conversion, then reads the
					// temperature-versus-time spline of the step data at that time and keeps the
					// first value that Interpolate returns.
					if (analysisHelper.BuildInterpolateMatrix(rm,
						AnalysisThermalVariableConstants.ReactionConversion, 
						AnalysisThermalVariableConstants.ReactionTime, out spline2))
					{
						double ConversionTime = spline2.Interpolate(Model.ReferenceConversion);

						spline2 = new CubicSpline(matrix, 2, 3);
						double c, d;
						spline2.Interpolate(ConversionTime, out c, out d);

						ConversionHeatingRate = c;
					}
				break;
			}

			// Stored both on the model's output parameters and in the zone's scalar pool, so the
			// values go with the conversion zone.
			Model.ConversionHeatingRate = ConversionHeatingRate;
			Model.ConversionTemp = ConversionTemp;

			((SuperValue)rm.Zone.ScalarPool[_model.OutputParameters[KineticsConversionModel.IndConversionTemp].Scalar.Id]).SetValue(_model.OutputParameters[KineticsConversionModel.IndConversionTemp].Value);
			((SuperValue)rm.Zone.ScalarPool[_model.OutputParameters[KineticsConversionModel.IndConversionHeatingRate].Scalar.Id]).SetValue(_model.OutputParameters[KineticsConversionModel.IndConversionHeatingRate].Value);

			// Both iso modes label the zone ConversionIso; the ramp modes, including Auto resolved
			// to RampAvg, give ConversionRamp.
			return outputType == ConvOutputMode.IsoAvg || outputType == ConvOutputMode.IsoConv ? AnalysisThermalRampType.ConversionIso : AnalysisThermalRampType.ConversionRamp;
		}
		#region new zone handling

		private void addConversionZone()
		{
            IResultsFile fileRef = resultsZone.File;
			
			bool bNewZone = false;

		    // An existing zone related to this analysis is reused; otherwise a new analysis zone
		    // is added to the same file.
		    IResultsZone zone = FindRelatedAnalysisZone(fileRef);
		    if (zone == null)	// no related zone exists for this input zone & this analysis, create one
		    {
		        zone = fileRef.AddZone(ResultsHandler.InstrumentGeneral.ProcedureType.AnalysisThermal, CalroVex.Utils.MainApp.App.InBatchAnalysis);
		        bNewZone = true;
		    }

		    using (Transaction transaction = Transaction.On(zone))
            {

                (((IHasScalars)zone).ScalarPool[AnalysisScalarIds.RelatedAnalysis]).SetValue(_model.Id);
                zone.CanDelete = true;

                ResultsMatrix rm = zone.Matrix;

                // A reused zone keeps its variables but loses its old points, so the new rows
                // replace them instead of being appended.
                if (bNewZone == false)
                {
                    zone.Matrix.RemoveAllPoints();
                }

                // Variables are added only to a new zone; the indices below are looked up by name,
                // so the zone's column order does not matter.
                if (bNewZone)
                {
                    rm.AddVariable(AnalysisThermalVariableConstants.ReactionTime);
                    rm.AddVariable(AnalysisThermalVariableConstants.ReactionConversion);
                    rm.AddVariable(AnalysisThermalVariableConstants.ReactionUnreacted);
                    rm.AddVariable(AnalysisThermalVariableConstants.ReactionRate);
                    rm.AddVariable(Variables.VariableConstants.Temperature);
                }

                int indTime = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionTime);
                int indConv = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionConversion);
                int indUnreacted = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionUnreacted);
                int indRate = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionRate);
                int indTemp = rm.GetVariableIndex(Variables.VariableConstants.Temperature);

                // rr covers every row of _convMat, all of which PrepareConversionZoneData
                // fills.
                int rr = this._convMat.RowCount;
                rm.AddPoint(rr);
                rm.SetValues(indTime, 0, rr, _convMat[0].ToArray(), ResultsHandler.FromExperiment.No);
                rm.SetValues(indConv, 0, rr, _convMat[1].ToArray(), ResultsHandler.FromExperiment.No);
                rm.SetValues(indUnreacted, 0, rr, _convMat[2].ToArray(), ResultsHandler.FromExperiment.No);
                rm.SetValues(indRate, 0, rr, _convMat[3].ToArray(), ResultsHandler.FromExperiment.No);
                rm.SetValues(indTemp, 0, rr, _convMat[4].ToArray(), ResultsHandler.FromExperiment.No);

                // Has to follow the SetValues calls, because the conversion-based modes build
                // splines from this zone's data; the returned type then sets the zone's ramp type
                // and name.
                AnalysisThermalRampType nRampType = handleRampType(rm);

                zone.RampType = (int)nRampType;
                zone.Name = (string)analysisHelper.AnalysisThermalRampTypeString(nRampType);
        }
		}


		#endregion
		


		private double calcHeatingRate()
		{
		    var stat = new Statistics(matrix, 2, 3);
		    var slope = stat.Slope;
            return slope;
        }

		/// <summary>
		/// Static pre-check on raw results that uses the experiment time and temperature variables
		/// rather than a step's matrix.
		/// </summary>
		public static bool CanConvert(ResultsMatrix results, PointRangeCollection ranges)
		{
            if (results == null || ranges.Count == 0 || !results.ContainsVariable(VariableConstants.ExperimentTimeSeconds) || !results.ContainsVariable(VariableConstants.Temperature))
				return false;

			// get the first range
			int start = ranges[0].Start;
			int end = ranges[0].End;

			// A range whose start equals its end is taken to mean the whole data set.
			if(start == end)
			{
				start = 0;
				end = results.PointCount - 1;
			}

			TAMatrix mat;
			int nCount = end - start + 1;
			// Ranges with fewer than three points are rejected.
			if(nCount < 3)
				return false;
			
			mat = new TAMatrix(nCount, 2);
			for(int row = start; row <= end; row ++)
			{
				mat[row - start, 0] = results.GetDouble(VariableConstants.ExperimentTimeSeconds, row);
				mat[row - start, 1] = results.GetDouble(VariableConstants.Temperature, row);
			}

			// NaN rows are dropped before the fit; the per-second slope times 60 is checked
			// against the same threshold as DoAnalysis.
			mat.RemoveNaN();
			Statistics statistics = new Statistics(mat);
			double dHeatingRate = statistics.Slope;

            dHeatingRate *= 60.0;

			return dHeatingRate > -_minHeatingRate;
		}
	}
}
