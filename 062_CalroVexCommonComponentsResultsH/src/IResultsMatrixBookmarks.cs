/*
 * Declares per-point bookmarks: set or query a point's mark, and step to the next or previous
 * bookmark from a given point.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IResultsMatrixBookmarks
    {
        bool HasBookmarks { get; }
        void    SetPointBookmarked                          ( int pointNumber, bool bookmarked                  );
        bool GetPointBookmarked(int pointNumber);
        int GetNextBookmark(int pointNumber);
        int GetPreviousBookmark(int pointNumber);
    }
}
