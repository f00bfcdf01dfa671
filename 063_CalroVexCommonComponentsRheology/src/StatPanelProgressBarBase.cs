using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Pop routines don't have their constructors called.  So we are responsible for implementing an Initialize member.
    /// </summary>
    public class StatPanelProgressBarBase : StatPanelBase
    {
        #region Statics
        #endregion

        #region Constructors
        /// <summary>
        /// Resets the bar to 0 percent so it starts empty.
        /// </summary>
        public StatPanelProgressBarBase(IStatusBarProgress theProgressBarIn)
        {
            TheProgressBar = theProgressBarIn;
            TheProgressBar.PercentComplete = 0;
        }
        #endregion

        #region Drawing Attributes/Properties
        #endregion

        #region Public Attributes/Properties
        /// <summary>
        /// This is the PROGRESSBARLABELPANEL.
        /// However, your status bar may differ. The important point
        /// is that this member should be assigned in your AssignLabels() routine.
        /// </summary>
        public IStatusBarProgress TheProgressBar { get; set; }
        #endregion

        #region Methods/Indexers
        #endregion
    }
}
