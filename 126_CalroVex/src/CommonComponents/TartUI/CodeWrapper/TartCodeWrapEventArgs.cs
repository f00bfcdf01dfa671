using System;

namespace CalroVex.CommonComponents.TartUI.G3.CodeWrapper
{
    /// <summary>
    /// Carries one TartCodeUpdateType that is fixed when the object is built.
    /// </summary>
    public class TartCodeWrapEventArgs:EventArgs
    {
        private readonly TartCodeUpdateType updateType;
        public TartCodeUpdateType UpdateType
        {
            get { return updateType; }
        }

        public TartCodeWrapEventArgs(TartCodeUpdateType updateType)
        {
            this.updateType = updateType;
        }
    }
}
