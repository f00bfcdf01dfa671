/*
 * Exception that traces where it was created.
 */
using System;
using System.Diagnostics;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class SuperTartException : Exception
    {
        public SuperTartException()
        {
            // Frame 1 is the creating member, not this constructor.
            StackTrace thisMethod = new StackTrace(new StackFrame(1, true));
            Trace.WriteLine("SuperTartException throw at :" + thisMethod);
        }
    }
}
