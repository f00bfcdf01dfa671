/*
 * Describes a calibration view whose settings hold no data of their own. Write stores only a
 * legacy object header and footer, and Read checks that header with a read helper and finishes
 * only when the check passes. ConnectView and DisconnectView set and clear the PhysicalView the
 * settings belong to.
 */
using System;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Calibrations
{
	public sealed class ExperimentCalibrationViewSettings : AppViewSettingsBase
	{
		public ExperimentCalibrationViewSettings()
			: base(23) {}

		#region IFastSerializable Members

		/// <summary>
		/// Locks on Key, as Write does, so a read and a write on one instance never interleave.
		/// PostRead runs only when PreRead succeeds, and the PreRead result is returned either way.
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
				// entityIdToUse and elementKeyword are not used; the helper writes only the type
				// ID and version.
				return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(
					writer,
					ObjectTypeId,
					Version,
					context);
			}
		}

		#endregion

		#region IFastSerializableExtension Members

		/// <summary>
		/// Read and Write both pass this ID and Version, so changing either one changes which
		/// stored data Read accepts.
		/// </summary>
		short ObjectTypeId => 0;

		byte Version => 0x01;

		#endregion

		public void ConnectView(IAppView tab) { PhysicalView = tab; }

		public void DisconnectView() { PhysicalView = null; }
	}
}
