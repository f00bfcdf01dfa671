/*
 * Exception for an unrecognised segment id, with either the given text or the id in decimal as its
 * message.
 */
using System;

namespace CalroVex.InstrumentMercury
{

    public class UnknownSegmentIdException: Exception
    {
        public UnknownSegmentIdException(string s)
            : base(s)
        {}

        public UnknownSegmentIdException(uint id)
            : base(string.Format("{0}", id)) { }
    }
}
