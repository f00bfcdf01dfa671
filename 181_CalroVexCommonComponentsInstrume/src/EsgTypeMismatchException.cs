/*
 * Exception that carries only a message, passing it to the base Exception.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class EsgTypeMismatchException : Exception
    {
        public EsgTypeMismatchException( string message )
            : base(message)
        {
        }
    }
}
