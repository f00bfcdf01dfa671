#region Using Directives

using CalroVex.Utils;

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk
{
    #region Public Types

    /// <summary>
    /// The IGraphTabHelper defines a point of interaction between "Test_Help_Method_Import" and "Graph_Tab".
    /// <remarks> This interface must be implemented by an object in the Graph_Tab and exposed on "Test_Help_Method_Import" with a dependency property.</remarks>
    /// </summary>
    public interface IGraphTabHelper
    {

		#region Public Methods

        /// <summary>
        /// Calls into gui code that sets the active graph based upon the input fileName
        /// </summary>
        /// <param name="filename">gvf file path</param>
		void LoadGraphVariables(string filename);

        /// <summary>
        /// Calls into gui code that sets the active graph based upon the input fileName
        /// </summary>
        /// <param name="filename">gsf file path</param>
        void LoadGraphSettings(string filename);

		#endregion //Public Methods

    }

    #endregion  //Public Types
}
