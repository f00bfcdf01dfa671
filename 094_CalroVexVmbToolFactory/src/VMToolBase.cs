/*
 * Provides a base VM tool holding a description, image name and tool name, with a copy constructor
 * used by Clone and a Summary built by an overridable hook.
 */
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.Vmb.ToolFactory
{
    public class VMToolBase : IVMTool
    {
        public VMToolBase()
        {
            ImageName = "NoTest";
            Description = "VMToolBase.Description";
        }

        /// <summary>
        /// Chains to the default constructor, then overwrites all three properties, so the copy
        /// keeps none of the defaults.
        /// </summary>
        public VMToolBase(VMToolBase t)
            : this()
        {
            Description = t.Description;
            ImageName = t.ImageName;
            ToolName = t.ToolName;
        }

        #region IVMTool Members

        public override string ToString()
        {
            var ret = string.Format("ToolName: <{0}> Icon: <{1}>", ToolName, ImageName);
            return ret;
        }

        public string Description { get; set; }

        public string ImageName { get; set; }

        public string ToolName { get; set; }

        public string Summary { get { return sanitizeStr(); } }

        /// <summary>
        /// Without an override, a subclass clone comes back as a plain VMToolBase.
        /// </summary>
        public virtual object Clone()
        {
            return new VMToolBase(this);
        }

        #endregion  IVMTool Members

        #region Private Sub Routines
        /// <summary>
        /// Appends one space to Description, so a null Description gives a single space.
        /// </summary>
        protected virtual string sanitizeStr()
        {
            return string.Format("{0} ", Description);
        }

        #endregion Private Sub Routines
    }
}
