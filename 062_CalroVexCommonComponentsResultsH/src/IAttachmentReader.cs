using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Lets any object build an attachment (any type).
	/// </summary>
	
	public interface IAttachmentReader
	{
		/// <summary>
		/// Returns true if an attachment was read, with the result given in the out parameter.
		/// </summary>
		bool ReadAttachment (int type, BinaryReader reader, IFastSerializationLog log, 
			object o, out object attachment);
	}
}
