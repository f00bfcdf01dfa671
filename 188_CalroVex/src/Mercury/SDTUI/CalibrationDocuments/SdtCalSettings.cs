using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using Immutable2;
using EAVDataFormat = CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.Mercury.SDTUI.CalibrationDocuments
{
	/// <summary>
	/// Settings of an SDT calibration tab. There are no fields to save, so only the versioned
	/// header and footer go into the document; the view type and object type id tell the tabs apart.
	/// </summary>
	public sealed class SdtCalSettings : AppViewSettingsBase
	{
		private readonly short objTypeId;

		public SdtCalSettings(AppViewType type, short objectTypeId)
			: base((int)type)
		{
			objTypeId = objectTypeId;
		}

		private short ObjectTypeId
		{
			get { return objTypeId; }
		}

		private byte Version
		{
			get { return 1; }
		}

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (Key)
			{
				FastSerializationReadHelper2 fs = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

				byte type;
				int len;

				// No fields are stored, so nothing is read between PreRead and PostRead.
				bool retVal = fs.PreRead(out type, out len);
				if (retVal)
				{
					fs.PostRead();
				}
				return retVal;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (Key)
			{
				// Only the header and footer are written, matching Read.
				return EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
			}
		}
	}
}
