/*
 * Exposes an attachment's raw bytes, their length, and whether they still need loading.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IDataBlobAttachmentWrapper
	{
		int DataLength {get;}

		byte[] Data {get;}

		bool DataNeedsLoading {get;}
	}
}
