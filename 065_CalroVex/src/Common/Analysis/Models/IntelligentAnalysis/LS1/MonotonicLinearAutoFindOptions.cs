using System;
using System.IO;
using System.Linq;
using CalroVex.Common.Analysis.Models.LS1;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1
{
	/// <summary>
	/// Options related to automatically finding the sections of a sample that meet the requirements 
	/// for ASTM E3076-18 results within a MonotonicLinearAnalysis.
	/// </summary>
	public sealed class MonotonicLinearAutoFindOptions : IEquatable<MonotonicLinearAutoFindOptions>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
	{
		/// <summary>
		/// Bump this when the field layout changes; FastReadContent uses the stored version to
		/// decide which fields exist in a file.
		/// </summary>
		private const byte Version = 2;

		// Serialized data
		/// <summary>
		/// Indicates whether auto-finding of valid sections is enabled in an intelligent analysis.
		/// </summary>
		public bool AutoFind { get; set; } = true;

		/// <summary>
		/// Indicates the reporting level for ASTM analysis.
		/// </summary>
		public ASTME3076ReportingLevel ReportingLevel { get; set; } = ASTME3076ReportingLevel.OverallPassFailAndFailSections;

		/// <summary>
		/// True to use the acceptance criteria specified in ASTM E3076-18, false to use custom criteria.
		/// </summary>
		public bool UseASTMSpecifiedAcceptanceCriteria { get; set; } = true;

		/// <summary>
		/// User or ASTM-specified limit for noise, expressed as a ratio of the online axis range
		/// from 0 to 1.
		/// </summary>
		public double MaximumNormalizedNoise { get; set; } = 0.005;  // Default is 0.5%

		/// <summary>
		/// User or ASTM-specified limit for quartile slope matching, expressed as a ratio of 
		/// the online axis range from 0 to 1.
		/// </summary>
		public double MaximumQuartileResidualSlopeCoefficient { get; set; } = 0.05;  // Default is 5%

		/// <summary>
		/// User or ASTM-specified limit on the minimum width of the valid range, expressed as a 
		/// percentage from 0 to 100.
		/// </summary>
		public double MinimumYRangePercentage { get; set; } = 40.0;  // Default is 40%

		/// <summary>
		/// Initializes a new instance of the MonotonicLinearAutoFindOptions class.
		/// </summary>
		public MonotonicLinearAutoFindOptions() { }

		# region IEquatable<MonotonicLinearAutoFindOptions>

		/// <summary>
		/// Indicates whether this object is equal to another.
		/// </summary>
		/// <param name="other">The other object.</param>
		/// <returns>True if this object is equal to the other, false if not.</returns>
		public bool Equals(MonotonicLinearAutoFindOptions other)
		{
			// Same instance, including both sides being the same reference; skips the field
			// comparison.
			if (ReferenceEquals(this, other)) return true;

			if (other == null) return false;

			// Doubles are compared with ==, so values that differ only by rounding are treated as
			// unequal, and a NaN limit makes two otherwise identical options unequal.
			return AutoFind == other.AutoFind &&
				ReportingLevel == other.ReportingLevel && 
				UseASTMSpecifiedAcceptanceCriteria == other.UseASTMSpecifiedAcceptanceCriteria && 
				MaximumNormalizedNoise == other.MaximumNormalizedNoise && 
				MaximumQuartileResidualSlopeCoefficient == other.MaximumQuartileResidualSlopeCoefficient && 
				MinimumYRangePercentage == other.MinimumYRangePercentage;
		}
		#endregion

		#region Serialization

		/// <summary>
		/// IWritable.Write implementation.
		/// </summary>
		/// <param name="writer">The IWriter to write to.</param>
		/// <param name="context">Caller-supplied context.</param>
		/// <param name="entityIdToUse">Caller-supplied value to be used for the written object's EntityId.
		/// If a value is supplied, it must be unique within the current file scope.
		/// If null is supplied, then the next available EntityId from writer will be used.</param>
		/// <param name="elementKeyword">Caller-supplied string naming the object corresponding the object
		/// being written. If null is supplied, the system will use the entity's name.</param>
		/// <returns>The EntityId actually used for the written object.</returns>
		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
		{
			// Returns the id the writer actually assigned, which may differ from entityIdToUse
			// when null is passed.
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			// The type id and version passed here must match those given to
			// FastSerializationReadHelper2 in Read, or files written now cannot be read back.
			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
			return entityId;
		}

		// Called by helper class to write current version of object's fields
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			// NOTE: The LegacyTriFileFormat.Fields object is somewhat misnamed and in that it contains
			// not just fields but also other enum types.
			writer.WriteField(entityId, Fields.AutoFind, this.AutoFind);
			// The enum is stored as its underlying int, so renumbering ASTME3076ReportingLevel
			// members changes the meaning of saved files.
			writer.WriteField(entityId, Fields.ReportingLevel, (int)this.ReportingLevel);
			// Field order here must match the read order in FastReadContent exactly, because the
			// reader reads raw values in sequence with no field tags.
			writer.WriteField(entityId, Fields.UseASTMSpecifiedAcceptanceCriteria, this.UseASTMSpecifiedAcceptanceCriteria);
			writer.WriteField(entityId, Fields.MaximumNormalizedNoise, this.MaximumNormalizedNoise);
			writer.WriteField(entityId, Fields.MaximumQuartileResidualSlopeCoefficient, this.MaximumQuartileResidualSlopeCoefficient);
			writer.WriteField(entityId, Fields.MinimumYRangePercentage, this.MinimumYRangePercentage);
		}

		/// <summary>
		/// ILegacyFormatReadable.Read implementation.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		/// <returns>True if object successfully read, false otherwise.</returns>
		/// <param name="log">Log to record log entries in.</param>
		/// <param name="o">The dictionary of read objects.</param>
		public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// Do pre-read, which also moves the binary reader to where fields actually being.
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

			// The stored version is passed on so fields can be read conditionally; on failure no
			// fields are read and the defaults remain.
			bool result = helper.PreRead(out byte thisVersion, out _);
			if (result)
			{
				// PostRead runs only after a successful PreRead, so on failure the reader is left
				// wherever PreRead stopped.
				FastReadContent(reader, log, o, thisVersion);

				// Do post-read to make sure that moved to the proper position after reading
				helper.PostRead();
			}
			return result;
		}

		// Called by helper class to read content where version required is the same as current version.
		private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
		{
			// Version 2 introduced the UseASTMSpecifiedAcceptanceCriteria flag. Older versions
			// should have used the ASTM acceptance criteria implicitly.
			this.AutoFind = reader.ReadBoolean();
			this.ReportingLevel = (ASTME3076ReportingLevel)reader.ReadInt32();
			// Files older than version 2 have no flag, so it keeps its constructor default of
			// true.
			if (thisVersion >= 2)
				this.UseASTMSpecifiedAcceptanceCriteria = reader.ReadBoolean();
			this.MaximumNormalizedNoise = reader.ReadDouble();
			this.MaximumQuartileResidualSlopeCoefficient = reader.ReadDouble();
			this.MinimumYRangePercentage = reader.ReadDouble();
		}

		// Returns the 2-byte type unique id.
		private short ObjectTypeId => 12091;

		#endregion

		#region IDeepCopyableFrom

		/// <summary>
		/// IDeepCopyableFrom.CopyFrom implementation.
		/// </summary>
		/// <param name="o">The object.</param>
		public void CopyFrom(object o)
		{
			// A direct cast, so a null source causes a NullReferenceException on the next line and
			// a different type causes an InvalidCastException.
			MonotonicLinearAutoFindOptions source = (MonotonicLinearAutoFindOptions)o;
			this.AutoFind = source.AutoFind;
			this.ReportingLevel = source.ReportingLevel;
			this.UseASTMSpecifiedAcceptanceCriteria = source.UseASTMSpecifiedAcceptanceCriteria;
			this.MaximumNormalizedNoise = source.MaximumNormalizedNoise;
			this.MaximumQuartileResidualSlopeCoefficient = source.MaximumQuartileResidualSlopeCoefficient;
			this.MinimumYRangePercentage = source.MinimumYRangePercentage;
		}
		#endregion
	}
}
