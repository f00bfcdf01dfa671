using System;

namespace Exceptions;

/// <summary>
/// Static class containing reusable methods
/// </summary>
internal static class Functions
{
    /// <summary>
    /// Checks if the exception type is one that should be wrapped
    /// </summary>
    internal static bool CheckIfShouldWrapAsVexingException(Type[] vexingExceptionTypes, Type exceptionType)
    {
        //
        //   Wrap the exception only if no types were passed or its type is one of the passed types,
        //   and it is not already a VexingExceptionWrapperException.
        //
        return 
            (exceptionType != typeof(VexingExceptionWrapperException)) &&
            ((vexingExceptionTypes == null) ||
            (vexingExceptionTypes.Length == 0) ||
            (Array.IndexOf(vexingExceptionTypes, exceptionType) >= 0));
    }
}
