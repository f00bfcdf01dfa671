/*
 * Contract for building a binary op image, mapping names to integers from a given op list, saving
 * ops to a file, and reporting errors.
 */
using System.Collections.Generic;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    internal interface IRunProxyLinker
    {
        BinOpList BuildScriptImage();

        Dictionary<string, int> BuildLinkerTable(BinOpList ops);

        void SaveBinOps(BinOpList ops, string fileName);

        bool HasErrors { get; }
    }
}
