using System;
using System.IO;
using System.Xml.XPath;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.General;
using CalroVex.Utils;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.Mercury.TmaUI.CalibrationDocuments.CTECal
{
	public sealed class TmaCteCalSettings : AppViewSettingsBase
	{
		#region Private Members

        /// <summary>
        /// This id differs from the 13818 used by the temperature settings. It goes to both the
        /// reader and the writer, so both must stay in step.
        /// </summary>
        readonly short objTypeId = 13823;

		#endregion Private Members

		#region Public Properties


		short ObjectTypeId
		{
			get
			{
				return this.objTypeId;
			}
		}

		/// <summary>
		/// Version 4 is passed with the type id on every read and write.
		/// </summary>
		byte Version
		{
			get
			{
				return 4;
			}
		}


		#endregion Public Properties

		#region Constructor

		public TmaCteCalSettings()
			: base((int)AppViewType.TMACTECalibration)
		{
		}

		#endregion Constructor


		#region Fast Serialization

		public override bool Read(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
		{
			// Read and Write both lock on Key, so they never overlap on one settings object.
			lock (Key)
			{
				CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2 objectHelper = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				byte readVersion;
				int dataLength;
				// Only a header and footer are stored. PostRead runs only after a good PreRead,
				// and the PreRead result is returned.
				bool readWasGood = objectHelper.PreRead(out readVersion, out dataLength);
				if (readWasGood)
				{
					objectHelper.PostRead();
				}
				return readWasGood;
			}
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="writer">Object to use to write to			</param>
		/// <param name="context">Object that represents the data to write			</param>
		/// <param name="entityIdToUse">Id to use - or null to use the next available id - entityIdToUse defaults to null</param>
		/// <param name="elementKeyword">Keyword to use - or null to ignore keywords - elementKeyword defautls to null</param>
		/// <returns>Id written or NULL if nothing was written			</returns>
		public override EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null)
		{
			lock (Key)
			{
				// Writes the legacy header and footer only, matching what Read consumes.
				return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
			}
		}

		#endregion Fast Serialization	
	}
}
