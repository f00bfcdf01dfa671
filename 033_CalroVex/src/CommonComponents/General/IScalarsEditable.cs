/*
 * Checks per-Guid edit permission, and checks a value's range, giving an error message.
 */
using System;

namespace CalroVex.CommonComponents.General;

public interface IScalarsEditable
{
    bool IsScalarEditable(Guid id, int viewType);
    bool IsValueInRange(Guid id, double value, out string errorMessage);
}
