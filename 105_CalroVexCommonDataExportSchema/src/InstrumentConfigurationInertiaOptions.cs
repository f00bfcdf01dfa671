/*
 * Declares the instrument inertia value and its calibration date as fields and maps a fixed scalar
 * Guid to each.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationInertiaOptions
    {
        public const string Namespace = "InstrumentConfigurationInertiaOptions";
        public static readonly IField<double> InstrumentInertia = new Field<double>(Keyword.Intern(Namespace, "InstrumentInertia"));
        /// <summary>
        /// Typed as DateTime, so a caller reads it as a date rather than as text.
        /// </summary>
        public static readonly IField<DateTime> InstrumentInertiaCalibrationDate = new Field<DateTime>(Keyword.Intern(Namespace, "InstrumentInertiaCalibrationDate"));
        /// <summary>
        /// Two pairs: a Guid for the inertia value, then a Guid for its calibration date.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("6594d858-7e8d-402c-8554-12377d9f33c0"), InstrumentInertia,
                new Guid("d0402a5a-d5c3-471c-aae2-ebfb061924e0"), InstrumentInertiaCalibrationDate);
    }
}
