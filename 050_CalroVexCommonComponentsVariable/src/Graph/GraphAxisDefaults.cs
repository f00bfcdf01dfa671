/*
 * Holds an axis's graph defaults and serializes them: the variable GUIDs plotted on it, scale type
 * and log base, tick number format and precision, optional alternative units, and an optional
 * manual-scaling block with a tick definition. Write passes FastWriteContent as a callback to the
 * shared WriteObject routine. Read checks the header with FastSerializationReadHelper2, then
 * FastReadContent consumes the same values in the same order, branching on the version stored in
 * the stream. The write order and the read order must stay in step. Clone and the Overrides
 * property build new objects from the current settings.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Immutable2;

using CalroVex.Common.General.EAVDataFormat;
using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.CommonComponents.General.FastSerialization;


namespace CalroVex.CommonComponents.Variables.Graph
{
    public class GraphAxisDefaults :
        IWritable,
        ILegacyFormatReadable,
        IVersionable
	{
		#region Constants

		/// <summary>
		/// Tick precision that a new instance starts with, and that FastReadContent restores when
		/// reading version 1 data.
		/// </summary>
		public const int DefaultPrecision = -1;
		/// <summary>
		/// Normal here, while GraphAxisOverrides defaults to Auto; version 1 reads also fall back
		/// to this value.
		/// </summary>
		public const DoubleFormat DefaultNumberFormat = DoubleFormat.Normal;

		#endregion

		#region Construction / Destruction

		/// <summary>
		/// The variable list starts empty, so Active is false until variables are added.
		/// </summary>
		public GraphAxisDefaults()
		{
			Precision = DefaultPrecision;
			NumberFormat = DefaultNumberFormat;
        }

		/// <summary>
		/// The sequence is passed to CheckParameter.ForNull, then inserted at index 0 of the empty
		/// list, which keeps the caller's order.
		/// </summary>
		public GraphAxisDefaults(IEnumerable<Guid> variables)
		{
			Precision = DefaultPrecision;
			NumberFormat = DefaultNumberFormat;
			CheckParameter.ForNull(variables);
			_variables.InsertRange(0, variables);
		}

		/// <summary>
		/// Chains to the list constructor, so the defaults and the null check run before ScaleType
		/// is set; LogBase keeps its type default.
		/// </summary>
		public GraphAxisDefaults(IEnumerable<Guid> variables, AxisScaleTypes scaleType)
			: this(variables)
		{
			this.ScaleType = scaleType;
		}

		/// <summary>
		/// Does not chain to another constructor, so it repeats the default precision and number
		/// format itself, then appends each GUID in enumeration order.
		/// </summary>
		public GraphAxisDefaults(IEnumerable<Guid> variables, AxisScaleTypes scaleType, LogBase logBase)
		{
			Precision = DefaultPrecision;
			NumberFormat = DefaultNumberFormat;
			CheckParameter.ForNull(variables);

			foreach (Guid variableGuid in variables)
			{
				_variables.Add(variableGuid);
			}

			this.ScaleType = scaleType;
			this.LogBase = logBase;
		}

		#endregion

		#region Properties

		/// <summary>
		/// True once at least one GUID is held; because Variables exposes the list itself, callers
		/// that add or remove entries change this directly.
		/// </summary>
		public bool Active
		{
			get
			{
				return this._variables.Count > 0;
			}
		}

		/// <summary>
		/// Returns the backing list, not a copy, so changes made through it are what Write, Clone
		/// and ToString see.
		/// </summary>
		public List<Guid> Variables
		{
			get
			{
				return this._variables;
			}
		}

		/// <summary>Linear, Log, Finite.</summary>
		public AxisScaleTypes ScaleType { get; set; }
		
		/// <summary>Specifies the base if ScaleType is Log.</summary>
		public LogBase LogBase { get; set; }

		/// <summary>NumberFormat (e.g. Scientific) to be used when displaying Axis Ticks.</summary>
		public DoubleFormat NumberFormat { get; set; }

		/// <summary>Precision to be used when displaying Axis Ticks.</summary>
		public int Precision { get; set; }

		/// <summary>If the Variable is overridden to use alternative units, this property will be non-null.</summary>
		public AlternativeUnit OverriddenUnits { get; set; }

		/// <summary>
		/// Decides whether the scaling block (IsManualScale through the tick definition) is cloned
		/// and, together with a set tick definition, whether it is serialized.
		/// </summary>
		public bool IncludesScaling { get; set; }

		public bool IsManualScale { get; set; }

		public DoubleRange ManualRange { get; set; }

		public AxisScalingMode AutoScalingMode { get; set; }
		public AxisScalingMode ManualScalingMode { get; set; }
		private TickDefinition _tickDefinition;
		/// <summary>
		/// The getter returns _tickDefinition.Clone(), so edits to the returned object leave this
		/// axis unchanged; the setter stores a new TickDefinition built from the value, not the
		/// caller's reference.
		/// </summary>
		public ITickDefinition TickDefinition 
		{
			get
			{
				return _tickDefinition.Clone();
			}
			set
			{
				_tickDefinition = new TickDefinition(value);
			}
		}

		/// <summary>
		/// Each access builds a new GraphAxisOverrides with this axis's NumberFormat and Precision,
		/// which replace its Auto default, plus a clone of OverriddenUnits when set; edits to the
		/// result do not reach this object.
		/// </summary>
		public GraphAxisOverrides Overrides
		{
			get
			{
				GraphAxisOverrides  overrides = new GraphAxisOverrides 
				{
					NumberFormat = NumberFormat,
					Precision = Precision
				};
				if (OverriddenUnits != null)
				{
					overrides.OverriddenUnits = OverriddenUnits.Clone();
				}
				return overrides;
			}
		}
        #endregion

        #region IFastSerialization Members

        /// <summary>
        /// Highest layout written; FastReadContent handles 1 (variables, scale, log base), 2 (adds
        /// units, number format, precision) and 3 (adds the scaling block), so an appended field
        /// needs a higher value and a matching branch there.
        /// </summary>
        const int SerializationVersion = 3;
		List<Guid> _variables = new List<Guid>();
		public byte Version
		{
			get
			{
				return SerializationVersion;
			}
		}

		/// <summary>
		/// Type identifier passed with Version to WriteObject and to the read helper; changing it
		/// changes what is written for, and expected from, every instance.
		/// </summary>
		public virtual short ObjectTypeId
		{
			get
			{
				return 8694;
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
		/// Content is parsed only when PreRead accepts the header, using the stored version it
		/// reports rather than Version; PostRead runs after that parse.
		/// </summary>
		public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte thisVersion;
			int length;
			bool bRead = helper.PreRead(out thisVersion, out length);
			if (bRead)
			{
				bRead = FastReadContent(reader, log, thisVersion, o);
				helper.PostRead();
			}
			return bRead;
		}

		/// <summary>
		/// Values given to WriteLegacyFormatOnly (counts and presence flags) get no entity field,
		/// and PositionInParent goes only to non-legacy targets, so FastReadContent never reads it.
		/// </summary>
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			List<Guid> variables = this._variables;
			int cnt = variables.Count;
			// The count comes first; the reader uses it to know how many 16-byte GUIDs follow.
			writer.WriteLegacyFormatOnly(cnt);
			for (int i = 0; i < cnt; i++)
			{
				// Each variable becomes its own child entity holding the GUID and its index,
				// linked from the axis entity through VariableReferenceEntity.
				EntityId nextId = writer.GetNextEntityId();
				writer.WriteField(nextId, LegacyTriFileFormat.Fields.VariableId, variables[i]);
				writer.WriteField(nextId, LegacyTriFileFormat.Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
				writer.WriteField(entityId, LegacyTriFileFormat.Fields.VariableReferenceEntity, nextId);
			}

			writer.WriteField(entityId, LegacyTriFileFormat.Fields.AxisScaleType, (int)(this.ScaleType));
			// WriteEnumField maps LogBase from the component enum to the legacy enum, while
			// ScaleType above is written as a raw int.
			writer.WriteEnumField(entityId, LegacyTriFileFormat.Fields.LogBase, typeof(CalroVex.CommonComponents.General.LogBase), typeof(LegacyTriFileFormat.LogBase), (int)(this.LogBase));
			bool bHaveOverride = (this.OverriddenUnits != null);
			writer.WriteLegacyFormatOnly(bHaveOverride);
			if (bHaveOverride)
			{
				writer.WriteField(entityId, LegacyTriFileFormat.Fields.OverriddenUnits, this.OverriddenUnits.Units);
				writer.WriteField(entityId, LegacyTriFileFormat.Fields.OverriddenUnitsPreference, this.OverriddenUnits.Preference);
				// Multiplier types become child entities like the variables, and the array length
				// is the legacy-only count the reader sizes its array from.
				MultiplierType[] mts = this.OverriddenUnits.UnitSettings.MultiplierTypes;
				int cntMultipliers = mts.Length;
				writer.WriteLegacyFormatOnly(cntMultipliers);
				for (int i = 0; i < cntMultipliers; i++)
				{
					EntityId mtEntityId = writer.GetNextEntityId();
					writer.WriteEnumField(mtEntityId, LegacyTriFileFormat.Fields.MultiplierType, typeof(CalroVex.CommonComponents.Variables.MultiplierType), typeof(LegacyTriFileFormat.MultiplierType), (int)mts[i]);
					writer.WriteField(mtEntityId, LegacyTriFileFormat.Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
					writer.WriteField(entityId, LegacyTriFileFormat.Fields.MultiplierTypeEntity, mtEntityId);
				}
			}
			writer.WriteEnumField(entityId, LegacyTriFileFormat.Fields.NumberFormat, typeof(DoubleFormat), typeof(LegacyTriFileFormat.DoubleFormat), (int)NumberFormat);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.Precision, Precision);
			// The flag written here is what FastReadContent later stores in IncludesScaling, and
			// it is true only when a tick definition exists and IncludesScaling is set.
			bool manualScaleWritten = (_tickDefinition != null && this.IncludesScaling);
			writer.WriteLegacyFormatOnly(manualScaleWritten);
			if (manualScaleWritten)
			{
				writer.WriteField(entityId, LegacyTriFileFormat.Fields.IsManualScale, this.IsManualScale);
				FastSerializationDoubleRangeHelper.Write(writer, entityId, this.ManualRange);
				writer.WriteEnumField(entityId, LegacyTriFileFormat.Fields.AutoScalingMode, typeof(AxisScalingMode), typeof(LegacyTriFileFormat.AxisScalingMode), (int)(this.AutoScalingMode));
				writer.WriteEnumField(entityId, LegacyTriFileFormat.Fields.ManualScalingMode, typeof(AxisScalingMode), typeof(LegacyTriFileFormat.AxisScalingMode), (int)(this.ManualScalingMode));
				// The tick definition is written as a separate object, and the axis entity stores
				// its returned id.
				EntityId? tickDefinitionId = _tickDefinition.Write(writer, context);
				writer.WriteField(entityId, LegacyTriFileFormat.Fields.TickDefinition, tickDefinitionId);
			}
		}

		/// <summary>
		/// thisVersion comes from the stream, so older data stops after the fields it holds; the
		/// method always returns true, and a truncated stream shows up as a BinaryReader exception
		/// instead.
		/// </summary>
		private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			int cnt = reader.ReadInt32();
			// Clearing first means reading into an existing instance replaces its variables rather
			// than extending them.
			this._variables.Clear();
			for (int i = 0; i < cnt; i++)
			{
				_variables.Add(new Guid(reader.ReadBytes(16)));
				
			}

			this.ScaleType = (AxisScaleTypes)reader.ReadInt32();
			this.LogBase = (CalroVex.CommonComponents.General.LogBase)reader.ReadInt32();

			// Version 1 data ends after the log base; the else branch restores the defaults for
			// the fields it lacks.
			if (thisVersion > 1)
			{
				bool hasUnits = reader.ReadBoolean();
				if (hasUnits)
				{
					string alternativeUnit = reader.ReadString();
					int preference = reader.ReadInt32();
					int len = reader.ReadInt32();
					MultiplierType[] mts = new MultiplierType[len];
					for (int i = 0; i < len; i++)
					{
						mts[i] = (MultiplierType)reader.ReadInt32();
					}
					this.OverriddenUnits = new AlternativeUnit(preference, alternativeUnit, mts);
				}
				else
				{
					this.OverriddenUnits = null;
				}
				this.NumberFormat = (DoubleFormat)reader.ReadInt32();
				this.Precision = reader.ReadInt32();
				
				// Only version 3 carries the scaling flag; for version 2, IncludesScaling and the
				// scaling fields keep their current values.
				if (thisVersion > 2)
				{
					this.IncludesScaling = reader.ReadBoolean();
					if (this.IncludesScaling)
					{
						this.IsManualScale = reader.ReadBoolean();
						this.ManualRange = FastSerializationDoubleRangeHelper.Read(reader);
						this.AutoScalingMode = (AxisScalingMode)reader.ReadInt32();
						this.ManualScalingMode = (AxisScalingMode)reader.ReadInt32();
						// A fresh TickDefinition is filled by its own Read and replaces any
						// previous one.
						this._tickDefinition = new TickDefinition();
						this._tickDefinition.Read(reader, log, o);
					}
				}
			}
			else
			{
				this.OverriddenUnits = null;
				this.NumberFormat = DefaultNumberFormat;
				this.Precision = DefaultPrecision;
				this.IncludesScaling = false;
			}
			return true;
		}

		#endregion

		#region Methods
		/// <summary>
		/// The variable list is copied into a new list and OverriddenUnits is cloned. Scaling
		/// fields are copied only when IncludesScaling is true, and the tick definition goes
		/// through the property, so the getter's clone is wrapped again by the setter.
		/// </summary>
		public GraphAxisDefaults Clone()
		{
			// Note you have to update this method when we add new properties.
			GraphAxisDefaults clone = new GraphAxisDefaults
			{
				_variables = new List<Guid>(_variables),
				ScaleType = this.ScaleType,
				LogBase = this.LogBase,
				NumberFormat = this.NumberFormat,
				Precision = this.Precision
			};

			if (this.OverriddenUnits != null)
			{
				clone.OverriddenUnits = this.OverriddenUnits.Clone();
			}

			clone.IncludesScaling = this.IncludesScaling;
			if (this.IncludesScaling)
			{
				clone.IsManualScale = this.IsManualScale;
				clone.ManualRange = this.ManualRange;
				clone.AutoScalingMode = this.AutoScalingMode;
				clone.ManualScalingMode = this.ManualScalingMode;
				if (this._tickDefinition != null)
				{
					clone.TickDefinition = this.TickDefinition;
				}
			}
			return clone;
		}
		/// <summary>
		/// For example, two variables give "Count 2 " followed by both GUIDs separated by a comma,
		/// and an empty axis gives "Count 0 ".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Count ");
			sb.Append(_variables.Count);
			sb.Append(" ");
			for (int i = 0; i < _variables.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(",");
				}
				sb.Append(_variables[i].ToString());
			}
			return sb.ToString();
		}
		#endregion
	}
}
