/*
 * Declares the three experiment limit fields, all doubles, and maps a fixed scalar Guid to each
 * for lookup.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationExperimentOptions
    {
        public const string Namespace = "InstrumentConfigurationExperimentOptions";
        /// <summary>
        /// The maximum and minimum axial force limits are separate double fields with distinct
        /// keys.
        /// </summary>
        public static readonly IField<double> MaximumAxialForceLimit = new Field<double>(Keyword.Intern(Namespace, "MaximumAxialForceLimit"));
        public static readonly IField<double> MinimumAxialForceLimit = new Field<double>(Keyword.Intern(Namespace, "MinimumAxialForceLimit"));
        public static readonly IField<double> TemperatureToleranceResults = new Field<double>(Keyword.Intern(Namespace, "TemperatureToleranceResults"));
        /// <summary>
        /// Three pairs, one per field, Guid first then field.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("efa4666e-cc4d-44e0-8bd8-43abc8002de0"), MaximumAxialForceLimit,
                new Guid("c6e8993a-1764-48bc-989c-7a9aded71cda"), MinimumAxialForceLimit,
                new Guid("d576f323-85e6-4a63-a1b0-37b971394340"), TemperatureToleranceResults);
    }
}
