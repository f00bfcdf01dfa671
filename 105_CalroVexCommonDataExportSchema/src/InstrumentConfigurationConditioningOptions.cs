/*
 * Declares three conditioning option fields of mixed types, one bool, one string and one double,
 * and maps a fixed scalar Guid to each.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationConditioningOptions
    {
        public const string Namespace = "InstrumentConfigurationConditioningOptions";
        public static readonly IField<bool> ZeroAxialForceBeforeRun = new Field<bool>(Keyword.Intern(Namespace, "ZeroAxialForceBeforeRun"));
        /// <summary>
        /// Despite its name this field holds a string, not a bool, so its values are text.
        /// </summary>
        public static readonly IField<string> ZeroSpeedAfterPreshear = new Field<string>(Keyword.Intern(Namespace, "ZeroSpeedAfterPreshear"));
        public static readonly IField<double> ZeroVelocityThreshold = new Field<double>(Keyword.Intern(Namespace, "ZeroVelocityThreshold"));
        /// <summary>
        /// Keyed by Guid; each value is one of the three fields above, stored as untyped IField.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("04356c65-288a-404b-9382-242066276b4f"), ZeroAxialForceBeforeRun,
                new Guid("fbd66f05-b25e-47bc-be1f-ac4cd3348df5"), ZeroSpeedAfterPreshear,
                new Guid("31181b34-4b86-4b6f-a771-4598da0a101b"), ZeroVelocityThreshold);
    }
}
