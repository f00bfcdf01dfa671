/*
 * Declares comment access on a results matrix at two levels: per variable, by column index only,
 * and per point. Each is read and set as a whole CommentList.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IResultsMatrixComments
    {
        CommentList                     GetVariableComments                 ( int variableIndex         );
        void                            SetVariableComments                 ( int variableIndex, CommentList collection);
        CommentList                     GetPointComments                    ( int pointNumber           );
        void                            SetPointComments                    ( int pointNumber, CommentList collection );
    }
}
