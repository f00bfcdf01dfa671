/*
 * Plain IVMTool implementation holding three settable strings, with Summary and ToString derived
 * from them and cloning done through the copy constructor.
 */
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
        /// Runs the default constructor first, then overwrites its defaults with the three values
        /// from t.
        /// </summary>
        public VMToolBase(VMToolBase t) : this()
        {
            Description = t.Description;
            ImageName = t.ImageName;
            ToolName = t.ToolName;
        }

        public override string ToString()
        {
            string s = string.Format(
                @"ToolName: <{0}> Icon: <{1}>",
                ToolName,
                ImageName
            );

            return s;
        }

        public string Description { get; set; }

        public string ImageName { get; set; }

        public string ToolName { get; set; }

        public string Summary => sanitizeStr();

        #region ICloneable Members

        public virtual object Clone()
        {
            return new VMToolBase(this);
        }

        #endregion

        /// <summary>
        /// Summary calls this virtual method; the base returns Description plus a trailing space,
        /// so "Scope" becomes "Scope ".
        /// </summary>
        protected virtual string sanitizeStr()
        {
            return string.Format("{0} ", Description);
        }
    }
}
