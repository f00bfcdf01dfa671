using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// This is the way we can represent <b>all</b> of our results savers.
	/// </summary>
	public interface IResultsFileSaver
	{
		/// <summary>
		/// Returns a success flag; log receives serialization messages.
		/// </summary>
		bool SaveResultsFile(IResultsDoc document, string filename, IFastSerializationLog log);
	}
}
