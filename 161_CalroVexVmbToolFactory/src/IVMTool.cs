using System;

namespace CalroVex.Vmb.ToolFactory
{
    /// <summary>
    /// Every tool can be copied through ICloneable.Clone, which returns object and needs a cast.
    /// </summary>
    public interface IVMTool : ICloneable
    {
        /// <summary>
        /// what is the file name. what is the pseudo file name.
        /// This is used as a label on the tool icon
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// What is the image used to draw this Tool
        /// </summary>
        string ImageName { get; set; }

        /// <summary>
        /// Name of the tool
        /// </summary>
        string ToolName { get; set; }

        /// <summary>
        /// intended to be a brief description of the composition of the tool.
        /// </summary>
        string Summary { get;  }
    }
}
