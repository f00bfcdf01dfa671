/*
 * Adapts the thermal results calculator to one instrument type. It picks default graph axes from
 * the procedure and ramp type, and it derives two variables point by point from weight percent:
 * weight change percent, then moisture content from that. Each derived value is stored with
 * RegisterResult, and its method is added to ForwardCalculations.
 * PopulateInstrumentVariablesRequiredBy declares the chain MoistureContent → WeightChangePercent →
 * WeightPercent that these calculations read through.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.ThermalCommon.Legacy
{
    /// <summary>
    /// This class is to handle variable calculation for the instrument QSA.
    /// </summary>
    public sealed class ResultsMatrixCalculatorQSA : ResultsMatrixCalculatorThermal
    {
        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="matrix">parent matrix class</param>
        public ResultsMatrixCalculatorQSA(ResultsMatrix matrix)
            : base(matrix)
        {
        }
        #endregion Constructor

        #region Protected Methods
        /// <summary>
        /// Setting the default X-axis and Y-axis variables
        /// </summary>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // for text import - don't set zed 2 variable.
            if (_forTextImport)
            {
                // Text import keeps the base defaults and skips the procedure-specific axis sets
                // chosen below.
                return base.GetDefaultGraphVariables();
            }

            // ProcedureType and RampType are read right after this, so this check has to come
            // first.
            CheckProcedureAndRampTypeInitialized();

            var procedureType = ProcedureType;

            switch (procedureType)
            {
                case ProcedureType.TGAStandardProcedure:
                    {
                        // The cast only holds inside the TGA standard procedure. Any other ramp
                        // type leaves the switch through the break and gets the base defaults.
                        TGAStandardRampType tgaStandardRampType = (TGAStandardRampType)RampType;

                        if (tgaStandardRampType == TGAStandardRampType.Temperature ||
                            tgaStandardRampType == TGAStandardRampType.Periodic)
                        {
                            return GetDefaultsListForStandardType();
                        }
                    }
                    break;

                // Both sorption procedures share one axis set: humidity setting against weight
                // change percent.
                case ProcedureType.SorptionProcedure:
                    return GetDefaultsListForSorptionIsothermType();

                case ProcedureType.SorptionIsothermProcedure:
                    return GetDefaultsListForSorptionIsothermType();
            }
            return base.GetDefaultGraphVariables();
        }

        private GraphAxisDefaultsCollection GetDefaultsListForSorptionIsothermType()
        {
            GraphAxisDefaultsCollection variableXYZDefaults = new GraphAxisDefaultsCollection();

            variableXYZDefaults.AddVariable(0, ThermalVariableConstants.IdHumiditySetting_PercentRH);   //X-axis
            variableXYZDefaults.AddVariable(2, ThermalVariableConstants.WeightChangePercent); //Y-axis
            return variableXYZDefaults;
        }

        private GraphAxisDefaultsCollection GetDefaultsListForSorptionIsothermGas4Type()
        {
            GraphAxisDefaultsCollection variableXYZDefaults = new GraphAxisDefaultsCollection();

            variableXYZDefaults.AddVariable(0, ThermalVariableConstants.IdGas4Conc_percent);   //X-axis
            variableXYZDefaults.AddVariable(2, ThermalVariableConstants.WeightChangePercent); //Y-axis

            return variableXYZDefaults;
        }

        private GraphAxisDefaultsCollection GetDefaultsListForStandardType()
        {
            GraphAxisDefaultsCollection variableXYZDefaults = new GraphAxisDefaultsCollection();

            variableXYZDefaults.AddVariable(0, VariableConstants.ExperimentTimeSeconds);                            //X-axis
            variableXYZDefaults.AddVariable(2, ThermalVariableConstants.WeightPercent);                             //Y-axis
            // Only the standard set fills slot 3 (Z). The sorption sets fill just slots 0 and 2.
            variableXYZDefaults.AddVariable(3, ThermalVariableConstants.IdHumiditySetting_PercentRH);               //Z-axis
            return variableXYZDefaults;
        }

        /// <summary>
        /// This function controls how each instrument class to calculate the aumix variable.
        /// </summary>
        /// <param name="variableIndex">variable index</param>
        /// <param name="pointNumber">point number</param>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            // The column index is turned into a variable ID, so the branches below are chosen by
            // identity, not by position in the matrix.
            System.Guid variableID = base.Matrix.GetVariable(variableIndex);
            if (variableID == ThermalVariableConstants.WeightChangePercent)
            {
                CalcWeightChangePercent(variableIndex, pointNumber);
                // The current point is computed first. The method is then recorded under this
                // variable's ID so it can be reused for the remaining points.
                this.ForwardCalculations.Add(variableID, CalcWeightChangePercent);
            }
            else if (variableID == ThermalVariableConstants.MoistureContent)
            {
                CalcMoistureContent(variableIndex, pointNumber);
                this.ForwardCalculations.Add(variableID, CalcMoistureContent);
            }
            else
            {
                // Every variable except these two goes to the thermal base calculation.
                base.CalcValue(variableIndex, pointNumber);
            }
        }

        private void CalcMoistureContent(int variableIndex, int pointNumber)
        {
            // This reads the WeightChangePercent column for the same point, so that column must
            // already hold a value there. The dependency declared at 1429 records this.
            double weightChangePercent = this.Matrix.GetDouble(ThermalVariableConstants.WeightChangePercent, pointNumber);
            // Example: weight percent 103.5 gives weight change 3.5, which becomes 0.035 here.
            base.RegisterResult(variableIndex, pointNumber, weightChangePercent / 100d); // scale to Igor "Wt Frac"
        }

        private void CalcWeightChangePercent(int variableIndex, int pointNumber)
        {
            double weightPercent = this.Matrix.GetDouble(ThermalVariableConstants.WeightPercent, pointNumber);
            // The change is taken relative to 100 percent: 98.2 gives -1.8, so a loss is negative
            // and a gain is positive.
            base.RegisterResult(variableIndex, pointNumber, weightPercent - 100);
        }

        /// <summary>
        /// This fuction populate the list of variables which are required by the variables that this instrumnet
        /// can do the forward calculation. 
        /// This function just maps the dependency relations between the variables. 
        /// </summary>
        protected override void PopulateInstrumentVariablesRequiredBy()
        {
            // Each entry names the inputs a derived variable reads. Moisture content depends only
            // on weight change, which in turn depends on weight percent.
            base.PopulateVariablesRequiredBy(ThermalVariableConstants.WeightChangePercent, 
                new[] { ThermalVariableConstants.WeightPercent });
            base.PopulateVariablesRequiredBy(ThermalVariableConstants.MoistureContent, 
                new[] { ThermalVariableConstants.WeightChangePercent });
        }
        #endregion Protected Methods
    }
}
