using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> These constants identify Head Movement Status values </summary>
    [Flags]
    public enum HeadMovingState
    {
        /// <summary>
        /// This is a flags enum: Moving and TriosManual can both be set, so test each bit with
        /// HasFlag or a mask.
        /// </summary>
        None = 0,
        Moving = 1,
        TriosManual = 2,
        HeadMoving = Moving,
        HeadMovingUp = 4,
    }
}
