/*
 * Defines the descriptive members every VM tool exposes: a description, an image name, a tool name
 * and a read-only summary.
 */
using System;
using System.ComponentModel;

namespace CalroVex.Vmb.ToolFactory
{
    public interface IVMTool
    {
        String Description { get; set; }
        String ImageName { get; set; }
        string ToolName { get; set; }
        string Summary { get; }
    }
}
