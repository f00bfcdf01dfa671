using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentRAD
{
    public class ResultsMatrixCalculatorRAD : ResultsMatrixCalculator
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ResultsMatrixCalculatorRAD(ResultsMatrix matrix)
            :base(matrix)
        {
        }
        
        protected override void DoInitializeCalculations()
        {
        }
        
        protected override List<Guid> GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            List<Guid> standardFundamentals = new List<Guid>();
            storageTypes = new List<ValueStorageType>();

            // Every matrix column is treated as a standard fundamental, with storage types kept in
            // the same order so both lists line up by index.
            for (int i = 0; i < this.Matrix.VariableCount; i++)
            {
                storageTypes.Add(this.Matrix.GetColumnStorageType(i));
                standardFundamentals.Add(this.Matrix.GetVariable(i));
                
            }

            return standardFundamentals;
        }
        
        protected override List<Guid> GetExtendedFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            // No extended fundamentals are provided; storage types is still assigned because an
            // out parameter must be set.
            List<Guid> extendedFundamentals = new List<Guid>();
            storageTypes = new List<ValueStorageType>();
            return extendedFundamentals;
        }

        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            GraphAxisDefaultsCollection graphVars = new GraphAxisDefaultsCollection();
            // Column 0 is the default graph variable and column 1 the Y1 axis, so the matrix needs
            // at least two variables or these lookups fail.
            graphVars.AddVariable(GraphAxisDefaultsCollection.X1, this.Matrix.GetVariable(0));
            graphVars.AddVariable(GraphAxisDefaultsCollection.Y1, this.Matrix.GetVariable(1));
            // Y2 is only set when a third column exists, leaving two-column matrices with a single
            // Y axis.
            if (this.Matrix.VariableCount > 2)
            {
                graphVars.AddVariable(GraphAxisDefaultsCollection.Y2, this.Matrix.GetVariable(2));
            }

            return graphVars;
        }
        
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            // The spreadsheet shows every matrix column in matrix order.
            return this.Matrix.GetVariables();
        }

        /// <summary>
        /// Gets the IDs of the avaliable graph legend variables
        /// </summary>
        public override List<Guid> AvailableGraphLegendIds
        {
            get
            {
                // A new list is built on each access, so callers changing it never affect later
                // results.
                List<Guid> graphLegendIds = new List<Guid>();
                // Manually add file name to end of list.
                graphLegendIds.Add(ScalarIds.GraphLegendFileName);
                return graphLegendIds;
            }
        }

        /// <summary>
        /// Gets the value for the specified variable ID at the specified point number. The value is of type double and is always in SI units; no unit conversions are made.
        /// </summary>
        /// <param name="variableIndex">The index of the variable to return a value for.</param>
        /// <param name="pointNumber">The point number within the specified index to return a value for.</param>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
        }
        /// <summary>
        /// Determines the best calculations to use to calculate the specified results file variable for the specified point number based on the available variable ID's in this results matrix.
        /// </summary>
        /// <param name="variableId">The variable ID to calculate.</param>
        /// <param name="pointNumber">The point number of the results file to calculate the value for.</param>
        protected override void CalcFromValue(Guid variableId, int pointNumber)
        {
        }

        protected override void PopulateVariableMaps()
        {
            // Maps are cleared first so a repeated populate does not keep entries from an earlier
            // call.
            this.ClearVariableMaps();

            base.PopulateVariableMaps();
        }
    }
}
