/*
 * Describes one geometry scalar for data export: its Guid, an optional overriding name and the
 * export field it maps to. The typed factory methods limit the field to double, int, string or
 * bool, while the private constructor stores it as an untyped IField. The overloads without a name
 * leave OverriddenName null. Values are immutable, and UpdateWith builds a changed copy instead of
 * modifying the original.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
  using System;
  using Immutable2;
  using CalroVex.Common.General;

  public struct GeometryDimensionInformation
  {
    /// <summary>
    /// The typed overloads let callers fix the field's value type at compile time. All eight funnel
    /// into the same private constructor.
    /// </summary>
    public static GeometryDimensionInformation CreateDouble(Guid scalarId,
                                                            string overriddenName,
                                                            IField<double> dataExportField) =>
      new GeometryDimensionInformation(scalarId, overriddenName, dataExportField);

    public static GeometryDimensionInformation CreateInt32(Guid scalarId,
                                                           string overriddenName,
                                                           IField<int> dataExportField) =>
      new GeometryDimensionInformation(scalarId, overriddenName, dataExportField);

    public static GeometryDimensionInformation CreateString(Guid scalarId,
                                                            string overriddenName,
                                                            IField<string> dataExportField) =>
      new GeometryDimensionInformation(scalarId, overriddenName, dataExportField);

    public static GeometryDimensionInformation CreateBoolean(Guid scalarId,
                                                            string overriddenName,
                                                            IField<bool> dataExportField) =>
      new GeometryDimensionInformation(scalarId, overriddenName, dataExportField);

    /// <summary>
    /// These overloads pass null for OverriddenName, so entries built this way carry no name
    /// override.
    /// </summary>
    public static GeometryDimensionInformation CreateDouble(Guid scalarId,
                                                            IField<double> dataExportField) =>
      new GeometryDimensionInformation(scalarId, null, dataExportField);

    public static GeometryDimensionInformation CreateInt32(Guid scalarId,
                                                           IField<int> dataExportField) =>
      new GeometryDimensionInformation(scalarId, null, dataExportField);

    public static GeometryDimensionInformation CreateString(Guid scalarId,
                                                            IField<string> dataExportField) =>
      new GeometryDimensionInformation(scalarId, null, dataExportField);

    public static GeometryDimensionInformation CreateBoolean(Guid scalarId,
                                                             IField<bool> dataExportField) =>
      new GeometryDimensionInformation(scalarId, null, dataExportField);

    private GeometryDimensionInformation(Guid scalarId, string overriddenName, IField dataExportField)
    {
      ScalarId = scalarId;
      OverriddenName = overriddenName;
      DataExportField = dataExportField;
    }

    /// <summary>
    /// Returns a new value in which each supplied argument replaces the matching field. Each
    /// argument left at its default is given the current field as the fallback for
    /// GetValueOrDefault. Example: UpdateWith(overriddenName: "x") keeps ScalarId and
    /// DataExportField and changes only the name. dataExportField is an untyped IField here, unlike
    /// in the factory methods.
    /// </summary>
    public GeometryDimensionInformation UpdateWith(OptionalArgument<Guid> scalarId = default(OptionalArgument<Guid>),
                                                   OptionalArgument<string> overriddenName = default(OptionalArgument<string>),
                                                   OptionalArgument<IField> dataExportField = default(OptionalArgument<IField>)) =>
      new GeometryDimensionInformation(
        scalarId.GetValueOrDefault(ScalarId),
        overriddenName.GetValueOrDefault(OverriddenName),
        dataExportField.GetValueOrDefault(DataExportField)
      );

    /// <summary>
    /// The readonly fields make the struct immutable. default(GeometryDimensionInformation) has a
    /// null OverriddenName and a null DataExportField.
    /// </summary>
    public readonly Guid ScalarId;
    public readonly string OverriddenName;
    public readonly IField DataExportField;
  }
}
