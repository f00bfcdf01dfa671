using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Describes comment properties that need to be supported by all matrices so that the Docs are aware that a given
	/// matrix can hold comments.  Also acts as docs which will delegate calls to matrices that support comments.
	/// </summary>
	public interface IResultsMatrixComments
	{
		#region Variable comments

        /// <summary>
        /// Comments are addressable by column index or by variable Guid; both overload sets reach
        /// the same column comments.
        /// </summary>
        CommentList GetVariableComments (int variableIndex);
		void SetVariableComments (int variableIndex, CommentList collection);
		void AddVariableComments (int variableIndex, CommentList newComments);
		/// <summary>
		/// Appends one comment, where SetVariableComments replaces the whole list.
		/// </summary>
		void AddVariableComment(int variableIndex, Comment newComment);

		/// <summary>
		/// By Guid, the target is the column for that variable as located by the matrix.
		/// </summary>
		CommentList GetVariableComments ( Guid variable );
		void SetVariableComments ( Guid variable, CommentList collection );
		void AddVariableComments ( Guid variable, CommentList newComments );
		void AddVariableComment ( Guid variable, Comment newComment );
		#endregion


		/// <summary>
		/// Point comments are per row; PointHasComments is the cheap presence test.
		/// </summary>
		CommentList GetPointComments ( int pointNumber );
		bool PointHasComments ( int pointNumber );
		void SetPointComments ( int pointNumber, CommentList collection );
		void AddPointComments ( int pointNumber, CommentList newComments );
		/// <summary>
		/// Appends to the point's list; SetPointComments replaces it.
		/// </summary>
		void AddPointComment ( int pointNumber, Comment newComment );
	}

}
