/*
 * Extension methods run a delegate and, if it throws, rethrow the exception either wrapped in
 * VexingExceptionWrapperException or unchanged.
 */
using System;

namespace Exceptions;

public static class ExceptionsExtensions
{
    /// <inheritdoc cref="VexingExceptionWrapperException.WrapAndThrowAsVexingExceptionIfNecessary" />
    public static TResult InvokeAndWrapVexingExceptionIfNecessary<TResult>(this Func<TResult> execute, params Type[] vexingExceptionTypes)
    {
        try
        {
            return execute();
        }
        catch (Exception ex)
        {
            // Throws the wrapper when the exception's exact type is listed or no types were
            // passed; otherwise returns.
            VexingExceptionWrapperException.WrapAndThrowAsVexingExceptionIfNecessary(ex, vexingExceptionTypes);
            // Reached only without wrapping; rethrows the original, keeping its stack trace.
            throw;
        }
    }
    
    /// <inheritdoc cref="VexingExceptionWrapperException.WrapAndThrowAsVexingExceptionIfNecessary" />
    public static void InvokeAndWrapVexingExceptionIfNecessary(this Action execute, params Type[] vexingExceptionTypes)
    {
        try
        {
            execute();
        }
        catch (Exception ex)
        {
            VexingExceptionWrapperException.WrapAndThrowAsVexingExceptionIfNecessary(ex, vexingExceptionTypes);
            // Same as above: unwrapped exceptions propagate with their original stack trace.
            throw;
        }
    }
}
