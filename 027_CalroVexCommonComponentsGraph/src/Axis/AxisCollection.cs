using System;
using System.Collections;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// This class is used to collate the Graph Axis into a Collection, ie. the X axis, the Y axis
    /// </summary>
    internal class AxisCollection : IAxisCollection
    {
        public AxisCollection(MainGraph mainGraph)
        {
            CheckParameter.ForNull(mainGraph, null);
            _axes = mainGraph.GetAxes();
            CheckParameter.ForNull(_axes, null);
        }

        /// <summary>
        /// This constructor only places the axes of the specified orientation into the collection.
        /// </summary>
        /// <param name="mainGraph">the main graph with which to return the axis collection.</param>
        /// <param name="orientation">the orientation to return the axis collection for.</param>
        public AxisCollection(MainGraph mainGraph, AxisOrientation orientation)
        {
            CheckParameter.ForNull(mainGraph, null);
            // Horizontal selects AxesX; any other orientation selects AxesY.
            _axes = orientation == AxisOrientation.Horizontal ? mainGraph.AxesX : mainGraph.AxesY;
            CheckParameter.ForNull(_axes, null);
        }

        /// <summary>
        /// This constructor places the specified axis in the collection.
        /// </summary>
        /// <param name="axis">The axis to place into this collection.</param>
        public AxisCollection(AxisDefinition axis)
        {
            CheckParameter.ForNull(axis, "The axis must not be null.");
            _axes = new AxisDefinition[] { axis };
        }

        #region IAxisCollection Members

        public int Count
        {
            get { return _axes.Length; }
        }

        public IAxis this[int index]
        {
            get
            {
                // Valid indexes run from 0 to Count - 1; anything else makes CheckParameter throw.
                CheckParameter.ForOutOfRange(index, 0, _axes.Length - 1, "The axis index is out of range");
                return _axes[index];
            }
        }

        public void CopyAvailableVariables(IAxisCollection destinationAxes)
        {
            CheckParameter.ForNull(destinationAxes, "The destination axes cannot be null.");

            //loop through the axes that we want to set the available variables for.
            foreach (IAxis destinationAxis in	 destinationAxes)
            {
                CheckParameter.ForNull(destinationAxis, null);
                CheckParameter.ForNull(destinationAxis.AvailableVariables, null);
                CheckParameter.ForNull(destinationAxis.AvailableVariables.Variables, null);
                // Each destination is emptied first, then filled from every source axis with the
                // same Horizontal and Index. A destination with no match ends up empty.
                destinationAxis.AvailableVariables.Variables.Clear();

                //loop round to copy those axis' available variables that match our own information.
                foreach (IAxis sourceAxis in this)
                {
                    CheckParameter.ForNull(sourceAxis, null);

                    if (destinationAxis.Horizontal == sourceAxis.Horizontal && destinationAxis.Index == sourceAxis.Index)
                    {
                        ElteVan.CopySettings(sourceAxis.AvailableVariables, destinationAxis.AvailableVariables,
                                                    GraphPartsToStore.All, null);
                    }
                }
            }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator<IAxis> GetEnumerator()
        {
            return new AxisEnumerator(_axes);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AxisEnumerator(_axes);
        }

        #endregion

        #region Implementation

        private readonly AxisDefinition[] _axes;

        #region AxisEnumerator

        /// <summary>
        /// Starts before the first axis, so Current is valid only after MoveNext has returned true.
        /// Past the end, MoveNext keeps returning false.
        /// </summary>
        private class AxisEnumerator : IEnumerator<IAxis>
        {
            public AxisEnumerator(AxisDefinition[] axes)
            {
                CheckParameter.ForNull(axes, null);
                _axisCollection = axes;
            }

            #region IEnumerator<IAxis> Members

            public IAxis Current
            {
                get
                {
                    CheckParameter.ForNull(_axisCollection, null);
                    CheckParameter.ForOutOfRange(_position, 0, _axisCollection.Length - 1);
                    return _axisCollection[_position];
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    CheckParameter.ForNull(_axisCollection, null);
                    CheckParameter.ForOutOfRange(_position, 0, _axisCollection.Length - 1);
                    return _axisCollection[_position];
                }
            }

            public bool MoveNext()
            {
                _position++;
                return (_position < _axisCollection.Length);
            }

            public void Reset()
            {
                _position = -1;
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Nothing is held that needs releasing.
            /// </summary>
            public void Dispose()
            {
                GC.SuppressFinalize(this);
            }

            #endregion

            private readonly AxisDefinition[] _axisCollection;
            private int _position = -1;
        }

        #endregion

        #endregion
    }
}
