/*
 * Memberless exception that MercuryFile.Take throws once its byte queue is completed and empty.
 */
using System;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    class NoMoreBytesException:Exception
    {
    }
}
