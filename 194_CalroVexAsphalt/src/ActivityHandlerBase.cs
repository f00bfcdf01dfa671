using System;
using System.Windows.Forms;
using static CalroVex.Misc.CustomControls.AsphaltLabView;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// The base class for an activity handler.
    /// This class provides some default virtual implementations to ease the coding of the non-abstract methods and properties of the class.
    /// </summary>
    public abstract class ActivityHandlerBase : AsphaltBase, AsphaltAdd.IAsphaltActivityHandler
    {
        #region Abstract Members

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// An activity is considered running when something is being actuated, such as moving to a step position.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsRunning { get; }

        /// <summary>
        /// Gets the activity panel.
        /// </summary>
        /// <returns>The activity panel.</returns>
        public abstract Control GetActivityPanel();

        #endregion

        #region Virtual Members (that have a defined implementation)

        /// <summary>
        /// Gets the state of the lab view display.
        /// </summary>
        /// <value>The state of the lab view display.</value>
        public virtual ViewState LabViewState { get { return ViewState.Hidden; } }

        /// <summary>
        /// Gets a value indicating whether the total time should be displayed.
        /// </summary>
        /// <value>A value indicating whether the total time should be displayed.</value>
        public virtual bool DoShowTime { get { return false; } }

        /// <summary>
        /// Gets the total time.
        /// </summary>
        /// <value>The total time in seconds.</value>
        public virtual int TotalTime { get { return 0; } }

        /// <summary>
        /// Gets the remaining time.
        /// </summary>
        /// <value>The remaining time in seconds.</value>
        public virtual int RemainingTime { get { return 0; } }

        /// <summary>
        /// Gets a value indicating whether the handler is displaying a prompt to the user.
        /// </summary>
        /// <value><c>true</c> if this instance is displaying a prompt to the user; otherwise, <c>false</c>.</value>
        public virtual bool DoPromptUser { get { return false; } }

        /// <summary>
        /// Gets a value indicating whether the user interface should flash the elapsed/remaining time.
        /// </summary>
        /// <value><c>true</c> if the user interface should flash the elapsed/remaining time; otherwise, <c>false</c>.</value>
        public virtual bool DoFlashTime { get { return false; } }

        #endregion

                /// <summary>
        /// Occurs when the currently selected activity step changes.
        /// </summary>
        public virtual event EventHandler SelectionChanged;

        /// <summary>
        /// Sets the tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        public virtual void SetTag(string tag)
        {
            // The handler is only raised when at least one subscriber is attached; with none, the
            // tag is dropped and nothing else records it. The args carry only the tag, so
            // subscribers identify the handler through the sender.
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectEventArgs() { Tag = tag });
        }
        /// <summary>
        /// Informs the activity handler that the instrument streaming service has completed its startup.
        /// <para/>
        /// The instrument service makes the initial readings (e.g. define atmosphere, servo defaults, moving to current position, etc.) 
        /// after all listening events have been hooked.
        /// This method is called after the instrument service has completed its initialization process.
        /// </summary>
        public virtual void StartupCompleted()
        {
        }
    }
}
