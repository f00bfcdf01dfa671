/*
 * Returns the selected point data with an IInstrumentPointData out value, gives the selected point
 * number, and raises a SelectedPointChanged event.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHasPointData
    {
        AttachmentList GetSelectedPointData(out IInstrumentPointData instrument);

        int GetSelectedPointNumber(); // With respect to LastPointData.

        event EventHandler<SelectedPointEventArgs> SelectedPointChanged;
    }
}
