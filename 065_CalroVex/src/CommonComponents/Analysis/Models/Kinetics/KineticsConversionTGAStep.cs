/*
 * Turns a TGA run's weight, time and temperature data into a kinetics conversion zone in the
 * results file. Initialization appends time and temperature columns to the step's working matrix,
 * or marks a missing one with -1. DoAnalysis then copies the chosen point range into a
 * TGAConvMatrix, which normalises weight and derives conversion and a smoothed rate.
 * PrepareConversionZoneData rescales conversion to the user's initial/final extent, and
 * addConversionZone writes the columns into a related TGAKinetics zone, creating that zone on
 * first use. If no range is found, the zone is emptied and both outputs become NaN.
 */
#region UsingDirectives


using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using Variables = CalroVex.CommonComponents.Variables;
using General = CalroVex.CommonComponents.General;
using ResultsHandler = CalroVex.CommonComponents.ResultsHandler;


#endregion

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class KineticsConversionTGAStep : WizardStep
    {
        private TGAConvMatrix _tgaMat;
        /// <summary>
        /// Working matrix with five columns (time, temperature, normalised weight, rate,
        /// conversion), built over one contiguous row range of the step matrix.
        /// </summary>
        internal class TGAConvMatrix : TAMatrix
        {
            /// <summary>
            /// These variable IDs are listed in the same order as the column constants below.
            /// </summary>
            internal List<Guid> ColumnGuidList =
                new List<Guid>() {   AnalysisThermalVariableConstants.ReactionTime,
                                    Variables.VariableConstants.Temperature,
                                    AnalysisThermalVariableConstants.ReactionUnreacted,
                                    AnalysisThermalVariableConstants.ReactionRate,
                                    AnalysisThermalVariableConstants.ReactionConversion    };
            internal const int iTimeInd = 0;
            internal const int iTempInd = 1;
            internal const int iWtInd = 2;
            internal const int idWtdtInd = 3;
            internal const int iConvInd = 4;

            /// <summary>
            /// The row count is iEnd - iStart + 1, so rows 40 to 120 give 81 rows, and the caller
            /// must pass iStart &lt;= iEnd.
            /// </summary>
            internal TGAConvMatrix(TAMatrix m, int tempIndex, int timeIndex, int iStart, int iEnd, double smoothWnd)
                : base((iEnd - iStart) + 1, 5)
            {
                // Weight is always read from column 1 of the source matrix.
                int iWt = 1;
                //wt loss data
                double t0 = m[iStart, timeIndex];//first time
                for (int irow = 0; irow < this.RowCount; irow++)
                {
                    // Time is shifted so that the first row of the range starts at zero.
                    this[irow, iTimeInd] = m[irow + iStart, timeIndex] - t0;
                    this[irow, iTempInd] = m[irow + iStart, tempIndex];
                    this[irow, iWtInd] = m[irow + iStart, iWt];//weight data
                }

                //now do preliminary conversion scale as 0 - 1
                double wlOld, wlNew, wlDiff;

                // The two values from GetRange are the 0 and 1 anchors of the weight scale.
                this.GetRange(iWtInd, out wlOld, out wlNew);//flip order to set up for conversion "onset"
                wlDiff = wlNew - wlOld;
                for (int irow = 0; irow < this.RowCount; irow++)
                {
                    // Each weight becomes (w - wlOld) / wlDiff. For example, with wlOld 10 and
                    // wlNew 4, a weight of 7 gives 0.5, and its conversion is 1 - 0.5 = 0.5.
                    this[irow, iWtInd] = (this[irow, iWtInd] - wlOld) / wlDiff;
                    this[irow, iConvInd] = 1 - this[irow, iWtInd];//to take into account the 0-->1 for dWt/dt
                }

                // The rate column holds the spline derivative of conversion with respect to time,
                // not of weight.
                CubicSpline cs = new CubicSpline(this, iTimeInd, iConvInd);
                TAVector v = cs.Derivatives;
                for (int irow = 0; irow < this.RowCount; irow++)
                {
                    this[irow, idWtdtInd] = v[irow];
                }

                // Smooths the rate column by FFT with the given window; DoAnalysis passes 10.
                FFTSmooth(idWtdtInd, smoothWnd);
            }
            internal AnalysisThermalRampType RampType
            {
                get
                {
                    // The run counts as isothermal when the slope times 60 is below 0.1. A slope
                    // of 0.001 gives 0.06, which is isothermal; a slope of 0.05 gives 3, which is
                    // a ramp.
                    double hr = calcHeatingRate() * 60;
                    if (hr < 0.1)
                        return AnalysisThermalRampType.TGAConversionIso;
                    return AnalysisThermalRampType.TGAConversionRamp;
                }
            }
            internal double calcHeatingRate()
            {
                // Returns the slope of the fitted line over the time and temperature columns, as
                // computed by Statistics.
                Statistics stat = new Statistics(this, iTimeInd, iTempInd);
                return stat.Slope;
            }
        }
        /// <summary>
        /// This is null when the model passed in is not a KineticsConversionTGAModel, since 'as'
        /// then yields null.
        /// </summary>
        private KineticsConversionTGAModel Model { get; set; }

        private readonly AnalysisParameterHelper _paramHelper;

        /// <summary>
        /// Target columns for the appended time and temperature data; -1 marks a variable as
        /// absent, which stops DoAnalysis from running.
        /// </summary>
        private int _timeIndex = 2;//if time is variable
        private int _tempIndex = 3;//if temp is variable

        public KineticsConversionTGAStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            Model = model as KineticsConversionTGAModel;
            _paramHelper = new AnalysisParameterHelper(this);
        }

        public override IAnalysisInputParametersForm InputParametersForm
        {
            get
            {
                // The form is created on first access and then cached in inputParametersForm.
                return inputParametersForm ??
                    (inputParametersForm = new KineticsConversionTGAInputParametersForms(_model as KineticsConversionTGAModel));
            }
        }

        protected override bool BespokeInitializationEpilogue()
        {
            bool result = base.BespokeInitializationEpilogue();

            if (result)
            {
                ResultsHandler.IResultsZone rZone = MatrixInputData.InputZone;
                //set up default parameters and concat (temp, time, and wt/wtMax) columns
                if (!_deserialized)
                {
                    _paramHelper.SetInput(AnalysisThermalScalarIds.ReactionInitial, (double)0.0);
                    _paramHelper.SetInput(AnalysisThermalScalarIds.ReactionFinal, (double)1.0);
                    //check to see if time variable exists
                    bool timeVar = rZone.Matrix.ContainsVariable(Variables.VariableConstants.ExperimentTimeSeconds);
                    if (timeVar)
                    {
                        // ColumnCount is increased before filling so that column _timeIndex
                        // exists. Each row's value is read at the experiment point that row came
                        // from.
                        matrix.ColumnCount++;
                        for (int ipt = 0; ipt < matrix.RowCount; ipt++)
                        {
                            int iExpPt = MatrixInputData.InputDataPointNumbers[0][ipt];
                            matrix[ipt, _timeIndex] = MatrixInputData.InputZone.Matrix.GetDouble(Variables.VariableConstants.ExperimentTimeSeconds, iExpPt);
                        }
                    }
                    else
                    {
                        // If time is missing, the temperature column lands in the slot time would
                        // have used.
                        _tempIndex = _timeIndex;
                        _timeIndex = -1;
                    }
                    //now do same but for temperature
                    bool tempVar = rZone.Matrix.ContainsVariable(Variables.VariableConstants.Temperature);
                    if (tempVar)
                    {
                        // This follows the same pattern as time, filling whichever index
                        // temperature was given above.
                        matrix.ColumnCount++;
                        for (int ipt = 0; ipt < matrix.RowCount; ipt++)
                        {
                            int iExpPt = MatrixInputData.InputDataPointNumbers[0][ipt];
                            matrix[ipt, _tempIndex] = MatrixInputData.InputZone.Matrix.GetDouble(Variables.VariableConstants.Temperature, iExpPt);
                        }
                    }
                    else
                    {
                        _tempIndex = -1;
                    }
                }
                else
                {
                    //set up time column if exists
                    if (!rZone.Matrix.ContainsVariable(Variables.VariableConstants.ExperimentTimeSeconds))
                    {
                        _timeIndex = -1;
                    }
                    //now do same but for temperature
                    if (!rZone.Matrix.ContainsVariable(Variables.VariableConstants.Temperature))
                    {
                        _tempIndex = -1;
                    }
                }
            }
            return result;
        }
        protected override void DoAnalysis()
        {
            // Analysis runs only when both the time and temperature columns exist; otherwise the
            // zone, the outputs and the model dump are all left untouched.
            if ((_timeIndex != -1) && (_tempIndex != -1))
            {
                int[] iRange = GetXIndexRange(0, 1, true);
                if (RangeFound(iRange))
                {
                    // The range may come back reversed, and TGAConvMatrix needs start <= end.
                    if (iRange[0] > iRange[1])
                    {
                        int itemp = iRange[0];
                        iRange[0] = iRange[1];
                        iRange[1] = itemp;
                    }
                    _tgaMat = new TGAConvMatrix(matrix, _tempIndex, _timeIndex, iRange[0], iRange[1], 10);
                    // Order matters here: conversion has to be rescaled to the extent before
                    // addConversionZone copies it into the zone.
                    PrepareConversionZoneData();
                    addConversionZone();
                    _paramHelper.SetOutput(AnalysisThermalScalarIds.ConversionHeatingRate, _tgaMat.calcHeatingRate());
                    // In this branch the conversion temperature output is always set to NaN.
                    _paramHelper.SetOutput(AnalysisThermalScalarIds.ConversionTemperature, (double)Double.NaN);
                }
                else
                {
                    // When no range is found, the zone loses its points but stays in the file, and
                    // both outputs are set to NaN.
                    ClearConversionZone();
                    _paramHelper.SetOutput(AnalysisThermalScalarIds.ConversionHeatingRate, (double)Double.NaN);
                    _paramHelper.SetOutput(AnalysisThermalScalarIds.ConversionTemperature, (double)Double.NaN);
                }
                analysisHelper.DumpModel(_model);
            }
        }

        public override void GenerateTheoreticalCurve()
        {
            SetOutputToSingleCentralPoint();
        }

        /// <summary>
        /// The input form's text is used as this step's title.
        /// </summary>
        public override bool UseInputParametersFormTextAsTitle
        {
            get
            {
                return true;
            }
        }

        private void ClearConversionZone()
        {
            ResultsHandler.IResultsFile rFil = MatrixInputData.InputZone.File;
            ResultsHandler.IResultsZone analZone = FindRelatedAnalysisZone(rFil);

            // If no related zone exists, nothing happens; otherwise the points are removed inside
            // a transaction on the zone.
            if (analZone != null)
            {
                using (General.Transaction.On(analZone))
                {
                    analZone.Matrix.RemoveAllPoints();
                }
            }
        }

        private void addConversionZone()
        {
            //find if zone already exists
            ResultsHandler.IResultsFile rFil = MatrixInputData.InputZone.File;
            bool doNeedTemplate = false;
            ResultsHandler.IResultsZone analZone = FindRelatedAnalysisZone(rFil);
            // Only a newly created zone gets columns, a ramp type and a name; an existing zone
            // keeps the ones it already has.
            if (analZone == null)
            {
                analZone = rFil.AddZone(ResultsHandler.InstrumentGeneral.ProcedureType.TGAKinetics);
                doNeedTemplate = true;
            }
            using (General.Transaction.On(analZone))
            {
                // Marks the zone with this model's Id as its related analysis and allows it to be
                // deleted.
                analZone.ScalarPool[AnalysisScalarIds.RelatedAnalysis].SetValue(_model.Id);
                analZone.CanDelete = true;

                ResultsHandler.ResultsMatrix m = analZone.Matrix;
                if (doNeedTemplate)
                {
                    //add columns
                    m.AddVariable(AnalysisThermalVariableConstants.ReactionTime);
                    m.AddVariable(AnalysisThermalVariableConstants.ReactionConversion);
                    m.AddVariable(AnalysisThermalVariableConstants.ReactionUnreacted);
                    m.AddVariable(AnalysisThermalVariableConstants.ReactionRate);
                    m.AddVariable(Variables.VariableConstants.Temperature);

                    AnalysisThermalRampType ramtyp = _tgaMat.RampType;
                    analZone.RampType = (int)ramtyp;
                    analZone.Name = analysisHelper.AnalysisThermalRampTypeString(ramtyp);
                }
                // Old points are dropped on every run. Columns are looked up by variable ID
                // because the zone's column order differs from TGAConvMatrix's order.
                m.RemoveAllPoints();
                int iTime = m.GetVariableIndex(AnalysisThermalVariableConstants.ReactionTime);
                int iConv = m.GetVariableIndex(AnalysisThermalVariableConstants.ReactionConversion);
                int iWt = m.GetVariableIndex(AnalysisThermalVariableConstants.ReactionUnreacted);
                int idWt = m.GetVariableIndex(AnalysisThermalVariableConstants.ReactionRate);
                int iTemp = m.GetVariableIndex(Variables.VariableConstants.Temperature);

                int iMaxRow = _tgaMat.RowCount - 1;
                // Nothing is written unless the working matrix has at least two rows.
                if (iMaxRow > 0)
                {
                    m.AddPoint(iMaxRow);
                    m.SetValues(iTime, 0, iMaxRow, _tgaMat[TGAConvMatrix.iTimeInd].ToArray(), ResultsHandler.FromExperiment.No);
                    m.SetValues(iTemp, 0, iMaxRow, _tgaMat[TGAConvMatrix.iTempInd].ToArray(), ResultsHandler.FromExperiment.No);
                    m.SetValues(iConv, 0, iMaxRow, _tgaMat[TGAConvMatrix.iConvInd].ToArray(), ResultsHandler.FromExperiment.No);
                    m.SetValues(iWt, 0, iMaxRow, _tgaMat[TGAConvMatrix.iWtInd].ToArray(), ResultsHandler.FromExperiment.No);
                    m.SetValues(idWt, 0, iMaxRow, _tgaMat[TGAConvMatrix.idWtdtInd].ToArray(), ResultsHandler.FromExperiment.No);
                }
            }
        }

        /// <summary>
        /// Maps the 0..1 conversion linearly onto the extent, swapping the limits if they were
        /// entered in reverse. For example, with limits 0.9 and 0.1, a conversion of 0.25 becomes
        /// 0.1 + 0.8 × 0.25 = 0.3.
        /// </summary>
        private void PrepareConversionZoneData()
        {
            int convLimitType = _paramHelper.GetInputInt(AnalysisThermalScalarIds.ConversionTGALimitType);
            double reactInit = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.ReactionInitial);
            double reactFin = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.ReactionFinal);
            if (reactInit > reactFin)
            {
                double dTemp = reactInit;
                reactInit = reactFin;
                reactFin = dTemp;
            }
            double range = reactFin - reactInit;
            for (int irow = 0; irow < _tgaMat.RowCount; irow++)
                _tgaMat[irow, TGAConvMatrix.iConvInd] = reactInit + (range * _tgaMat[irow, TGAConvMatrix.iConvInd]);
        }
    }
}
