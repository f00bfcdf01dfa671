using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// View settings of the Discovery DSC calibration views that have no settings class of their
	/// own; like the thermal calibration view settings they store no data beyond the object header
	/// and footer, written under the object type id the view was created with.
	/// </summary>
	public sealed class DSCCalibrationViewSettings : AppViewSettingsBase
	{
		private readonly short objectTypeId;

		/// <param name="type">the view type</param>
		/// <param name="objectTypeId">object type id the settings are stored under</param>
		public DSCCalibrationViewSettings(AppViewType type, short objectTypeId)
			: base((int)type)
		{
			this.objectTypeId = objectTypeId;
		}

		#region IFastSerializable Members

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (Key)
			{
				var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				byte objectFlags;
				int dataVersion;
				var ret = helper.PreRead(out objectFlags, out dataVersion);
				if (ret)
				{
					helper.PostRead();
				}

				return ret;
			}
		}

		public override CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			lock (Key)
			{
				return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(
					writer,
					ObjectTypeId,
					Version,
					context);
			}
		}

		#endregion

		#region IFastSerializableExtension Members

		short ObjectTypeId => objectTypeId;

		byte Version => 0x01;

		#endregion

		public void ConnectView(IAppView tab) { PhysicalView = tab; }

		public void DisconnectView() { PhysicalView = null; }
	}
}
