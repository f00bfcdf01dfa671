/*
 * Declares the flow option fields, four bools and four doubles, each keyed by the
 * InstrumentConfigurationFlowOptions namespace and its own name. FieldByScalarId ties each field
 * to a fixed Guid, so code holding a scalar Guid can find the matching field and, through its type
 * parameter, the type of value it expects.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationFlowOptions
    {
        public const string Namespace = "InstrumentConfigurationFlowOptions";
        /// <summary>
        /// The boolean flags come first except FlowZeroStrainAtStartOfStep, which is declared last;
        /// declaration order has no effect on the keys, which come from names alone.
        /// </summary>
        public static readonly IField<bool> FlowCollectAllPoints = new Field<bool>(Keyword.Intern(Namespace, "FlowCollectAllPoints"));
        public static readonly IField<bool> FlowCollectNegativeShearRateData = new Field<bool>(Keyword.Intern(Namespace, "FlowCollectNegativeShearRateData"));
        public static readonly IField<bool> FlowInertiaCorrection = new Field<bool>(Keyword.Intern(Namespace, "FlowInertiaCorrection"));
        /// <summary>
        /// Velocity and torque values are plain doubles; no unit is attached to them here.
        /// </summary>
        public static readonly IField<double> FlowNonSteadyStateMinimumVelocity = new Field<double>(Keyword.Intern(Namespace, "FlowNonSteadyStateMinimumVelocity"));
        public static readonly IField<double> FlowTorqueLimit = new Field<double>(Keyword.Intern(Namespace, "FlowTorqueLimit"));
        public static readonly IField<double> FlowVelocityLimit = new Field<double>(Keyword.Intern(Namespace, "FlowVelocityLimit"));
        public static readonly IField<double> FlowVelocityTolerance = new Field<double>(Keyword.Intern(Namespace, "FlowVelocityTolerance"));
        public static readonly IField<bool> FlowZeroStrainAtStartOfStep = new Field<bool>(Keyword.Intern(Namespace, "FlowZeroStrainAtStartOfStep"));
        /// <summary>
        /// Eight pairs matching the eight fields; a field declared without a pair here cannot be
        /// reached by Guid.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("b4e14fd0-22d9-49a1-805a-fff13c3b5249"), FlowCollectAllPoints,
                new Guid("47c77368-70a5-4c50-9fdc-3adf6bbd1963"), FlowCollectNegativeShearRateData,
                new Guid("f54ce229-9f67-4efa-900c-def4561b485c"), FlowInertiaCorrection,
                new Guid("50dc337a-e950-4385-a267-06e5318943fe"), FlowNonSteadyStateMinimumVelocity,
                new Guid("1222eae6-4816-4bd5-a42a-4748e91c0d71"), FlowTorqueLimit,
                new Guid("dc1601fd-eaa9-4f23-b438-42cc1e9b5f7e"), FlowVelocityLimit,
                new Guid("385217ef-bafc-4a68-98a2-04b562459eb1"), FlowVelocityTolerance,
                new Guid("98bc0016-4c25-46a3-981a-417e204c5f09"), FlowZeroStrainAtStartOfStep);
    }
}
