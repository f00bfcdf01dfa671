using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public static class ApexDataHandler
    {
        /// <summary>
        /// Appends data to the results matrix.
        /// <para>
        /// <para>After the data has been added, displacement correction will be set for Zero Gap procedures.</para>
        /// </para>
        /// </summary>
        /// <param name="matrix">The results matrix</param>
        /// <param name="data">The incoming data</param>
        /// <remarks>
        /// Column ordering is delegated to <see cref="MatrixDataAppender"/>.
        /// </remarks>
        public static void AppendDataToMatrix(IResultsMatrix matrix, Ls1Data data,
            System.Collections.Generic.Dictionary<string, int> channelNameToVariableIndex,
            System.Collections.Generic.Dictionary<string, Guid> moverNameToVariableId)
        {
            // The append and the displacement correction run in one transaction on the matrix.
            using (Transaction.On(matrix))
            {
                bool success = MatrixDataAppender.AppendFullData(
                    new MatrixWriterAdapter(matrix), data,
                    channelNameToVariableIndex, moverNameToVariableId);

                // Add additional data (after data added to the core variables).
                if (success)
                {
                    SetGeometryDisplacementZeroIfAppropriate(matrix);
                }
            }
        }

        /// <summary>
        /// For zero-gap ramps only, sets the geometry correction so the displacement at point 0
        /// counts as zero.
        /// </summary>
        internal static void SetGeometryDisplacementZeroIfAppropriate(IResultsMatrix matrix)
        {
            // If we are doing a zero gap ramp...
            if ((matrix.Zone.ProcedureType == ProcedureType.Ramp &&
                    matrix.Zone.RampType == RampType.ZeroGap))
            {
                IElectroForceGeometry geometryBase = matrix.Zone.File.Geometry as IElectroForceGeometry;

                if (geometryBase != null)
                {
                    // Get the displacement.
                    geometryBase.DisplacementZeroCorrection = -matrix.GetDouble(ElectroForceVariableConstants.DispChannel, 0);
                }
            }
        }
    }
}
