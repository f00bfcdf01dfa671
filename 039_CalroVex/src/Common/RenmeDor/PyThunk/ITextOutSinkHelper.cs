#region Using Directives

using System;
using CalroVex.Utils;

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk
{
    #region Public Types

    /// <summary>
    /// Defines an object that provides a text sink from pythunk to the rt_Notepad_Control
    /// </summary>
    public interface ITextOutSinkHelper
    {

		#region Public Methods

        /// <summary>
        /// StdOut() add bulk output to the notepad control
        /// </summary>
        /// <param name="s">text o be written to the notepad control</param>
		void StdOutText(String s);

        /// <summary>
        /// StdErr() add bulk errors to the notepad control
        /// </summary>
        /// <param name="s">text error text to be written to the notepad control</param>
        void StdErrText(String s);

        /// <summary>
        /// Change the screen to show current buffered output
        /// </summary>
        void FlushStream();

		#endregion //Public Methods

    }

    #endregion  //Public Types
}
