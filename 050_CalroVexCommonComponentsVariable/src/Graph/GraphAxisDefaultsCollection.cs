namespace CalroVex.CommonComponents.Variables.Graph
{
    #region Using Declarations

    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using General;
    using General.FastSerialization;

    using Utils;

    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Common.PublicInterfaces.Utils;
    using Common.PublicInterfaces.Utils.Enums;

    using Immutable2;

    using Common.General.EAVDataFormat;
    using Common.LegacyTriFileFormat;
    using AxisScalingMode = global::CalroVex.Common.PublicInterfaces.Utils.Enums.AxisScalingMode;
    using LogBase = global::CalroVex.CommonComponents.General.LogBase;

    #endregion

    /// <summary>
    /// Contains a variable which is referred as a number going between 0 and 5
    /// </summary>
    public class GraphAxisDefaultsCollection : IWritable, ILegacyFormatReadable, IVersionable, IGraphAxisDefaultsCollection
    {
        /// <summary>
        /// Contains the xaxis number for variables at the bottom.
        /// </summary>
        public const int X1 = 0;
        /// <summary>
        /// Contains the xaxis number for variables at the top.
        /// </summary>
        public const int X2 = 1;
        /// <summary>
        /// Contains the yaxis number for variables at the left
        /// </summary>
        public const int Y1 = 2;
        /// <summary>
        /// Contains the yaxis number for variables at the right
        /// </summary>
        public const int Y2 = 3;
        /// <summary>
        /// Contains the yaxis number for variables at the right (most of the time)
        /// </summary>
        public const int Y3 = 4;
        /// <summary>
        /// Contains the yaxis number for variables at the right (most of the time)
        /// </summary>
        public const int Y4 = 5;
        /// <summary>
        /// Holds exactly NumberOfAxes entries, indexed by the X1..Y4 constants; no entry is ever
        /// null once construction finishes.
        /// </summary>
        private readonly GraphAxisDefaults[] _axisDefaults;
        /// <summary>
        /// The maximum number of axes in a graph.
        /// </summary>
        public const int NumberOfAxes = 6;
        /// <summary>
        /// Creates a graph axis defaults collection
        /// </summary>
        public GraphAxisDefaultsCollection()
        {
            // Every slot is filled at construction, so the indexer and the setters can dereference
            // an entry without a null check.
            _axisDefaults = new GraphAxisDefaults[NumberOfAxes];
            for (int index = 0; index < NumberOfAxes; index++)
            {
                _axisDefaults[index] = new GraphAxisDefaults();
            }
        }
        /// <summary>
        /// The number of default graph axis configurations in this collection.
        /// If this value changes (for example, a new axis is needed) then Version needs to be updated by 1.
        /// </summary>
        public int Count
        {
            get
            {
                return NumberOfAxes;
            }
        }

        /// <summary>
        /// Gets the <see cref="GraphAxisDefaults"/> at a specified index position.
        /// Returns a NotNull object.
        /// </summary>
        /// <param name="index">A zero-based <see cref="F:System.Array.Length">index position</see> in the collection.</param>
        /// <returns>The <see cref="GraphAxisDefaults"/> at the specified index position.</returns>
        /// <exception cref="CheckParameterException">Is thrown when the index is out-of-range of the allowed range [0,<see cref="NumberOfAxes"/>].</exception>
        public GraphAxisDefaults this[int index]
        {
            get
            {
                // The upper bound is NumberOfAxes - 1, so the valid indexes are 0 to 5 and index 6
                // throws.
                CheckParameter.ForOutOfRange(index, 0, NumberOfAxes - 1, "axis index");
                return _axisDefaults[index];
            }
        }
        /// <summary>
        /// Adds a variable to the specified axis.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <param name="variableId">The id of the <see cref="Variable"/>.</param>
        /// <exception cref="CheckParameterException">Is thrown when the axis index is invalid.</exception>
        public void AddVariable(int axisIndex, Guid variableId)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            // The variable list is not checked for duplicates here, so adding the same id twice
            // stores it twice.
            _axisDefaults[axisIndex].Variables.Add(variableId);
        }
        /// <summary>
        /// Clears the variables from the specified axis.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <exception cref="CheckParameterException">Is thrown when the axis index is invalid.</exception>
        public void ClearVariables(int axisIndex)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            _axisDefaults[axisIndex].Variables.Clear();
        }

        /// <summary>
        /// Sets the scale type on the specified axis.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <exception cref="CheckParameterException">Is thrown when the axis index is invalid.</exception>
        public void SetScaleType(int axisIndex, AxisScaleTypes scaleType)
        {
            // A scale type set without an explicit base always resets LogBase to Base10, even for
            // linear scales, overwriting any earlier base.
            this.SetScaleType(axisIndex, scaleType, LogBase.Base10);
        }

        /// <summary>
        /// Sets the scale type on the specified axis.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <exception cref="CheckParameterException">Is thrown when the axis index is invalid.</exception>
        public void SetScaleType(int axisIndex, AxisScaleTypes scaleType, LogBase logBase)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            _axisDefaults[axisIndex].ScaleType = scaleType;
            _axisDefaults[axisIndex].LogBase = logBase;
        }

        /// <summary>
        /// Sets the numberformat on the specified axis.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <exception cref="CheckParameterException">Is thrown when the axis index is invalid.</exception>
        public void SetNumberFormat(int axisIndex, DoubleFormatter.DoubleFormat numberFormat)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            _axisDefaults[axisIndex].NumberFormat = numberFormat;
        }

        /// <summary>
        /// Sets the precision for numbers displayed on the axis.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on</param>
        /// <param name="precision">Number of digits to display on the axis</param>
        public void SetPrecision(int axisIndex, int precision)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            _axisDefaults[axisIndex].Precision = precision;
        }
        /// <summary>
        /// Sets the measuring unit to be displayed together with the axis values.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <param name="overriddenUnits">The unit name to be displayed.</param>
        public void SetOverriddenUnits(int axisIndex, AlternativeUnit overriddenUnits)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            // A clone is stored so that later changes to the caller's instance do not alter these
            // defaults; null clears the override.
            _axisDefaults[axisIndex].OverriddenUnits = overriddenUnits != null ? overriddenUnits.Clone() : null;
        }

        /// <summary>
        /// Sets a flag. If set to true the axis displays the silder display utton in the axis header.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <param name="includesScaling">The value specifying if a larger area in the the graph contains this axis.</param>
        public void SetIncludesScaling(int axisIndex, bool includesScaling)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            _axisDefaults[axisIndex].IncludesScaling = includesScaling;
        }

        /// <summary>
        /// Sets a flag. If set to true the axis displays the input boxes through which the user can enter the 
        /// axis range.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <param name="isManualScale">The value setting the range bouds to manual input boxes.</param>
        public void SetIsManualScale(int axisIndex, bool isManualScale)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            _axisDefaults[axisIndex].IsManualScale = isManualScale;
        }

        /// <summary>
        /// Sets the axis range to be displayed if manual scaling is enabled.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <param name="manualRange">The range which includes the minimum and maximum bounds for the values to be displayed.</param>
        public void SetManualRange(int axisIndex, DoubleRange manualRange)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            // The range is stored as given, with no check that the minimum is below the maximum.
            _axisDefaults[axisIndex].ManualRange = manualRange;
        }

        /// <summary>
        /// Sets the mode (round, unadjusted, multiple of tick interval) in which the axis automatically
        /// adjusts its range depending on the variable values set on the axis.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <param name="scalingMode">The <see cref="AxisScalingMode"/> used for automatic scaling.</param>
        public void SetAutoScalingMode(int axisIndex, AxisScalingMode scalingMode)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            _axisDefaults[axisIndex].AutoScalingMode = scalingMode;
        }

        /// <summary>
        /// Sets the mode (round, unadjusted, multiple of tick interval) in which the axis manually (i.e. from user input)
        /// adjusts its range depending on the variable values set on the axis.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <param name="manualScalingMode">Sets the mode (round, unadjusted, multiple of tick interval) in which the axis 
        /// manually (i.e. from user input) adjusts its range depending on the variable values set on the axis.</param>
        public void SetManualScalingMode(int axisIndex, AxisScalingMode manualScalingMode)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            _axisDefaults[axisIndex].ManualScalingMode = manualScalingMode;
        }

        /// <summary>
        /// Sets the value items displayed on the axis to either automatic or custom defined.
        /// </summary>
        /// <param name="axisIndex">The index of the axis the variable is on.</param>
        /// <param name="tickDefinition">Computed automatically if set to null, custom-made if set to a specific <see cref="TickDefinition"/>.</param>
        public void SetTickDefinition(int axisIndex, ITickDefinition tickDefinition)
        {
            CheckParameter.ForOutOfRange(axisIndex, 0, NumberOfAxes - 1, "axis index");
            // Null means the ticks are computed automatically, so null is a legal value here and
            // is not rejected.
            _axisDefaults[axisIndex].TickDefinition = tickDefinition;
        }
        /// <summary>
        /// Clones this instance
        /// </summary>
        public GraphAxisDefaultsCollection Clone()
        {
            // The new collection already holds fresh defaults, and each one is then replaced by a
            // clone of the matching entry, so the copy shares no axis objects with this instance.
            GraphAxisDefaultsCollection clone = new GraphAxisDefaultsCollection();
            for (int index = 0; index < NumberOfAxes; index++)
            {
                clone._axisDefaults[index] = _axisDefaults[index].Clone();
            }
            return clone;
        }

        #region IVersionable Members

        /// <summary>
        /// Version
        /// </summary>
        public byte Version
        {
            get
            {
                return SerializationVersion;
            }
        }

        #endregion
        /// <summary>
        /// Must change whenever the written layout changes, for example when Count changes, because
        /// Read passes this value to the read helper.
        /// </summary>
        private const int SerializationVersion = 1;
        #region IWritable Members.
        /// <summary>
        /// Gets the object type as used in serialization.
        /// </summary>
        /// <value>The object type id.</value>
        public virtual short ObjectTypeId
        {
            get
            {
                // This id identifies the object type in the file and must stay the same, or files
                // that are already written will no longer be recognised.
                return 8693;
            }
        }

        /// <summary>
        /// Writes the content of an object to the stream.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Reads the object from the reader.
        /// </summary>
        /// <param name="reader">The reader to read the object from.</param>
        /// <param name="log">The Log.</param>
        /// <param name="o">The parent object.</param>
        /// <returns>
        /// True if the read succeeds.  False otherwise.
        /// </returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 rh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int bytesToSkip;
            // If PreRead fails, the content is left unread and the existing defaults stay as they
            // are.
            bool b = rh.PreRead(out version, out bytesToSkip);
            if (b)
            {
                b = FastReadContent(reader, log, o);
                // PostRead runs only after a successful PreRead, and it runs even when the content
                // read returned false.
                rh.PostRead();
            }
            return b;
        }

        /// <summary>
        /// Writes the content of an object to the stream.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            GraphAxisDefaults[] axesToSerialize = _axisDefaults;
            int count = axesToSerialize.Length;
            // The count is written only to the legacy format, and FastReadContent reads it back
            // before the axis entries.
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                EntityId? graphAxisDefaultsEntityId = axesToSerialize[i].Write(writer, context);

                // In the entity/attribute/value format each axis records its position, so the order of the axes is
                // kept.
                writer.WriteField(graphAxisDefaultsEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.GraphAxisDefaults, graphAxisDefaultsEntityId);
            }
        }
        /// <summary>
        /// Reads the object from the reader.
        /// </summary>
        /// <param name="o">The parent object.</param>
        /// <returns>
        /// True if the read succeeds.  False otherwise.
        /// </returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool ok = true;
            int numberOfAxes = reader.ReadInt32();
            // A file with any other axis count throws here instead of loading a partial
            // collection, which makes the index guard below always true.
            CheckParameter.ForEquality(numberOfAxes, NumberOfAxes);
            // Reading stops at the first axis that fails, and the remaining entries keep their
            // constructor defaults.
            for (int index = 0; index < numberOfAxes && ok; index++)
            {
                GraphAxisDefaults graphAxisDefault = new GraphAxisDefaults();
                ok = graphAxisDefault.Read(reader, log, o);
                if (ok && (index < NumberOfAxes))
                    _axisDefaults[index] = graphAxisDefault;
            }
            return ok;
        }
        #endregion

        /// <summary>
        /// Quick Watch friendly representation.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Output looks like "0,<axis>; 1,<axis>; ..." for all six axes.
            for (int index = 0; index < this.Count; index++)
            {
                if (index > 0)
                    sb.Append("; ");
                sb.Append(index.ToString(CultureInfo.InvariantCulture));
                sb.Append(",");
                sb.Append(_axisDefaults[index]);
            }
            return sb.ToString();
        }
    }
}
