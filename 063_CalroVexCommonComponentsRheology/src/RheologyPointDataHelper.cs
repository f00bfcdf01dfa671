using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Contains static helper methods that ease the creation of common PointData definitions used by
    /// TRIOS Rheology data types.
    /// </summary>
    public static class RheologyPointDataHelper
    {
        /// <summary>
        /// Tries to add a <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.PointDataGraphDefinition"/> that plots a
        /// given white list of waveform variables. If there are waveforms in the ResultsMatrix, it will also add a
        /// <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.PointDataTableDefinition"/> that
        /// displays these same waveforms.
        /// </summary>
        /// <param name="dataDefinition"></param>
        /// <param name="variables">
        /// Array of waveform variables to plot, in order. At most 4 of these will be plotted at once, and only the first 4
        /// variables given will be plotted. If fewer than four are listed, they will be ordered at the bottom left.
        /// </param>
        /// <param name="name">The name of this plot.</param>
        /// <param name="resultsMatrix">The ResultsMatrix containing all the data. This is checked for existing columns before
        /// allowing plots and tables of the data.</param>
        public static void AddWaveformGraphDefinition(
            PointDataDefinition dataDefinition,
            Guid[] variables,
            string name,
            ResultsMatrix resultsMatrix)
        {
            PointDataGraphDefinition graphDefinition = PointDataGraphDefinition.GetWaveFormDefinition();
            PointDataTableDefinition tableDefinition = new PointDataTableDefinition();

            // The X axis is fixed to the shared waveform X variable, whatever is in the list.
            graphDefinition.XVariable = RheologyVariableConstants.WaveformX;

            int index = 0;
            bool addIt = true;

            foreach (Guid variable in variables)
            {
                if (resultsMatrix.ContainsVariable(variable))
                {
                    // The graph has four Y slots, indexed 0 to 3. Later present variables still go
                    // into the table but are not plotted.
                    if (index < 4)
                    {
                        List<Guid> yvariables = new List<Guid>() {variable};
                        graphDefinition.SetYVariables(index, yvariables);
                    }
                    tableDefinition.Variables.Add(variable);
                    // The index counts only variables that are present, so missing ones leave no
                    // gap in the slots.
                    ++index;
                }
                else
                {
                    // A single missing variable cancels both the graph and the table. The loop
                    // keeps going, so the index still counts the rest.
                    addIt = false;
                }
            }

            if (addIt)
            {
                graphDefinition.Name = name;
                dataDefinition.AddGraphDefinition(graphDefinition);
                dataDefinition.AddTableDefinition(tableDefinition);
            }
        }

        /// <summary>
        /// Adds a <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.PointDataGraphDefinition"/> that plots all waveforms on one axis.
        /// Also adds a <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.PointDataTableDefinition"/> that includes all waveforms but hides the
        /// X axis.
        /// </summary>
        /// <param name="dataDefinition"></param>
        /// <param name="name"></param>
        public static void AddWaveformGraphDefinition(
            PointDataDefinition dataDefinition,
            string name)
        {
            PointDataGraphDefinition graphDefinition = PointDataGraphDefinition.GetWaveFormDefinition();
            PointDataTableDefinition tableDefinition = new PointDataTableDefinition();

            // The table hides the X column because it only holds the shared sample axis, not
            // measured data.
            tableDefinition.VariablesToHide.Add(RheologyVariableConstants.WaveformX);

            graphDefinition.Name = name;
            dataDefinition.AddGraphDefinition(graphDefinition);
            dataDefinition.AddTableDefinition(tableDefinition);
        }

        /// <summary>
        /// Tries to add a <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.PointDataGraphDefinition"/> that plots a given white list
        /// of Lissajous variables. Also tries to add a <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.PointDataTableDefinition"/>
        /// that contains the instantaneous variables.
        /// </summary>
        public static void AddLissajousGraphDefinition(
            PointDataDefinition dataDefinition,
            Guid[] graphVariables,
            Guid[] tableVariables,
            string name,
            ResultsMatrix resultsMatrix)
        {
            PointDataGraphDefinition graphDefinition = PointDataGraphDefinition.GetLissajousPlotDefinition();
            PointDataTableDefinition tableDefinition = new PointDataTableDefinition();

            int index = 0;
            bool addIt = true;
            bool isFirst = true;

            foreach (Guid variable in graphVariables)
            {
                if (resultsMatrix.ContainsVariable(variable))
                {
                    // The first present variable becomes X, and each later one takes the next Y
                    // slot starting at 0. If the first entry is missing, the next present one
                    // becomes X.
                    if (isFirst)
                    {
                        graphDefinition.XVariable = variable;
                        isFirst = false;
                    }
                    else
                    {
                        List<Guid> yvariables = new List<Guid>() { variable };
                        graphDefinition.SetYVariables(index, yvariables);
                        ++index;
                    }
                }
                else
                {
                    addIt = false;
                }
            }

            // Table variables are added without checking the matrix, but the table is only added
            // when every graph variable is present.
            foreach (Guid variable in tableVariables)
            {
                tableDefinition.Variables.Add(variable);
            }

            if (addIt)
            {
                graphDefinition.Name = name;
                dataDefinition.AddGraphDefinition(graphDefinition);
                dataDefinition.AddTableDefinition(tableDefinition);
            }
        }

        /// <summary>
        /// Returns a <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.PointDataDefinition"/> object with a graph and a table set to
        /// the given variables with <paramref name="variables"/>[0] as the X variable.
        /// </summary>
        public static PointDataDefinition GetXYDataDefinition(
            Guid pointDataId,
            Guid[] variables)
        {
            // A null array fails here, so the null check below never fails, and the foreach near
            // the end can rely on a non-null array.
            CheckParameter.ForNull(variables, null);

            PointDataDefinition pointDataDefinition = new PointDataDefinition();
            pointDataDefinition.PointDataType = pointDataId;
            // The table is built and added but is not offered for display by default.
            pointDataDefinition.AllowShowTable = false;

            PointDataGraphDefinition graphDefinition = PointDataGraphDefinition.GetXYPlotDefinition();

            // An empty array gives no graph but still adds an empty table.
            if (variables != null && variables.Length > 0)
            {
                graphDefinition.XVariable = variables[0];

                for (int i = 1; i < variables.Length; ++i)
                {
                    List<Guid> yVariables = new List<Guid>() { variables[i] };
                    // Y slots are shifted down by one because element 0 is the X variable. For
                    // example, {x, a, b} puts a in slot 0 and b in slot 1.
                    graphDefinition.SetYVariables(i - 1, yVariables);
                }

                pointDataDefinition.AddGraphDefinition(graphDefinition);
            }

            PointDataTableDefinition tableDefinition = new PointDataTableDefinition();

            // X is listed in the table too, so the table columns are every variable in order.
            foreach (Guid variableId in variables)
            {
                tableDefinition.Variables.Add(variableId);
            }

            pointDataDefinition.AddTableDefinition(tableDefinition);

            // Delayed update is switched on only after the graph and table have been attached.
            pointDataDefinition.UseDelayedUpdate = true;

            return pointDataDefinition;
        }
    }
}
