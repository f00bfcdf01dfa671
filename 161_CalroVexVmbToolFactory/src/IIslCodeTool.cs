/*
 * Declares a single contract for building VMB files per instrument type.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Vmb.ToolFactory
{
    public interface IIslCodeTool
    {
        void BuildVMBFiles(InstrumentType instrType, bool bForce);
    }
}
