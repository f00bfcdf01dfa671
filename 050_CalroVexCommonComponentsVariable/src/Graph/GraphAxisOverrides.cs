/*
 * Carries the display overrides an axis hands out (number format, precision and optional
 * alternative units) and serializes them with the same fields GraphAxisDefaults uses for these
 * values. Write passes FastWriteContent to WriteObject. Read checks the header with
 * FastSerializationReadHelper2, then FastReadContent reads the units block, number format and
 * precision in write order. Only one layout version exists, so the reader has no version branches.
 */
using System;
using System.Text;

using Immutable2;

using CalroVex.Common.General.EAVDataFormat;
using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.CommonComponents.General.FastSerialization;


namespace CalroVex.CommonComponents.Variables.Graph
{
    public class GraphAxisOverrides :
        IWritable,
        ILegacyFormatReadable,
        IVersionable
	{
		#region Constants

		/// <summary>
		/// Precision uses the same -1 default as GraphAxisDefaults, but the number format default
		/// here is Auto rather than Normal.
		/// </summary>
		public const int DefaultPrecision = -1;
		public const DoubleFormat DefaultNumberFormat = DoubleFormat.Auto;

		#endregion

		#region Construction / Destruction

		/// <summary>
		/// OverriddenUnits stays null, meaning no alternative units.
		/// </summary>
		public GraphAxisOverrides()
		{
			Precision = DefaultPrecision;
			NumberFormat = DefaultNumberFormat;
		}

        #endregion

		#region Properties

		/// <summary>NumberFormat (e.g. Scientific) to be used when displaying the Variable.</summary>
		public DoubleFormat NumberFormat { get; set; }

		/// <summary>Precision to be used when displaying the Variable.</summary>
		public int Precision { get; set; }

		/// <summary>If the Variable is overridden to use alternative units, this property will be non-null.</summary>
		public AlternativeUnit OverriddenUnits { get; set; }

		#endregion

		#region IFastSerialization Members

		/// <summary>
		/// There is a single layout version, and FastReadContent ignores the stored version, so a
		/// changed layout would also need branching there.
		/// </summary>
		const int SerializationVersion = 1;
		public byte Version
		{
			get
			{
				return SerializationVersion;
			}
		}

		/// <summary>
		/// Identifier distinct from the 8694 used by GraphAxisDefaults, passed to WriteObject and
		/// to the read helper.
		/// </summary>
		public virtual short ObjectTypeId
		{
			get
			{
				return 10266;
			}
		}

		/// <summary>
		/// Writes objects to fast serialization format.
		/// </summary>
		public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
		}

		/// <summary>
		/// Reads from a fast serialized format.
		/// </summary>
		public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte thisVersion;
			int length;
			// The version and length reported by PreRead are not used further; content is read
			// only when PreRead succeeds.
			bool bRead = helper.PreRead(out thisVersion, out length);
			if (bRead)
			{
				bRead = FastReadContent(reader);
				helper.PostRead();
			}
			return bRead;
		}

        /// <summary>
        /// The presence flag and the multiplier count are legacy-only values, which the reader
        /// consumes as a Boolean and an Int32; PositionInParent goes only to non-legacy targets and
        /// is never read back.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
			bool bHaveOverride = (this.OverriddenUnits != null);
			writer.WriteLegacyFormatOnly(bHaveOverride);
			if (bHaveOverride)
			{
				writer.WriteField(entityId, LegacyTriFileFormat.Fields.OverriddenUnits, this.OverriddenUnits.Units);
				writer.WriteField(entityId, LegacyTriFileFormat.Fields.OverriddenUnitsPreference, this.OverriddenUnits.Preference);
				MultiplierType[] mts = this.OverriddenUnits.UnitSettings.MultiplierTypes;
				int cntMultipliers = mts.Length;
				writer.WriteLegacyFormatOnly(cntMultipliers);
				for (int i = 0; i < cntMultipliers; i++)
				{
					EntityId mtEntityId = writer.GetNextEntityId();
					writer.WriteEnumField(mtEntityId, LegacyTriFileFormat.Fields.MultiplierType, typeof(CalroVex.CommonComponents.Variables.MultiplierType), typeof(CalroVex.Common.LegacyTriFileFormat.MultiplierType), (int)mts[i]);
					writer.WriteField(mtEntityId, LegacyTriFileFormat.Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
					writer.WriteField(entityId, LegacyTriFileFormat.Fields.MultiplierTypeEntity, mtEntityId);
				}
			}
			writer.WriteEnumField(entityId, LegacyTriFileFormat.Fields.NumberFormat, typeof(DoubleFormat), typeof(LegacyTriFileFormat.DoubleFormat), (int)this.NumberFormat);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.Precision, this.Precision);
		}

		private bool FastReadContent(System.IO.BinaryReader reader)
		{
			// When the flag is false, OverriddenUnits is not assigned, so an instance being read
			// into keeps any units it already had.
			bool hasUnits = reader.ReadBoolean();
			if (hasUnits)
			{
				string alternativeUnit = reader.ReadString();
				int preference = reader.ReadInt32();
				int len = reader.ReadInt32();
				// len comes straight from the stream and sizes the array; for example, 3 reads
				// three Int32 multiplier values before the AlternativeUnit is built.
				CalroVex.CommonComponents.Variables.MultiplierType[] mts = new CalroVex.CommonComponents.Variables.MultiplierType[len];
				for (int i = 0; i < len; i++)
				{
					mts[i] = (CalroVex.CommonComponents.Variables.MultiplierType)reader.ReadInt32();
				}
				this.OverriddenUnits = new AlternativeUnit(preference, alternativeUnit, mts);
			}
			this.NumberFormat = (CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat)reader.ReadInt32();
			this.Precision = reader.ReadInt32();
			return true;
		}

		#endregion

		/// <summary>
		/// Format and precision are copied as values, and the units come from
		/// OverriddenUnits.Clone() only when set.
		/// </summary>
		public GraphAxisOverrides Clone()
		{
			// Note you have to update this method when we add new properties.
			GraphAxisOverrides clone = new GraphAxisOverrides { NumberFormat = this.NumberFormat, Precision = this.Precision };
			if (this.OverriddenUnits != null)
			{
				clone.OverriddenUnits = this.OverriddenUnits.Clone();
			}
			return clone;
		}

		/// <summary>
		/// Shows only format and precision, for example "NumberFormat=Auto,Precision=-1" for a new
		/// instance; units are left out.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("NumberFormat=");
			sb.Append(this.NumberFormat);
			sb.Append(",Precision=");
			sb.Append(this.Precision);
			return sb.ToString();
		}
	}
}
