#region Using

using System.Runtime.CompilerServices;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Helpers
{
    /// <summary>
    /// A class that maintains a boolean flag that can be (recursively) suspended and resumed based on a count indicating if
    /// the flag's value is true or false.
    /// </summary>
    internal class LoggingState: IResumable
    {
        #region Private Properties

        /// <summary>
        /// Gets or sets the count of number of Suspends that have been called.
        /// </summary>
        /// <value>
        /// The suspend log changes count.
        /// </value>
        protected int SuspendLogChangesCount { get; set; }

        #endregion

        #region IResumable Members

        /// <summary>
        /// Returns true if the state is true (no active suspends).
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is continue; otherwise, <c>false</c>.
        /// </value>
        public bool Continue => SuspendLogChangesCount <= 0;

        /// <summary>
        /// Resumes a previously suspended LoggingState.
        /// </summary>
        public void Resume()
        {
            // Clamped at zero, so extra Resume calls do not build up credit. Example: Suspend,
            // Resume, Resume, Suspend leaves the count at 1 and Continue false.
            SuspendLogChangesCount = SuspendLogChangesCount > 0 ? SuspendLogChangesCount - 1 : 0;
        }

        /// <summary>
        /// Suspends a LoggingState.
        /// </summary>
        public void Suspend()
        {
            // Each Suspend needs its own Resume; after two Suspends, Continue is true only after
            // two Resumes.
            SuspendLogChangesCount++;
        }

        #endregion
    }
}
