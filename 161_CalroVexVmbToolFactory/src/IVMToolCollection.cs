/*
 * A tool that is itself a list of tools, supporting removal.
 */
using System.Collections.Generic;

namespace CalroVex.Vmb.ToolFactory
{
    public interface IVMToolCollection : IVMTool
    {
        List<IVMTool> Tools { get; }

        bool Remove(IVMTool t);
    }
}
