/*
 * Disposable helper that refreshes real-time scalars, either forced (optionally visible only) or
 * only when required.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IRealTimeScalars : IDisposable
    {
        void ForceDataUpdate(bool visibleOnly);
        void ForceDataUpdate();
        void UpdateIfRequired();
    }
}
