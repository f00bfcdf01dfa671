/*
 * Declares the nine axial force control option fields, each typed as string, bool or double, and
 * keyed by this class's Namespace plus its own name. FieldByScalarId maps one fixed Guid to each
 * field, so a caller holding a scalar Guid can reach the typed field, and through its type
 * parameter the kind of value it carries.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationAxialForceControlOptions
    {
        /// <summary>
        /// Namespace is the first part of every keyword in this class; changing it changes the key
        /// of all nine fields.
        /// </summary>
        public const string Namespace = "InstrumentConfigurationAxialForceControlOptions";
        /// <summary>
        /// String-typed, so the out-of-range action is held as text rather than as an enum value.
        /// </summary>
        public static readonly IField<string> AxialForceActionOutsideRange = new Field<string>(Keyword.Intern(Namespace, "AxialForceActionOutsideRange"));
        public static readonly IField<bool> ControlAxialForceActive = new Field<bool>(Keyword.Intern(Namespace, "ControlAxialForceActive"));
        /// <summary>
        /// Both gap change limits are plain doubles; no unit or range is attached here.
        /// </summary>
        public static readonly IField<double> ControlAxialForceMaxGapChangeUp = new Field<double>(Keyword.Intern(Namespace, "ControlAxialForceMaxGapChangeUp"));
        public static readonly IField<double> ControlAxialForceMinGapChangeDown = new Field<double>(Keyword.Intern(Namespace, "ControlAxialForceMinGapChangeDown"));
        public static readonly IField<double> ControlAxialForceSensitivity = new Field<double>(Keyword.Intern(Namespace, "ControlAxialForceSensitivity"));
        public static readonly IField<bool> ControlAxialForceSetInitialValue = new Field<bool>(Keyword.Intern(Namespace, "ControlAxialForceSetInitialValue"));
        public static readonly IField<string> ControlAxialForceType = new Field<string>(Keyword.Intern(Namespace, "ControlAxialForceType"));
        public static readonly IField<double> ControlledAxialForce = new Field<double>(Keyword.Intern(Namespace, "ControlledAxialForce"));
        public static readonly IField<string> ProportionalForceMode = new Field<string>(Keyword.Intern(Namespace, "ProportionalForceMode"));
        /// <summary>
        /// Nine Guid/field pairs in declaration order; a new field needs both a declaration above
        /// and a pair here, or Guid lookups will not find it.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("729c4e08-ba5a-47ec-a374-5a9059791a21"), AxialForceActionOutsideRange,
                new Guid("c2cd96ca-e9cc-4ddf-8639-4b42bf54fdfd"), ControlAxialForceActive,
                new Guid("a3a0c62e-e8f8-4d74-9ad7-99d93992c04d"), ControlAxialForceMaxGapChangeUp,
                new Guid("b7fb482f-fef4-4332-90b2-0cd131675e28"), ControlAxialForceMinGapChangeDown,
                new Guid("3fcfda4d-2f4c-4d07-b2f3-3b1b9fdc4af7"), ControlAxialForceSensitivity,
                new Guid("3a75d90a-c10f-4e73-9c7c-0288419d0c9a"), ControlAxialForceSetInitialValue,
                new Guid("84d49d8b-f37e-421c-94bb-a1191a3222ba"), ControlAxialForceType,
                new Guid("6ef032b9-3655-4dc6-9f28-12a88e2ff40f"), ControlledAxialForce,
                new Guid("f96c6fb2-3b2f-4855-bb4e-9baf2738cdd4"), ProportionalForceMode);
    }
}
