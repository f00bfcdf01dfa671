/*
 * Exception type that carries only a message and adds no members of its own.
 */
using System;

namespace CalroVex.CommonComponents.ElectroForceData.Blocks
{
    public class InvalidBlockException : Exception
    {
        public InvalidBlockException(string message)
            : base(message)
        {
        }
    }
}
