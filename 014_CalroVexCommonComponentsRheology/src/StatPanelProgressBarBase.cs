using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
    /// <summary>
    /// Status panel that carries a progress bar
    /// </summary>
    public class StatPanelProgressBarBase : StatPanelBase
    {
        /// <summary>
        /// The progress bar shown by this panel
        /// </summary>
        public IStatusBarProgress TheProgressBar { get; set; }

        public StatPanelProgressBarBase(IStatusBarProgress theProgressBarIn)
        {
            // The progress bar must not be null; it is reset to 0 percent at once.
            TheProgressBar = theProgressBarIn;
            TheProgressBar.PercentComplete = 0d;
        }
    }
}
