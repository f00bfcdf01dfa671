using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// This class implements an analysis model for desmearing a signal
    /// </summary>
    public class DesmearModel : AnalysisModel
    {
        /// <summary>
        /// This is the window width
        /// </summary>
        public double Window
        {
            // The model keeps no settings of its own; both properties forward to the first step,
            // so Steps must already hold a DesmearStep before they are read or set, or the cast
            // yields null and the access throws.
            get { return (Steps[0] as DesmearStep).Window; }
            set { (Steps[0] as DesmearStep).Window = value; }
        }

        /// <summary>
        /// This is the time constant
        /// </summary>
        public double TimeConstant
        {
            get { return (Steps[0] as DesmearStep).TimeConstant; }
            set { (Steps[0] as DesmearStep).TimeConstant = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definition"></param>
        public DesmearModel(AnalysisModelDefinition definition) : base(definition) { }

        /// <summary>
        /// This function constructs the actual steps for the desmear
        /// </summary>
        /// <param name="stepDefinition"></param>
        /// <returns></returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            // Every step definition becomes a DesmearStep, which is what lets the Window and
            // TimeConstant properties cast Steps[0] to this type.
            return new DesmearStep(this, stepDefinition);
        }
    }

    /// <summary>
    /// This analysis step does the work for the DesmearModel
    /// </summary>
    public class DesmearStep : WizardStep
    {
        /// <summary>
        /// Holds the time column of the whole source zone, indexed by original point number; it
        /// stays null when that zone has no time variable, and DoAnalysis then does nothing.
        /// </summary>
        private TAMatrix _timeValues;

        /// <summary>
        /// The window width setting
        /// </summary>
        public double Window { get; set; }

        /// <summary>
        /// The time constant setting
        /// </summary>
        public double TimeConstant { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public DesmearStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) {}

        /// <summary>
        /// Do the actual analysis work
        /// </summary>
        protected override void DoAnalysis()
        {
            // Without the source time column no derivative against time can be taken, so the
            // output is left as the base step produced it.
            if (_timeValues == null) 
                return;

            // Column 1 of the working matrix holds the data variable; its id is reused so the
            // derivative and the unit conversion refer to the same variable.
            Guid calculatedDataVarGuid = MatrixInputData.Variables[1];

            AnalysisMatrix inputMatrix = matrix;
            int pointCount = inputMatrix.RowCount;
            TAMatrix timeMatrix = new TAMatrix(inputMatrix.RowCount, 2);
            timeMatrix.CopyColumnFrom(1, matrix.GetColumn(1));

            //Time must be original time so we have to get it from the source zone.
            for (int row = 0; row < pointCount; row++)
            {
                // The working matrix may be clipped, so row numbers differ from source point
                // numbers; for example row 0 may be source point 250, whose time is read from
                // _timeValues row 250.
                int pointNumber = MatrixInputData.InputDataPointNumbers[0][row];
                timeMatrix[row, 0] = _timeValues[pointNumber, 0];
            }

            //Put Time and Data into a temporary zone for the derivative step.
            IResultsZone tempZone = new ResultsZone();
            tempZone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            tempZone.Matrix.AddVariable(calculatedDataVarGuid);
            tempZone.Matrix.PointCount = pointCount;
            tempZone.Matrix.SetValues(0, 0, pointCount, timeMatrix.GetColumn(0).ToArray(), FromExperiment.Yes);
            tempZone.Matrix.SetValues(1, 0, pointCount, timeMatrix.GetColumn(1).ToArray(), FromExperiment.Yes);

            // Run the derivative calculation on Data vs Time
            DerivativeModel derivativeStep = AnalysisManager.Instance.Create(AnalysisModels.Derivative) as DerivativeModel;
            if (derivativeStep != null)
            {
                //This needs to be LS window calculation, as the SG window calculation has unusable results
                derivativeStep.DerivativeTechnique = DerivativeTechnique.LeastSquaresWindow;
                //We need to call a general calculation function and override the window circumstances
                derivativeStep.DerivativeType = DerivativeType.Derivative;
                // needs to be set to "X" so that the window calc is use as is (no multiplier)
                derivativeStep.WindowType = DerivativeAndSmoothingWindowType.X;

                // Window and TimeConstant are held in the internal time unit, while the derivative
                // works on display values, so both are converted with the same preferences to stay
                // in step.
                Variable timevar = VariablesManager.Instance.FindVariable(VariableConstants.ExperimentTimeSeconds);
                // We need to convert to display units because we manipulate the values in calculations
                derivativeStep.Window = timevar.ConvertToDisplay(Window, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null);
                // using the above conversion scheme, convert the timeconstant
                double timeconstant = timevar.ConvertToDisplay(TimeConstant, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null);

                IResultsZone dfdtZone;

                if (derivativeStep.Go(         tempZone.Matrix, 
                                               calculatedDataVarGuid,
                                               VariableConstants.ExperimentTimeSeconds,
                                               false, //ynat
                                               LogBase.Base10,
                                               false, //xnat
                                               LogBase.Base10,
                                               0, //iMode if this value is 0, it leaves the derivative at its scale-dependent value, while passing 1 will calculate the derivative with respect to a scale-independent normalized X axis value. Applies only when ynat itis false.
                                               (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, 
                                               out dfdtZone))
                {
                    //We just need to add that derivative onto our original value to get the final result.
                    double[] dfdt = dfdtZone.Matrix.GetDoubles(0, 0, pointCount, false);
                    // The derivative comes back in display units; each value is turned back into
                    // the data variable's stored unit so it can be added to the unconverted input
                    // values. If the variable is not found the values are used as they are.
                    Variable var = VariablesManager.Instance.FindVariable(calculatedDataVarGuid);
                    if (var != null)
                    {
                        for (int i = 0; i < pointCount; i++)
                        {
                            double value = dfdt[i];
                            value = var.ConvertFromDisplay(value, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null);
                            dfdt[i] = value;
                        }
                    }
                    //  f(t) = f(t) + tau *d/dt[f(t)]
                    for (int row = 0; row < pointCount; row++)
                    {
                        // Worked example: with a value of 2.0, a derivative of 0.5 per second and
                        // a time constant of 3 seconds, the output is 2.0 + 3 × 0.5 = 3.5.
                        double newVal = inputMatrix[row, 1] + timeconstant * dfdt[row];
                        outputMatrix[row, 1] = newVal;
                    }
                }

            }
        }

        /// <summary>
        /// Override PostAnalysis() to do any extra work
        /// </summary>
        protected override void PostAnalysis()
        {
            base.PostAnalysis();

            AnalysisMatrixInputData matrixInputData = MatrixInputData;
            IResultsZone resultsZone = matrixInputData.OutputZones[0];
            // Records, for each output row, which source point it came from, so later steps in a
            // chain can map rows back to the original data.
            resultsZone.Matrix.AddVariable(AnalysisVariableConstants.OriginalPointNumber);

            int pointCount = resultsZone.Matrix.PointCount;

            for (int row = 0; row < pointCount; row++)
            {
                resultsZone.Matrix.SetValue(AnalysisVariableConstants.OriginalPointNumber, row, matrixInputData.InputDataPointNumbers[0][row]);
            }
        }

        internal override bool SupportsLimitAdjust => false;

        protected override bool RequiresClipping => true;

        /// <summary>
        /// Custom step preparation is required here to obtain the original time axis values for time-dependent calculations.
        /// </summary>
        /// <param name="zone"></param>
        /// <param name="variables"></param>
        /// <returns></returns>
        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            // The time column is taken from the full zone here, before clipping, which is why
            // DoAnalysis can look up times by original point number.
            bool result = base.BespokeInitializationPrologue(zone, variables);

            if (result)
            {
                // Cleared on every initialization so a time column from an earlier zone is never
                // reused for a zone without one.
                _timeValues = null;
                if ( zone.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds) )
                {
                    _timeValues = new TAMatrix(zone.Matrix, new List<Guid>() { VariableConstants.ExperimentTimeSeconds });
                }
            }

            return result;
        }
    }

}
