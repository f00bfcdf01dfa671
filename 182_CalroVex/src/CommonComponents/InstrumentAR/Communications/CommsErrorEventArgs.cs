/*
 * Carries the ActualCommsError that caused a communications failure as event data; the reason is
 * fixed at construction.
 */
using System;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Communications
{
    public class CommsErrorEventArgs : EventArgs
    {
        public CommsErrorEventArgs(ActualCommsError failReason)
        {
            FailReason = failReason;
        }

        public ActualCommsError FailReason { get; private set; }
    }
}
