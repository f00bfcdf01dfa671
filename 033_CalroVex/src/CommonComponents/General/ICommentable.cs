using System.Collections.Generic;

namespace CalroVex.CommonComponents.General;

/// <summary>
/// An object that can have comments associated with it.
/// </summary>
public interface ICommentable
{
    /// <summary>
    /// Gets the number of comments.
    /// </summary>
    int CommentCount { get; }

    /// <summary>
    /// Adds a comment.
    /// </summary>
    void AddComment(string text);

    /// <summary>
    /// Inserts a comment at the given position.
    /// </summary>
    void InsertComment(int insertAt, string text);

    /// <summary>
    /// Removes the comment with the given index.
    /// </summary>
    void RemoveComment(int index);

    /// <summary>
    /// Removes all comments.
    /// </summary>
    void RemoveAllComments();

    /// <summary>
    /// Gets the comment at the given index.
    /// </summary>
    /// <returns>Comment.</returns>
    string GetComment(int index);

    /// <summary>
    /// Set the comment at the given index.
    /// </summary>
    void SetComment(int index, string text);

    /// <summary>
    /// This returns every comment in index order.
    /// </summary>
    List<string> GetComments();
}
