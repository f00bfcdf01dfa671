/*
 * Marks rheology auto-analysis options that hold no values. Writing emits only the legacy object
 * header and footer with this type's id and version, reading consumes the same pair, and CopyFrom
 * changes nothing.
 */
using Immutable2;
using CalroVex.Common.GeneralUI;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology {
	public sealed class RheologyTgAutoOptions: IWritable, ILegacyFormatReadable, IDeepCopyableFrom {
		public override bool Equals(object obj) => base.Equals(obj);
		public override int GetHashCode() => base.GetHashCode();

		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null) =>
			CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);

		public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o) {
			FastSerializationReadHelper2 serializationReadHelper =
			new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			// No fields lie between header and footer, so the version and byte count are
			// discarded. False means PreRead rejected the header.
			if (serializationReadHelper.PreRead(out byte _, out int _)) {
				serializationReadHelper.PostRead();
				return true;
			}
			return false;
		}
		private byte Version => 1;
		private short ObjectTypeId => (short)CalroVex.CommonComponents.Analysis.AnalysisObjectTypeId.AnalysisRheologyTemperatureTransitionsAutoOptions;

		/// <summary>
		/// Nothing to copy, so the step constructor's CopyFrom from the global options leaves this
		/// instance unchanged.
		/// </summary>
		public void CopyFrom(object o) { }
	}
}
