/*
 * Exposes an activity's title and text, plus a Completed event carrying
 * ActivityCompletedEventArgs.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IActivityStatus
    {
        string Title { get; }
        string Text { get; }
        event EventHandler<ActivityCompletedEventArgs> Completed;
    }
}
