/*
 * A SuperList of ResultsColumn items that passes the ResultsColumn member identifier, cast to
 * Int16, to its base.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsColumnList : SuperList<ResultsColumn>
    {
        public ResultsColumnList() : base((Int16)SuperListMemberIdentifier.ResultsColumn)
        {
        }
    }
}
