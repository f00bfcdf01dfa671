/*
 * Supplies extra header text and per-record values appended to each collected line.
 */
using System.Collections.Generic;

namespace CalroVex.Rheology.AR.ArTransientExtended
{
    public interface IExtendedSignalsProvider
    {
        string GetHeader();
        IEnumerable<double> GetSignalsRecord();
    }
}
