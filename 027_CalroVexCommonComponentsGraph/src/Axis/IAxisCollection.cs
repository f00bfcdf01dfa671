/*
 * Indexed, countable, enumerable sequence of IAxis with no add or remove members;
 * CopyAvailableVariables takes a second collection as its destination.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface IAxisCollection : IEnumerable<IAxis>
    {
        int Count { get; }
        IAxis this[int index] { get; }
        void CopyAvailableVariables(IAxisCollection destinationAxes);
    }
}
