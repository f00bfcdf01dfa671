/*
 * Holds the settings for a service calibration view, which keep no data of their own. Write stores
 * only a legacy header and footer made from a type ID and a version, and Read runs a read helper
 * over that header and calls PostRead only after a successful PreRead. ConnectView and
 * DisconnectView set and clear PhysicalView.
 */
using System;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Calibrations
{
	public sealed class ServiceCalibrationViewSettings : AppViewSettingsBase
	{
		public ServiceCalibrationViewSettings()
			: base(19) {}

		#region IFastSerializableExtension Members

		/// <summary>
		/// Read and Write share these values; any change to them affects whether stored settings
		/// can be read back.
		/// </summary>
		short ObjectTypeId => 0;

		byte Version => 0x01;

		#endregion

		#region IFastSerializable Members

		/// <summary>
		/// Takes the lock on Key that Write also takes, so reads and writes on one instance are
		/// never mixed. PreRead's result decides whether PostRead runs, and that result is
		/// returned.
		/// </summary>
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
				// Writes only the header and footer; entityIdToUse and elementKeyword play no
				// part.
				return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(
					writer,
					ObjectTypeId,
					Version,
					context);
			}
		}

		#endregion 

		public void ConnectView(IAppView tab) { PhysicalView = tab; }

		public void DisconnectView() { PhysicalView = null; }
	}
}
