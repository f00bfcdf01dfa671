/*
 * Exposes a FileTokenHelper through a read-only property.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IFileTokens
    {
        FileTokenHelper TokenHelper { get; }
    }
}
