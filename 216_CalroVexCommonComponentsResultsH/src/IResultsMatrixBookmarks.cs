// General
namespace CalroVex.CommonComponents.ResultsHandler
{
	#region Interface definition.

	/// <summary>
	/// Describes bookmark properties that need to be supported by all matrices so that the Docs are aware that a given
    /// matrix can hold bookmarks.  Also acts as docs which will delegate calls to matrices that support bookmarks.
	/// </summary>
	public interface IResultsMatrixBookmarks
	{
		//---------------------------------------------------------
		// Understand whether the matrix supports bookmarks.

		bool HasBookmarks { get; }


        //---------------------------------------------------------
		// Assign and retrieve bookmark properties on individual points.
		/// <summary>
		/// Assigns the supplied bookmark to bookmark the given point in the matrix.
		/// </summary>
		/// <param name="pointNumber"></param>
		void SetPointBookmarked ( int pointNumber, bool bookmarked );

		/// <summary>
		/// Returns true if the given point is bookmarked in this matrix.
		/// </summary>
		/// <param name="pointNumber"></param>
		/// <returns></returns>
		bool GetPointBookmarked ( int pointNumber );

		//---------------------------------------------------------
		// Navigate by bookmark

		/// <summary>
		/// Return the next point after the given point which is bookmarked.  Return the start point if
        /// the given point is bookmarked.
		/// </summary>
		int GetNextBookmark ( int pointNumber );

		/// <summary>
		/// Return the previous point before the given point which is bookmarked.  Return the start point if
		/// the given point is bookmarked.
		/// </summary>
		int GetPreviousBookmark ( int pointNumber );
	}

	#endregion
}
