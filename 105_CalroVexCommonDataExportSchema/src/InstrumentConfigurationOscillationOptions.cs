/*
 * Declares six oscillation option fields, all doubles, covering displacement, raw phase, torque
 * and velocity limits and tolerances, and maps a fixed scalar Guid to each. Because every field
 * here is a double, any field resolved through FieldByScalarId in this class carries a numeric
 * value.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationOscillationOptions
    {
        public const string Namespace = "InstrumentConfigurationOscillationOptions";
        /// <summary>
        /// Limits and tolerances are separate fields per quantity: displacement and torque have
        /// both, raw phase only a limit and velocity only a tolerance.
        /// </summary>
        public static readonly IField<double> OscillationDisplacementLimit = new Field<double>(Keyword.Intern(Namespace, "OscillationDisplacementLimit"));
        public static readonly IField<double> OscillationDisplacementTolerance = new Field<double>(Keyword.Intern(Namespace, "OscillationDisplacementTolerance"));
        public static readonly IField<double> OscillationRawPhaseLimit = new Field<double>(Keyword.Intern(Namespace, "OscillationRawPhaseLimit"));
        public static readonly IField<double> OscillationTorqueLimit = new Field<double>(Keyword.Intern(Namespace, "OscillationTorqueLimit"));
        public static readonly IField<double> OscillationTorqueTolerance = new Field<double>(Keyword.Intern(Namespace, "OscillationTorqueTolerance"));
        public static readonly IField<double> OscillationVelocityTolerance = new Field<double>(Keyword.Intern(Namespace, "OscillationVelocityTolerance"));
        /// <summary>
        /// Six Guid/field pairs; values are stored as IField, so a caller needs
        /// IField&lt;double&gt; to use the typed form.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("5de64625-4db3-4a64-8cfc-98c5d5007178"), OscillationDisplacementLimit,
                new Guid("c4976c1b-eb4a-40eb-90e5-3f71df77152d"), OscillationDisplacementTolerance,
                new Guid("a7f20cff-aba8-49dd-9a7a-fec08325aa0b"), OscillationRawPhaseLimit,
                new Guid("8cc25717-1ceb-4aa8-88d7-a3fac68c5396"), OscillationTorqueLimit,
                new Guid("dae68e5d-5bdc-47bb-9c70-755249b8c7fb"), OscillationTorqueTolerance,
                new Guid("07897df2-91e0-42f6-85bd-c212633fdd4b"), OscillationVelocityTolerance);
    }
}
