/*
 * Exception whose message is only the id in decimal.
 */
using System;

namespace CalroVex.InstrumentMercury
{

    public class UnknownProcedureTypeException : Exception
    {
        public UnknownProcedureTypeException(int id) : base(string.Format("{0}", id))
        {}
    }
}
