/*
 * Keeps a head alignment position with its validity and date; callers can reset it, read and store
 * it, or move back to it.
 */
using System;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface IArMotorControlHeadAlignment
    {
        int HeadAlignmentPosition { get; set; }
        bool IsHeadAlignmentPositionValid { get; }
        DateTime HeadAlignmentDate { get; }
        void ResetHeadAlignmentPosition();
        ActualCommsError ReadAndStoreHeadAlignmentPosition();
        ActualCommsError GoToHeadAlignmentPosition();
    }
}
