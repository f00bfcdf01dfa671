/*
 * Immutable event data pairing a current file length with a previous one, both set once in the
 * constructor.
 */
using System;

namespace CalroVex.ThermalGeneral
{
    public class RunningResultsEventArgs : EventArgs
    {
        public RunningResultsEventArgs(Int64 fileLength, Int64 previousFileLength)
        {
            FileLength = fileLength;
            PreviousFileLength = previousFileLength;
        }

        public Int64 FileLength { private set; get; }
        public Int64 PreviousFileLength { private set; get; }
    }
}
