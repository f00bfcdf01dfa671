using System;

namespace Exceptions;

public sealed class VexingExceptionWrapperException : Exception
{
    public VexingExceptionWrapperException(Exception vexingException)
        : base("Vexing exception thrown", vexingException)
    {
    }
    
    /// <summary>
    /// Wraps the given exception as a VexingExceptionWrapperException if it is one of the given types,
    /// and then throws it
    /// </summary>
    public static void WrapAndThrowAsVexingExceptionIfNecessary(Exception exception, params Type[] vexingExceptionTypes)
    {
        // Matching uses the exact runtime type, so a subclass of a listed type is not wrapped. An
        // empty or null type list wraps everything except an existing wrapper.
        if (Functions.CheckIfShouldWrapAsVexingException(vexingExceptionTypes, exception.GetType()))
        {
            throw new VexingExceptionWrapperException(exception);
        }
    }

    /// <summary>
    /// Wraps the given exception as a VexingExceptionWrapperException if it is of the given type
    /// </summary>
    public static Exception WrapExceptionIfNecessary(Exception exception, params Type[] vexingExceptionTypes)
    {
        var exceptionType = exception.GetType();

        // Returns rather than throws, so the caller decides how to raise it; an existing wrapper
        // comes back unchanged.
        if (Functions.CheckIfShouldWrapAsVexingException(vexingExceptionTypes, exceptionType))
        {
            return new VexingExceptionWrapperException(exception);
        }
        
        return exception;
    }
}
