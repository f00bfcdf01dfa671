using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Writes a long-format buffer where each variable is a column and each point a row.
    /// </summary>
    public interface IDataMatrixWriter
    {
        /// <summary>
        /// The number of points: rows in the long-format data buffer.
        /// </summary>
        int PointCount { get; }

        /// <summary>
        /// Adds one point to the buffer. Returns true if a point was added.
        /// </summary>
        bool AddPoint();

        /// <summary>
        /// Adds one or more points to the buffer. Returns true if the points were added.
        /// </summary>
        bool AddPoint(int count);

        /// <summary>
        /// Sets the value for the specified point number and variable index.
        /// </summary>
        void SetValue(int variableIndex, int pointNumber, double value);

        /// <summary>
        /// Sets an array of values in a single operation for speed.
        /// Good method if you know how many values you need to set and
        /// already have them in an array.
        /// </summary>
        void SetValues(int variableIndex, int startPointNumber, int count, double[] values);

        /// <summary>
        /// Gets the column number for a given variable name.
        /// </summary>
        int GetVariableIndex(Guid variable);

        /// <summary>
        /// Removes a data variable (column) from the long format data buffer.
        /// </summary>
        void RemoveVariable(Guid variable);
    }
}
