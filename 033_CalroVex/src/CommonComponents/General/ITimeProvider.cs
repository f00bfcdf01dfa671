/*
 * Source of the current local and UTC time and a millisecond count.
 */
using System;

namespace CalroVex.CommonComponents.General;

public interface ITimeProvider
{
    DateTime Now { get; }
    DateTime UtcNow { get; }
    long MilliSeconds { get; }
}
