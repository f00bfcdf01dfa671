/*
 * Declares a contract for building VMB files for one instrument type, with a force flag.
 */
using History = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace CalroVex.Vmb.ToolFactory
{
    public interface IIslCodeTool
    {
        void BuildVMBFiles(History instrType, bool bForce);
    }
}
