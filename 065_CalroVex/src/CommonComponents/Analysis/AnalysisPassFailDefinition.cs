/*
 * Holds one pass/fail rule for an analysis parameter: which parameter it targets (kind plus
 * index), which of three range styles applies, and the numbers for each style. From these it
 * derives a lower and upper bound or a pass/fail verdict for a value. All three styles keep their
 * numbers side by side, so changing PassFailType keeps the other style's values instead of
 * clearing them. Storage goes through the fast serialization helpers, and Write and Read must
 * handle the same fields in the same order.
 */
using System;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// A single analysis pass/fail definition that tests a calculated or
    /// output parameter value against a min/max range or a target and tolerance.
    /// </summary>
    public class AnalysisPassFailDefinition :
        IWritable,
        ILegacyFormatReadable,
        IDeepCopyableFrom
    {
        #region Construction

        public AnalysisPassFailDefinition()
        {
        }

        #endregion
        #region Properties

        public AnalysisParameterType ParameterType { get; set; }

        /// <summary>
        /// Position in the list chosen by ParameterType; the form sets it to the index it found in
        /// the model's calculated or output parameter list.
        /// </summary>
        public int ParameterIndex { get; set; }

        public AnalysisPassFailType PassFailType { get; set; }

        /// <summary>
        /// Min and Max are read only for the MinMax type; Target is shared by both tolerance types,
        /// which then use PercentageTolerance or ValueTolerance.
        /// </summary>
        public double Min { get; set; }

        public double Max { get; set; }

        public double Target { get; set; }

        public double PercentageTolerance { get; set; }

        public double ValueTolerance { get; set; }

        /// <summary>
        /// Lower bound for the current type; NaN when PassFailType matches none of the three cases.
        /// </summary>
        public double EffectiveMin
        {
            get
            {
                var min = double.NaN;

                switch (PassFailType)
                {
                    case AnalysisPassFailType.MinMax:
                        min = Min;
                        break;

                    case AnalysisPassFailType.TargetAndPercentTolerance:
                        // The percentage is taken of Target: Target 50 and PercentageTolerance 10
                        // give 50 - 0.5 * 10 = 45. No absolute value is taken here, so a negative
                        // Target puts this bound above EffectiveMax.
                        min = Target - Target/100.0 * PercentageTolerance;
                        break;

                    case AnalysisPassFailType.TargetAndValueTolerance:
                        min = Target - ValueTolerance;
                        break;
                }

                return min;
            }
        }

        public double EffectiveMax
        {
            get
            {
                var max = double.NaN;

                switch (PassFailType)
                {
                    case AnalysisPassFailType.MinMax:
                        max = Max;
                        break;

                    case AnalysisPassFailType.TargetAndPercentTolerance:
                        // Mirrors EffectiveMin: Target 50 and 10 percent give 50 + 5 = 55.
                        max = Target + Target/100.0 * PercentageTolerance;
                        break;

                    case AnalysisPassFailType.TargetAndValueTolerance:
                        max = Target + ValueTolerance;
                        break;
                }

                return max;
            }
        }

        /// <summary>
        /// Localized label for the current type; the form fills its type combo box by setting each
        /// enum value in turn and reading this text, so item position and enum value line up.
        /// </summary>
        public string PassFailTypeText
        {
            get
            {
                switch (PassFailType)
                {
                    case AnalysisPassFailType.MinMax:
                        return Properties.Resources.PassFailMinMax;

                    case AnalysisPassFailType.TargetAndPercentTolerance:
                        return Properties.Resources.PassFailTargetAndPercentTolerance;

                    case AnalysisPassFailType.TargetAndValueTolerance:
                        return Properties.Resources.PassFailTargetAndValueTolerance;
                }

                // Reached for any value outside the three known types.
                return string.Empty;
            }
        }

        #endregion
        #region Operations

        /// <summary>
        /// True only when value lies strictly inside the range, so a value equal to a bound fails;
        /// an unknown type always fails.
        /// </summary>
        public bool TestValue (double value)
        {
            bool pass = false;

            switch (PassFailType)
            {
                case AnalysisPassFailType.MinMax:
                    // Example: Min 0 and Max 10 pass 5 but fail both 0 and 10.
                    pass = value > Min && value < Max;
                    break;

                case AnalysisPassFailType.TargetAndPercentTolerance:
                    // Abs keeps the band symmetric even when Target is negative: Target -50 with
                    // 10 percent gives d = 5, so values between -55 and -45 pass.
                    var d = Math.Abs(Target/100.0 * PercentageTolerance);
                    pass = value > Target - d && value < Target + d;
                    break;

                case AnalysisPassFailType.TargetAndValueTolerance:
                    // ValueTolerance is used as given, without Abs, so a negative tolerance makes
                    // the two comparisons contradict each other and every value fails.
                    pass = value > Target - ValueTolerance && value < Target + ValueTolerance;
                    break;
            }

            return pass;
        }

        #endregion
        #region Fast I/O
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {

            // The id comes from the writer, which is given entityIdToUse; it is also returned so
            // the caller can refer to this entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // The helper receives the type id and version, along with FastWriteContent as the
            // callback that writes the fields.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version,
                   FastWriteContent, context);

            return entityId;
        }

        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte r_version;
            int r_dataLength;
            // Content is read, and PostRead called, only when PreRead reports success; otherwise
            // the properties keep their current values and false is returned.
            bool readValid = helper.PreRead(out r_version, out r_dataLength);

            if (readValid)
            {
                FastReadContent(reader);
                helper.PostRead();
            }

            return readValid;
        }

        /// <summary>
        /// Field order must match FastReadContent: three integers (parameter type, index, pass/fail
        /// type), then Min, Max, Target, PercentageTolerance and ValueTolerance. Enum fields carry
        /// both this assembly's enum type and the legacy-format one, and every field uses the same
        /// format flag.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteEnumField(entityId, Fields.AnalysisParameterType, typeof(AnalysisParameterType),
                                  typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisParameterType),
                                  (int)ParameterType, TargetFormatFlags.LT651ParserVersion);

            writer.WriteField(entityId, Fields.IndexInt32, ParameterIndex, TargetFormatFlags.LT651ParserVersion);

            writer.WriteEnumField(entityId, Fields.AnalysisPassFailType, typeof(AnalysisPassFailType),
                                  typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisPassFailType), (int)PassFailType, TargetFormatFlags.LT651ParserVersion);

            writer.WriteField(entityId, Fields.MinDouble, Min, TargetFormatFlags.LT651ParserVersion);
            writer.WriteField(entityId, Fields.MaxDouble, Max, TargetFormatFlags.LT651ParserVersion);
            writer.WriteField(entityId, Fields.DoubleTargetValue, Target, TargetFormatFlags.LT651ParserVersion);
            writer.WriteField(entityId, Fields.DoublePercentageTolerance, PercentageTolerance, TargetFormatFlags.LT651ParserVersion);
            writer.WriteField(entityId, Fields.DoubleValueTolerance, ValueTolerance, TargetFormatFlags.LT651ParserVersion);
        }

        private void FastReadContent(System.IO.BinaryReader reader)
        {
            // Enums are read back as raw Int32 values with no range check; a number outside the
            // three types turns the bounds into NaN and makes TestValue fail.
            ParameterType = (AnalysisParameterType)reader.ReadInt32();
            ParameterIndex = reader.ReadInt32();
            PassFailType = (AnalysisPassFailType)reader.ReadInt32();
            Min = reader.ReadDouble();
            Max = reader.ReadDouble();
            Target = reader.ReadDouble();
            PercentageTolerance = reader.ReadDouble();
            ValueTolerance = reader.ReadDouble();
        }

        /// <summary>
        /// Version and ObjectTypeId are given to both the write helper and the read helper, so
        /// together they describe every record this class writes and expects to read.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }

        private short ObjectTypeId
        {
            get { return 12083; }
        }

        /// <summary>
        /// Copies all eight stored properties from another AnalysisPassFailDefinition. The as cast
        /// yields null for any other type, and that result goes to CheckParameter.ForAsFailure
        /// before any field is read.
        /// </summary>
        public void CopyFrom(object o)
        {
            AnalysisPassFailDefinition definition = o as AnalysisPassFailDefinition;

            // Check parameter
            CheckParameter.ForAsFailure(definition, null);

            this.ParameterType = definition.ParameterType;
            this.ParameterIndex = definition.ParameterIndex;
            this.PassFailType = definition.PassFailType;
            this.Min = definition.Min;
            this.Max = definition.Max;
            this.Target = definition.Target;
            this.PercentageTolerance = definition.PercentageTolerance;
            this.ValueTolerance = definition.ValueTolerance;
        }
        #endregion
    }
}
