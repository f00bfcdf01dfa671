/*
 * Wraps an IResultsMatrix so that MatrixDataAppender can write through the narrow
 * IDataMatrixWriter interface. Each member forwards directly to the matrix, and writes carry the
 * FromExperiment.True flag.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    /// Adapts an <see cref="IResultsMatrix"/> so that
    /// it satisfies the narrow <see cref="IDataMatrixWriter"/> contract expected by
    /// <see cref="MatrixDataAppender"/>.
    /// </summary>
    internal sealed class MatrixWriterAdapter : IDataMatrixWriter
    {
        private readonly CalroVex.CommonComponents.ResultsHandler.IResultsMatrix _matrix;

        public MatrixWriterAdapter(CalroVex.CommonComponents.ResultsHandler.IResultsMatrix matrix)
        {
            // A null matrix fails at construction rather than on the first forwarded call.
            _matrix = matrix ?? throw new ArgumentNullException(nameof(matrix));
        }

        public int PointCount => _matrix.PointCount;

        public bool AddPoint() => _matrix.AddPoint();

        public bool AddPoint(int count) => _matrix.AddPoint(count);

        public void SetValue(int variableIndex, int pointNumber, double value)
        {
            // Every single-value write is flagged FromExperiment.True.
            _matrix.SetValue(variableIndex, pointNumber, value,
                CalroVex.CommonComponents.ResultsHandler.FromExperiment.True);
        }

        public void SetValues(int variableIndex, int startPointNumber, int count, double[] values)
        {
            // Block writes carry the same FromExperiment.True flag as single values, passing count
            // values starting at startPointNumber.
            _matrix.SetValues(variableIndex, startPointNumber, count,
                values, CalroVex.CommonComponents.ResultsHandler.FromExperiment.True);
        }

        public int GetVariableIndex(Guid variable) => _matrix.GetVariableIndex(variable);

        public void RemoveVariable(Guid variable) => _matrix.RemoveVariable(variable);
    }
}
