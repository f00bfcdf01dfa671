using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Provides classification of variables within a WinTest file matrix.
    /// </summary>
    public class WinTestFileMatrixCalculator : ResultsMatrixCalculator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WinTestFileMatrixCalculator"/> class.
        /// </summary>
        /// <param name="matrix">A source <see cref="ResultsMatrix"/>.</param>
        public WinTestFileMatrixCalculator(ResultsMatrix matrix) :
            base(matrix)
        {
        }

        /// <summary>
        /// Returns true if the supplied variable is a standard variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <returns>True if standard variable, else false.</returns>
        public override bool IsStandardVariable(System.Guid variable)
        {
            // Cycles counts are treated as standard variables in WinTest, because cycle counts
            // form the X Axis for plotting

            var v = VariablesManager.Instance.FindVariable(variable);
            // Non-time variables are always standard. A time variable counts only when its unit
            // type is the cycle count unit, so it can serve as the X axis.
            return (v != null) &&
                   (v.Type != CommonComponents.Variables.VariableType.Time
                    || v.UnitType.Id == WinTestIds.CycleCountUnitTypeId);
        }

        /// <summary>
        /// Returns the defaults axis variables from this results matrix.
        /// </summary>
        /// <returns>
        /// A <see cref="GraphAxisDefaultsCollection"/> storing the default variables for this results matrix.
        /// </returns>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // ProcedureType and RampType must be initialised before they are read below.
            CheckProcedureAndRampTypeInitialized();

            // This calculator handles only WinTest matrices. Any other procedure type is rejected
            // rather than given defaults.
            if (ProcedureType != ProcedureType.WinTest)
            {
                throw new EsgTypeMismatchException(
                    string.Format(
                        "{0}: procedure type mismatch. Expected {1}, received {2}.",
                        nameof(WinTestFileMatrixCalculator),
                        ProcedureType.WinTest,
                        ProcedureType));
            }

            // Ramp types 1, 2, 3 and 5 share the plain layout and 4 uses the peak/valley layout.
            // Any other value throws, so a new ramp type must be added here.
            switch (RampType)
            {
                case 1:
                case 2:
                case 3:
                case 5:
                {
                    return GenerateDefaultVariables();
                }
                case 4:
                {
                    return GenerateDefaultPeakValleyVariables();
                }
                default:
                {
                    throw new EsgTypeMismatchException(
                        string.Format(
                            "{0}: ramp type mismatch: received {1}.",
                            nameof(WinTestFileMatrixCalculator),
                            RampType));
                }
            }
        }

        /// <summary>
        /// Generates the default variables collection.
        /// </summary>
        /// <returns>Mapping for default variables.</returns>
        private GraphAxisDefaultsCollection GenerateDefaultVariables()
        {
            var variables = new GraphAxisDefaultsCollection();

            // Elapsed time is always the X axis whatever the matrix holds.
            AddX1Variable(variables, ElectroForceVariableConstants.EsgElapsedTime);

            int variableCount = Matrix.VariableCount;

            // Matrix column 0 is never used for a Y axis. With three or more variables, columns 1
            // and 2 feed Y1 and Y2 and any further columns get no default axis.
            if (variableCount >= 3)
            {
                AddY1Variable(variables, Matrix.GetVariable(1));
                AddY2Variable(variables, Matrix.GetVariable(2));
            }
            else if (variableCount == 2)
            {
                // With exactly two variables only Y1 is set. With exactly one variable no Y axis
                // is added at all.
                AddY1Variable(variables, Matrix.GetVariable(1));
            }
            else if (variableCount < 1)
            {
                // An empty matrix falls back to the standard load and displacement channels.
                AddY1Variable(variables, ElectroForceVariableConstants.LoadChannel);
                AddY2Variable(variables, ElectroForceVariableConstants.DispChannel);
            }

            return variables;
        }

        /// <summary>
        /// Generates the default peak, valley variable collection.
        /// </summary>
        /// <returns>Mapping for default variables.</returns>
        private GraphAxisDefaultsCollection GenerateDefaultPeakValleyVariables()
        {
            var variables = new GraphAxisDefaultsCollection();

            AddX1Variable(variables, ElectroForceVariableConstants.EsgElapsedTime);

            int variableCount = Matrix.VariableCount;

            // Each axis takes a valley/peak pair. With five or more variables, columns 1 and 2 go
            // to Y1 and columns 3 and 4 to Y2.
            if (variableCount >= 5)
            {
                AddY1Variable(variables, Matrix.GetVariable(1));
                AddY1Variable(variables, Matrix.GetVariable(2));
                AddY2Variable(variables, Matrix.GetVariable(3));
                AddY2Variable(variables, Matrix.GetVariable(4));
            }
            else if (variableCount >= 3)
            {
                // With three or four variables only the first pair is plotted on Y1. With one or
                // two nothing is added.
                AddY1Variable(variables, Matrix.GetVariable(1));
                AddY1Variable(variables, Matrix.GetVariable(2));
            }
            else if (variableCount < 1)
            {
                // An empty matrix falls back to displacement valley/peak on Y1 and load
                // valley/peak on Y2.
                AddY1Variable(variables, ElectroForceVariableConstants.DispChannelValley);
                AddY1Variable(variables, ElectroForceVariableConstants.DispChannelPeak);
                AddY2Variable(variables, ElectroForceVariableConstants.LoadChannelValley);
                AddY2Variable(variables, ElectroForceVariableConstants.LoadChannelPeak);
            }

            return variables;
        }
    }
}
