/*
 * An exception whose message is the text of a fast-serialization log, so a failed read or write
 * can be raised with its full log.
 */
using System;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    public class FastSerializationException : Exception
    {
        public FastSerializationException(IFastSerializationLog log)
            : base(log.ToString())
        {
        }
    }
}
