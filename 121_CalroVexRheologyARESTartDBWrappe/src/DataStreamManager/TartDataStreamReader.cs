using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    /// <summary>
    /// Defines the possible remote file states.
    /// </summary>
    public enum RemoteFileState
    {
        /// <summary>
        /// None deduced, open it.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Idle, Reading and Closed are ordered between Unknown and Error, so new states need fresh
        /// values rather than reusing numbers.
        /// </summary>
        Idle    = 1,
        /// <summary>
        /// Means pointer is not correct.
        /// </summary>
        Open    = 2,
        Reading = 3,
        Closed  = 4,
        Error   = 5,
        ClosedAndZoneFinished = 6,
        Deleted = 7,
    }

    /// <summary>
    /// The Data channel.
    /// </summary>
    public enum DataChannel
    {
        /// <summary>
        /// Starts at 1, so a default zero DataChannel is not a defined channel.
        /// </summary>
        One = 1,
        Two = 2,
        /// <summary>
        /// Other names of the two channels: A and Primary are One, B and Secondary are Two.
        /// </summary>
        A = One,
        B = Two,
        Primary = One,
        Secondary = Two
    }
}
