/*
 * View settings for the geometry tab that hold no data of their own in the binary format. Read
 * only checks and closes the header written for object type 9479, and Write emits just a header
 * and footer with the same type and version; both run under a lock on Key. ConnectView and
 * DisconnectView set and clear PhysicalView, the tab these settings are attached to.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;


using CalroVex.CommonComponents.General.FastSerialization;		// For FastSerializationReadHelper2


namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
	public class GeometryViewSettings : AppViewSettingsBase
	{
		public GeometryViewSettings() : base(2)
		{
		}

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (Key)
			{
				FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

				byte dataVersion;
				int totalDataLength;
				// PostRead runs only after a successful header read; on failure Read returns false
				// without it.
				bool readHeaderSuccessful = helper.PreRead(out dataVersion, out totalDataLength);
				if (readHeaderSuccessful)
					helper.PostRead();

				return readHeaderSuccessful;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (Key)
			{
				return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
			}
		}

		private short ObjectTypeId { get { return 9479; } }
		private byte Version { get { return 1; } }


        /// <summary>
        /// Only the tab is stored as PhysicalView; DisconnectView sets it back to null.
        /// </summary>
        public void ConnectView(GeometryTab tab, IUndoableHelper undoableHelper)
		{
			PhysicalView = tab;
		}

		public void DisconnectView()
		{
			PhysicalView = null;
		}
	}
}
