using System.Drawing;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Icons
{
    /// <summary>
    /// This should get all its properties through the CalroVex.Common.ResultsIcon.IStateIcons interface. 
    /// As a result, this class simply provides image content for the various application states,
    /// like calibrating, testing, or just editing an experiment
    /// </summary>
    public class EsgStateIcons : CalroVex.CommonComponents.ResultsIcon.IStateIcons
    {
        #region IStateIcons Members

        /// <summary>
        /// Inactive and Running share the chain icon, and Active and ActiveAndRunning share the
        /// syncing icon, so the running state alone never changes the image.
        /// </summary>
        public Image Inactive
        {
            get { return Properties.Resources.link_chain16; }
        }

        public Image Active
        {
            get { return Properties.Resources.syncingactive16; }
        }

        public Image Running
        {
            get { return Properties.Resources.link_chain16; }
        }

        public Image ActiveAndRunning
        {
            get { return Properties.Resources.syncingactive16; }
        }

        #endregion
    }
}
