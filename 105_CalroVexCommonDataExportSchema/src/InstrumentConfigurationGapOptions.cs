/*
 * Declares thirteen gap option fields, nine doubles, three strings and one bool, each keyed under
 * the InstrumentConfigurationGapOptions namespace. FieldByScalarId maps a fixed Guid to every one
 * of them in declaration order, so a scalar Guid resolves to its typed field.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationGapOptions
    {
        public const string Namespace = "InstrumentConfigurationGapOptions";
        /// <summary>
        /// The axial force for sample compression and the axial force for gap zero are separate
        /// fields; AxialForceForGapZero is declared last but keyed the same way.
        /// </summary>
        public static readonly IField<double> AxialForceForSampleCompression = new Field<double>(Keyword.Intern(Namespace, "AxialForceForSampleCompression"));
        public static readonly IField<double> ClosureDistance = new Field<double>(Keyword.Intern(Namespace, "ClosureDistance"));
        /// <summary>
        /// Closure profile, gap zero mode and start-of-test handling are strings, so their choices
        /// are carried as text.
        /// </summary>
        public static readonly IField<string> ClosureProfile = new Field<string>(Keyword.Intern(Namespace, "ClosureProfile"));
        public static readonly IField<double> ClosureVelocity = new Field<double>(Keyword.Intern(Namespace, "ClosureVelocity"));
        /// <summary>
        /// The coarse, fine and other gap velocities are three independent doubles with distinct
        /// keys.
        /// </summary>
        public static readonly IField<double> GapVelocityCoarse = new Field<double>(Keyword.Intern(Namespace, "GapVelocityCoarse"));
        public static readonly IField<double> GapVelocityFine = new Field<double>(Keyword.Intern(Namespace, "GapVelocityFine"));
        public static readonly IField<double> GapVelocityOther = new Field<double>(Keyword.Intern(Namespace, "GapVelocityOther"));
        public static readonly IField<string> GapZeroMode = new Field<string>(Keyword.Intern(Namespace, "GapZeroMode"));
        public static readonly IField<string> GapHandlingAtStartOfTest = new Field<string>(Keyword.Intern(Namespace, "GapHandlingAtStartOfTest"));
        public static readonly IField<double> GapTolerance = new Field<double>(Keyword.Intern(Namespace, "GapTolerance"));
        public static readonly IField<double> GapWaitDuration = new Field<double>(Keyword.Intern(Namespace, "GapWaitDuration"));
        /// <summary>
        /// The only bool field in this class.
        /// </summary>
        public static readonly IField<bool> OverrideWaitForGap = new Field<bool>(Keyword.Intern(Namespace, "OverrideWaitForGap"));
        public static readonly IField<double> AxialForceForGapZero = new Field<double>(Keyword.Intern(Namespace, "AxialForceForGapZero"));
        /// <summary>
        /// Thirteen Guid/field pairs; each field appears once, so the map holds one entry per
        /// declared field.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("e75c18dd-0c5f-41e5-9138-89126ca8492f"), AxialForceForSampleCompression,
                new Guid("55898f2e-df43-4ea0-9e42-a914b1dcb646"), ClosureDistance,
                new Guid("0870e6be-8942-4e85-945c-2a2c42389543"), ClosureProfile,
                new Guid("8967d5cb-705a-4dd8-8317-a705e00d6c24"), ClosureVelocity,
                new Guid("4ae7c179-cc64-491d-ada7-0adf035f0893"), GapVelocityCoarse,
                new Guid("8ee7a458-5b7b-4433-9505-db436fb96599"), GapVelocityFine,
                new Guid("d3fa06ff-7968-48bf-b03f-f49d55e27e10"), GapVelocityOther,
                new Guid("838504f9-9c8d-4daf-a9cc-007afbf3a366"), GapZeroMode,
                new Guid("298ef8fc-95b8-4d2c-9d78-836ed1dfa157"), GapHandlingAtStartOfTest,
                new Guid("89fb1129-53a8-456e-9895-bc052f78dd3e"), GapTolerance,
                new Guid("c862208d-22dd-4bbf-b3b4-b09db87772eb"), GapWaitDuration,
                new Guid("61afade4-7d81-479a-b889-f29d9bf3e60e"), OverrideWaitForGap,
                new Guid("6349d60c-348a-4ec7-af8e-5f15bc1dfb72"), AxialForceForGapZero);
    }
}
