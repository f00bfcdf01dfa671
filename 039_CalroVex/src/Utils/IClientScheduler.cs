/*
 * Registers idle-time callbacks with a priority and minimum interval; removal takes the same
 * handler.
 */
using System;

namespace CalroVex.Utils
{
    public interface IClientScheduler
    {
        void AddClientForIdleProcessing(int priority, TimeSpan minCallTime, EventHandler idle);
        void RemoveClientForIdleProcessing(EventHandler idle);
    }
}
