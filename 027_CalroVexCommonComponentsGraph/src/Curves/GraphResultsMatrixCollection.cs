namespace CalroVex.CommonComponents.Graph.Curves
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.ResultsHandler;

    /// <summary>
    /// The graph's wrappers of the results matrices it plots, one for each results matrix, in
    /// the order they were added. Removing a wrapper leaves it undisposed, since the removed
    /// events still hand it out; Dispose disposes those still held.
    /// </summary>
    internal class GraphResultsMatrixCollection : IDisposable
    {
        private readonly MainGraph _mainGraph;
        private readonly List<GraphResultsMatrix> _items = new List<GraphResultsMatrix>();

        public GraphResultsMatrixCollection(MainGraph mainGraph)
        {
            _mainGraph = mainGraph;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public GraphResultsMatrix this[int index]
        {
            get { return _items[index]; }
        }

        public IEnumerator<GraphResultsMatrix> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Wraps the results matrix for the graph and returns the wrapper's index.
        /// </summary>
        public int Add(ResultsMatrix resultsMatrix, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType,
            string specialCurveName, IPlottingDataSource plottingDataSource = null)
        {
            _items.Add(new GraphResultsMatrix(resultsMatrix, selectionType, moveType, specialCurveName, _mainGraph, plottingDataSource));
            return _items.Count - 1;
        }

        public bool Contains(ResultsMatrix resultsMatrix)
        {
            return IndexOf(resultsMatrix) >= 0;
        }

        /// <summary>
        /// The index of the wrapper of the results matrix, -1 when there is none.
        /// </summary>
        public int IndexOf(ResultsMatrix resultsMatrix)
        {
            return _items.FindIndex(item => item.OriginalResultsMatrix == resultsMatrix);
        }

        public int IndexOf(GraphResultsMatrix graphResultsMatrix)
        {
            return _items.IndexOf(graphResultsMatrix);
        }

        public GraphResultsMatrix Find(ResultsMatrix resultsMatrix)
        {
            int index = IndexOf(resultsMatrix);
            return index >= 0 ? _items[index] : null;
        }

        /// <summary>
        /// The wrapper whose active or original results matrix has the id, null when none has.
        /// </summary>
        public GraphResultsMatrix Find(Guid resultsMatrixId)
        {
            return _items.Find(item => item.MatrixId == resultsMatrixId ||
                (item.OriginalResultsMatrix != null && item.OriginalResultsMatrix.Id == resultsMatrixId));
        }

        public void Remove(ResultsMatrix resultsMatrix)
        {
            int index = IndexOf(resultsMatrix);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public void Dispose()
        {
            foreach (GraphResultsMatrix item in _items)
            {
                item.Dispose();
            }
            _items.Clear();
        }
    }
}
