/*
 * Specializes SuperList for ResultsColumn, handing the base a fixed code and a factory that makes
 * new columns.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public class ResultsColumnList : SuperList<ResultsColumn>
	{
		public ResultsColumnList() : base((short)8454, () => new ResultsColumn()) { }
	}
}
