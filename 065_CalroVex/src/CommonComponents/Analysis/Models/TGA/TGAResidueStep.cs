/*
 * Reads the data at a single cursor position on a weight curve and reports the residue weight and
 * percentage there. BespokeInitializationEpilogue makes sure the time, temperature, weight and
 * weight-percent columns exist and records the column indices that DoAnalysis later uses, so it
 * must run first. DoAnalysis takes the matrix row at the cursor, linearly interpolates x, y, time
 * and temperature toward the cursor position, derives the weight figures and stores everything
 * through the parameter helper. GenerateTheoreticalCurve and AddLimitCurves then draw a single
 * marker point at the cursor. The cursor properties control when the user may see and move it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
#pragma warning disable 659

namespace CalroVex.CommonComponents.Analysis.Models.TGA
{
    /// <summary>
    /// Weight Change WizardSteps
    /// </summary>
    public class TGAResidueStep: WizardStep
    {
        /// <summary>
        /// Reads and writes output scalars by id; the Weight and WeightPercent properties read back
        /// what DoAnalysis stored.
        /// </summary>
        private readonly AnalysisParameterHelper _paramHelper;

        #region Public Members

        #region Public Properties
        
        public double Weight { get { return _paramHelper.GetOutputDbl(AnalysisScalarIds.WtChng_Residue); } }
        public double WeightPercent { get { return _paramHelper.GetOutputDbl(AnalysisScalarIds.WtChng_ResiduePercent); }  }

        #endregion

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public TGAResidueStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            _paramHelper = new AnalysisParameterHelper(this);
        }

        /// <summary>
        /// Returns false if base initialisation fails, if time and temperature cannot be added for
        /// a step that was not deserialized, or if the weight columns cannot be found or added.
        /// Deserialized steps skip the time and temperature check.
        /// </summary>
        protected override bool BespokeInitializationEpilogue()
        {
            var success = base.BespokeInitializationEpilogue();
            var inputZone = MatrixInputData.InputZone;
            if (success && inputZone != null)
            {
                if (!_deserialized)
                {
                    if (!CheckForAndAddTimeAndTemperature())
                        success = false;
                }
                if (success)
                    success = CheckForAndAddWeightAndWeightPercent(out _weightColumn, out _weightPercentColumn, false);
            }

            return success;
        }
        #region Private & Protected Members

        #region Constant Variables.


        /// <summary>
        /// Fixed matrix columns for time and temperature, read in DoAnalysis; columns 0 and 1 hold
        /// the plotted x and y.
        /// </summary>
        protected const int TimeColumn = 2;
        protected const int TemperatureColumn = 3;
        internal const int WeightOutputIndex = 6;
        internal const int WeightPercentOutputIndex = 7;

        #region Script Ids.

        static private Guid WeightPercentId = new Guid("c0b36bba-eefd-47ab-935c-906a39544545");
        static private Guid WeightAPercentId = new Guid("721F53F7-E018-4A7B-A0BF-F3BB515236CF");
        static private Guid WeightBPercentId = new Guid("0FE0FF4D-533C-4F73-B24F-E50A0FD16BA7");
        static private Guid WeightPercentBuoyancyId = new Guid("ebcc6130-47a2-44da-bddc-43bcf5ac7b0a");
        static private Guid WeightPercentBuoyancyAndVolumeId = new Guid("9B6AE38F-8433-422B-825C-20A02FBDFBD6");

        static private Guid WeightId = new Guid("dfa25aa2-994f-4a55-a124-ee48d589d382");
        static private Guid WeightAId = new Guid("cfd0bf9d-0f0e-44b9-84fb-0c8ae1f07a4b");
        static private Guid WeightBId = new Guid("6958a058-32ac-4534-b451-b6e93453f6e1");
        static private Guid WeightBuoyancyId = new Guid("60450db4-dd8d-4d19-80ea-624549685636");
        static private Guid WeightBuoyancyAndVolumeId = new Guid("3EDD8FEB-C8DE-4405-9C41-FA29945D8CA5");

        #endregion

        #endregion
        /// <summary>
        /// Indices of the weight and weight-percent columns; they stay −1 until the epilogue fills
        /// them.
        /// </summary>
        protected int _weightColumn = -1;
        protected int _weightPercentColumn = -1;

        #endregion

        protected override void DoAnalysis()
        {
            // xValue is the cursor position and xIndex the row the cursor sits on. The row values
            // are read first and interpolated only if the row's x differs from xValue.
            var xValue = GetEndPointX(0);

            //get current index state
            var xIndex = GetXIndex(0);

            //fetch current record
            var x = matrix[xIndex, 0];
            var y = matrix[xIndex, 1];
            var time = matrix[xIndex, TimeColumn];
            var temperature = matrix[xIndex, TemperatureColumn];
            var weightChange = matrix[xIndex, _weightColumn];
            var weightPercent = matrix[xIndex, _weightPercentColumn];
            // weightEnd is the remainder of 100 percent. weightEndPercent scales the weight by 100
            // over its percent, and weightChangePercent is that total less the weight. A weight of
            // 2.5 at 25 percent gives 10, 7.5 and a weightEnd of 75; a weight percent near zero
            // gives NaN for both derived values.
            var weightEnd = 100.0 - weightPercent;

            var weightEndPercent = weightPercent.NotZeroish() ? ((100 * weightChange) / weightPercent) : double.NaN;
            var weightChangePercent = weightEndPercent - weightChange;
            
            Trace.WriteLine("time: " + time.ToString() + " temperature: " + temperature.ToString());
            Trace.WriteLine("weightChange: " + weightChange.ToString() + " weightChangePercent: " + weightPercent.ToString() + " weightEnd: " + weightEnd.ToString());

            //check for interpolation
            if (Math.Abs(x - xValue) > 1e-20 && matrix.RowCount > 1)
            {
                int prevColumn;
                // Row 0 uses row 1 and the last row uses the one before it. Otherwise the next row
                // is used when the cursor lies between this row and the next, else the previous
                // row.
                if (xIndex == 0)
                    prevColumn = xIndex + 1;
                else if (xIndex == (matrix.RowCount - 1))
                    prevColumn = xIndex - 1;
                else
                {
                    var nextX = matrix[xIndex + 1, 0];
                    prevColumn = ((x >= xValue && nextX <= xValue) || (x <= xValue && nextX >= xValue)) ? xIndex + 1 : xIndex - 1;
                }

                //compute prevx
                var prevx = matrix[prevColumn, 0];

                // Skipped when the neighbour has the same x, which would divide by zero. With x =
                // 10, neighbour 12 and cursor 11, the ratio is 0.5, so y, time and temperature
                // move halfway; the weight columns are not interpolated.
                if (Math.Abs(prevx - x) > 1e-20)
                {
                    //compute ratio
                    var ratio = (xValue - x) / (prevx - x);

                    //interpolate
                    x = xValue;
                    y += (matrix[prevColumn, 1] - y) * ratio;
                    time += (matrix[prevColumn, TimeColumn] - time) * ratio;
                    temperature += (matrix[prevColumn, TemperatureColumn] - temperature) * ratio;
                }
            }
            setDefaultVisibiliy();

            //set outputs
            _paramHelper.SetOutput(AnalysisScalarIds.CurveX, x);
            _paramHelper.SetOutput(AnalysisScalarIds.CurveY, y);
            _paramHelper.SetOutput(AnalysisScalarIds.CurveTime, time);
            _paramHelper.SetOutput(AnalysisScalarIds.CurveTemperature, temperature);
            _paramHelper.SetOutput(AnalysisScalarIds.WtChng_WeightCurr, weightChange);
            _paramHelper.SetOutput(AnalysisScalarIds.WtChng_WeightPercentCurr, weightPercent);

            // The residue outputs take the raw row weight values, which the Weight and
            // WeightPercent properties return.
            _paramHelper.SetOutput(AnalysisScalarIds.WtChng_Residue, weightChange);
            _paramHelper.SetOutput(AnalysisScalarIds.WtChng_ResiduePercent, weightPercent);
            _paramHelper.SetOutput(AnalysisScalarIds.WtChng_WeightChange, weightChangePercent);
            _paramHelper.SetOutput(AnalysisScalarIds.WtChng_WeightPercentChange, weightEnd);
        }

        public override void GenerateTheoreticalCurve()
        {
            // The theoretical curve is a single point at the stored cursor x and y.
            outputMatrix.RowCount = 1; 
            outputMatrix[0, 0] = _paramHelper.GetOutputDbl(AnalysisScalarIds.CurveX); 
            outputMatrix[0, 1] = _paramHelper.GetOutputDbl(AnalysisScalarIds.CurveY);
        }

        #region Overrides
        #region Properties
        /// <summary>
        ///  Returns list of indices of cursor parameters that should be visible on the instrument
        /// </summary>
        public override List<int> XCursorParametersVisible
        {
            get
            {
                var result = new List<int>();
                // Cursor 0 is hidden while data is being selected.
                if (State != AnalysisStepState.SelectingData) result.Add(0);
                return result;
            } 
        }
		  
		  /// <summary>
		  /// Returns a list of indices of cursor parameters that should be enabled in the UI
		  /// </summary>
		  public override List<int> XCursorParametersEnabled
		  {
			  get
			  {
				  var result = new List<int>();
				  // The cursor can be moved only after selection and before the step finishes.
				  if (State != AnalysisStepState.SelectingData && State != AnalysisStepState.Finished)
					  result.Add(0);
				  return result;
			  }
		  }

		  /// <summary>
        ///  Returns number of cursor parameters for this step
        /// </summary>
        public override int XCursorCount { get { return 1; } }

		  /// <summary>
        ///  Returns number of labels for this step
        /// </summary>
        internal override int LabelCount { get { return 1; } }

		  /// <summary>
        ///  Returns user interactive form for editing start / end cursor values for this step
        /// </summary>
        /// 
        public override Control InputLimitsForm
        {
            // Created on first access and cached for later calls.
            get { return inputLimitsForm ?? (inputLimitsForm = new SingleCursorLimitsForm(_model)); }
        }

       
        #endregion

        /// <summary>
        /// Creates User Interface elements that describe output parameters for this step
        /// </summary>
        protected override void CreateLimitParameterLabelVisibility()
        {
        }

        /// <summary>
        /// Add User Interface elements that describe output parameters for this step
        /// </summary>
        protected override void AddLimitCurves()
        {
            // create structure if required
            AnalysisMatrixInputData temp = MatrixInputData;

            int curveCount = 1;
            // Output curve 1 holds the cursor marker; a one-row, two-column matrix is added when
            // OutputData has no more than one entry.
            if (temp.OutputData.Count <= curveCount)
                temp.OutputData.Add(new AnalysisMatrix(1, 2));

            // Row 0 of the marker receives the cursor's end-point x and y.
            AnalysisMatrix newData = temp.OutputData[curveCount++];
            //add a new curve indicating limit position
            newData[0, 0] = GetEndPointX(0);
            newData[0, 1] = GetEndPointY(0);
        }
        #endregion
        private void setDefaultVisibiliy()
        {
            // Only writes a trace line with the model name and id; no visibility is changed.
            Trace.WriteLine("setDefaultVisibiliy(): " + _model.Name + " id: " + _model.Id.ToString());
        }
    }    
}
