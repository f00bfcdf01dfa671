using System;

namespace CalroVex.CommonComponents.TartUI.G3.CodeWrapper
{
    /// <summary>
    /// Event data that carries which code type was updated.
    /// </summary>
    public class codeWrapEventArgs : EventArgs
    {
        readonly CodeType updateType;

        public CodeType UpdateType
        {
            get { return updateType; }
        }

        public codeWrapEventArgs(CodeType t)
        {
            updateType = t;
        }
    }
}
