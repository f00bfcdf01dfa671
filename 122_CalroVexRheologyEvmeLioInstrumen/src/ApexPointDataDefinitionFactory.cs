using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    /// Factory for creating APEX POINT DATA definition objects.
    /// </summary>
    public static class ApexPointDataDefinitionFactory
    {
        /// <summary>
        /// Creates the point data definition for the <paramref name="resultsMatrix"/>.
        /// 
        /// <para>Some checks are performed to ensure the available Point Data <b>Graph</b>s
        /// can be presented on the <paramref name="resultsMatrix"/>.</para>
        /// </summary>
        public static PointDataDefinition Create(ResultsMatrix resultsMatrix)
        {
            // Data Check 1: Ensure there is not null results matrix.
            // Data Check 2: Ensure there at least ESGElapsedTime variable.

            if (resultsMatrix == null || !resultsMatrix.ContainsVariable(ElectroForceVariableConstants.EsgElapsedTime))
            {
                // Without elapsed time there is no X axis, so no point data definition is
                // returned.
                return null;
            }

            PointDataGraphDefinition graphDef = PointDataGraphDefinition.GetXYPlotDefinition();

            graphDef.Name = "Experiment point data";
            graphDef.DoDisplayTicksY = true;
            graphDef.DoDisplayTicksX = true;
            graphDef.XVariable = ElectroForceVariableConstants.EsgElapsedTime;

            // If the main displacement channel is absent, the duplicate channel is used, so Y2
            // always has a variable even if neither is present.
            Guid y2VariableId = resultsMatrix.ContainsVariable(ElectroForceVariableConstants.DispCompChannel)
                ? ElectroForceVariableConstants.DispCompChannel
                : ElectroForceVariableConstants.DispCompChannelDupe;

            // Add variables - we want Load on Y1 and Displacement on Y2.
            graphDef.SetYVariables(0, new List<Guid>() { ElectroForceVariableConstants.LoadChannel });
            // Axis index 0 holds the load channel and axis index 1 the displacement channel.
            graphDef.SetYVariables(1, new List<Guid>() { y2VariableId });

            var pointDataDefinition = new PointDataDefinition()
            {
                AllowShowTable = true
            };

            pointDataDefinition.AddGraphDefinition(graphDef);
            // The table view is shown because AllowShowTable is set above.
            pointDataDefinition.AddTableDefinition(new PointDataTableDefinition());

            return pointDataDefinition;
        }
    }
}
