/*
 * Contract for loading a results file from a file name, with a fast-serialization log passed
 * alongside.
 */
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public interface IELFResultsLoader
    {
        IResultsFile LoadFile(string fileName, IFastSerializationLog log);
    }
}
