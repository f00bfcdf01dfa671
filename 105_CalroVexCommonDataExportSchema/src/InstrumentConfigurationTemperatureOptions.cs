/*
 * Declares twenty temperature option fields, eleven doubles, four bools, four strings and one
 * DateTime, each keyed by the InstrumentConfigurationTemperatureOptions namespace plus its own
 * name. FieldByScalarId maps a fixed Guid to each of them in declaration order, so a scalar Guid
 * leads to the typed field and the type of value it holds.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationTemperatureOptions
    {
        public const string Namespace = "InstrumentConfigurationTemperatureOptions";
        /// <summary>
        /// Compensation, offset and span for the current temperature system are three separate
        /// doubles; the class does not combine them.
        /// </summary>
        public static readonly IField<double> CurrentTemperatureSystemCompensation = new Field<double>(Keyword.Intern(Namespace, "CurrentTemperatureSystemCompensation"));
        public static readonly IField<double> CurrentTemperatureSystemOffset = new Field<double>(Keyword.Intern(Namespace, "CurrentTemperatureSystemOffset"));
        public static readonly IField<double> CurrentTemperatureSystemSpan = new Field<double>(Keyword.Intern(Namespace, "CurrentTemperatureSystemSpan"));
        /// <summary>
        /// GapTemperatureCompensationEnabled is the bool switch, while GapTemperatureCompensation
        /// further down holds a double value; they are distinct fields with distinct keys.
        /// </summary>
        public static readonly IField<bool> GapTemperatureCompensationEnabled = new Field<bool>(Keyword.Intern(Namespace, "GapTemperatureCompensationEnabled"));
        public static readonly IField<bool> PurgeGasOnlyNoActiveCooling = new Field<bool>(Keyword.Intern(Namespace, "PurgeGasOnlyNoActiveCooling"));
        public static readonly IField<bool> TemperatureControlEnabled = new Field<bool>(Keyword.Intern(Namespace, "TemperatureControlEnabled"));
        /// <summary>
        /// TemperatureSystemControl and TemperatureSystemControlName are both strings but separate
        /// fields, each keyed by its own name.
        /// </summary>
        public static readonly IField<string> TemperatureSystemControl = new Field<string>(Keyword.Intern(Namespace, "TemperatureSystemControl"));
        public static readonly IField<bool> UpperTemperatureSystemFitted = new Field<bool>(Keyword.Intern(Namespace, "UpperTemperatureSystemFitted"));
        /// <summary>
        /// Wait duration and wait tolerance are doubles; no unit or range is attached here.
        /// </summary>
        public static readonly IField<double> TemperatureWaitDuration = new Field<double>(Keyword.Intern(Namespace, "TemperatureWaitDuration"));
        public static readonly IField<double> TemperatureWaitTolerance = new Field<double>(Keyword.Intern(Namespace, "TemperatureWaitTolerance"));
        /// <summary>
        /// Circulator operating mode and cooling fluid are held as text.
        /// </summary>
        public static readonly IField<string> CirculatorOperatingMode = new Field<string>(Keyword.Intern(Namespace, "CirculatorOperatingMode"));
        public static readonly IField<string> CoolingFluid = new Field<string>(Keyword.Intern(Namespace, "CoolingFluid"));
        /// <summary>
        /// The only DateTime field in this class.
        /// </summary>
        public static readonly IField<DateTime> GeometryGapTemperatureCompensationCalibrationDate = new Field<DateTime>(Keyword.Intern(Namespace, "GeometryGapTemperatureCompensationCalibrationDate"));
        public static readonly IField<string> TemperatureSystemControlName = new Field<string>(Keyword.Intern(Namespace, "TemperatureSystemControlName"));
        public static readonly IField<double> CoolingWaterRange = new Field<double>(Keyword.Intern(Namespace, "CoolingWaterRange"));
        public static readonly IField<double> CoolingWaterTemperature = new Field<double>(Keyword.Intern(Namespace, "CoolingWaterTemperature"));
        public static readonly IField<double> GapTemperatureCompensation = new Field<double>(Keyword.Intern(Namespace, "GapTemperatureCompensation"));
        /// <summary>
        /// Gradient calibration offset and span are a pair of doubles, separate from the current
        /// system offset and span above.
        /// </summary>
        public static readonly IField<double> GradientCalibrationOffset = new Field<double>(Keyword.Intern(Namespace, "GradientCalibrationOffset"));
        public static readonly IField<double> GradientCalibrationSpan = new Field<double>(Keyword.Intern(Namespace, "GradientCalibrationSpan"));
        public static readonly IField<double> UHPThermalMass = new Field<double>(Keyword.Intern(Namespace, "UHPThermalMass"));
        /// <summary>
        /// Twenty Guid/field pairs, one per declared field in the same order; a field left out of
        /// this list still exists but cannot be reached by Guid.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("e70b1cc3-d3ff-4792-9074-7a00d35b325b"), CurrentTemperatureSystemCompensation,
                new Guid("21425b36-4999-43a8-a1c4-037c7ad9fa7c"), CurrentTemperatureSystemOffset,
                new Guid("f68d74e1-0820-4f5e-acd2-e2167d370bd7"), CurrentTemperatureSystemSpan,
                new Guid("579afb93-2529-48cf-870c-0f13a4e24231"), GapTemperatureCompensationEnabled,
                new Guid("49624e6a-fbbe-4244-90fa-000fcf9c6941"), PurgeGasOnlyNoActiveCooling,
                new Guid("d89733e0-2411-4ddb-810a-f5d26622b012"), TemperatureControlEnabled,
                new Guid("d0e166b4-4fd2-4bd0-a4af-5689f68eaa3b"), TemperatureSystemControl,
                new Guid("23b222cb-2368-4682-883f-ff8423ed5ec7"), UpperTemperatureSystemFitted,
                new Guid("67f1d6ba-05c5-4b0f-bbad-61e33603c607"), TemperatureWaitDuration,
                new Guid("04205691-ad07-4674-9b67-b8a6a7773b01"), TemperatureWaitTolerance,
                new Guid("6cf99015-004e-49f8-9ead-63c73e5af65e"), CirculatorOperatingMode,
                new Guid("ce6fa5d3-9372-4163-8a79-20b3a56927f4"), CoolingFluid,
                new Guid("50cec5c5-911a-4b2e-9df3-ab6f7999f2c5"), GeometryGapTemperatureCompensationCalibrationDate,
                new Guid("e2cef9ca-9a16-48c0-b182-163df267635b"), TemperatureSystemControlName,
                new Guid("5acf17cf-e0f2-4618-b5c1-137724c6c968"), CoolingWaterRange,
                new Guid("6e72301a-cf05-4eb9-88ee-5148694c0373"), CoolingWaterTemperature,
                new Guid("c2f474f1-c40d-44a4-9a8a-e34806c9c47d"), GapTemperatureCompensation,
                new Guid("96ad1cd2-9aea-4c73-92c7-81d260fc847e"), GradientCalibrationOffset,
                new Guid("2f818cb5-be0c-4a48-87da-f0ba27922308"), GradientCalibrationSpan,
                new Guid("6413d383-ce93-4267-b8de-1f6df6150ffe"), UHPThermalMass);
    }
}
