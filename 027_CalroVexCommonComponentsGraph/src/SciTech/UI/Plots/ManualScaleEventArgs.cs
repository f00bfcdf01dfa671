using System;

namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
    /// <summary>
    /// Names the end of the scale that the user is scaling by hand.
    /// </summary>
    public class ManualScaleEventArgs : EventArgs
    {
        private readonly ScaleEnd _scaleEnd;

        public ManualScaleEventArgs(ScaleEnd scaleEnd)
        {
            _scaleEnd = scaleEnd;
        }

        public ScaleEnd ScaleEnd
        {
            get { return _scaleEnd; }
        }
    }
}
