/*
 * Names the version strings recorded for an instrument's configuration. There is one string-typed
 * field per component, and a separate bootloader field where one is declared, all keyed under the
 * InstrumentConfigurationVersions namespace. FieldByScalarId then links three of those fields to
 * fixed GUIDs, so a scalar value that carries one of those IDs can be matched to the field it
 * belongs in. The other 21 fields have no entry in that map.
 */
using System;

using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class InstrumentConfigurationVersions
  {
    public const string Namespace = "InstrumentConfigurationVersions";

    /// <summary>
    /// Every field here is typed string, so versions are held as text rather than as parsed
    /// numbers. In each case the keyword name is the same as the C# field name.
    /// </summary>
    public static readonly IField<string> CommonIDD =
      new Field<string>(Keyword.Intern(Namespace, "CommonIDD"));

    public static readonly IField<string> Cortex =
      new Field<string>(Keyword.Intern(Namespace, "Cortex"));

    public static readonly IField<string> Driver =
      new Field<string>(Keyword.Intern(Namespace, "Driver"));

    public static readonly IField<string> GDM =
      new Field<string>(Keyword.Intern(Namespace, "GDM"));

    public static readonly IField<string> GDMBootloader =
      new Field<string>(Keyword.Intern(Namespace, "GDMBootloader"));

    public static readonly IField<string> BlendingGDM =
      new Field<string>(Keyword.Intern(Namespace, "BlendingGDM"));

    public static readonly IField<string> BlendingGDMBootloader =
      new Field<string>(Keyword.Intern(Namespace, "BlendingGDMBootloader"));

    public static readonly IField<string> Touchscreen =
      new Field<string>(Keyword.Intern(Namespace, "Touchscreen"));

    public static readonly IField<string> FEP =
      new Field<string>(Keyword.Intern(Namespace, "FEP"));

    public static readonly IField<string> FEPBootloader =
      new Field<string>(Keyword.Intern(Namespace, "FEPBootloader"));

    public static readonly IField<string> FEPFirmwareRevision =
      new Field<string>(Keyword.Intern(Namespace, "FEPFirmwareRevision"));

    public static readonly IField<string> AutoSampler =
      new Field<string>(Keyword.Intern(Namespace, "AutoSampler"));

    public static readonly IField<string> AutoSamplerBootloader =
      new Field<string>(Keyword.Intern(Namespace, "AutoSamplerBootloader"));

    public static readonly IField<string> FCM =
      new Field<string>(Keyword.Intern(Namespace, "FCM"));

    public static readonly IField<string> FCMBootloader =
      new Field<string>(Keyword.Intern(Namespace, "FCMBootloader"));

    public static readonly IField<string> LNPump =
      new Field<string>(Keyword.Intern(Namespace, "LNPump"));

    public static readonly IField<string> LNPumpBootloader =
      new Field<string>(Keyword.Intern(Namespace, "LNPumpBootloader"));

    public static readonly IField<string> Transducer =
      new Field<string>(Keyword.Intern(Namespace, "Transducer"));

    public static readonly IField<string> TransducerBootloader =
      new Field<string>(Keyword.Intern(Namespace, "TransducerBootloader"));

    public static readonly IField<string> PCU =
      new Field<string>(Keyword.Intern(Namespace, "PCU"));

    public static readonly IField<string> PCUBootloader =
      new Field<string>(Keyword.Intern(Namespace, "PCUBootloader"));

    public static readonly IField<string> InstrumentFirmwareVersion =
      new Field<string>(Keyword.Intern(Namespace, "InstrumentFirmwareVersion"));

    public static readonly IField<string> FirmwareConfigurationVersion =
      new Field<string>(Keyword.Intern(Namespace, "FirmwareConfigurationVersion"));

    public static readonly IField<string> FirmwareParameterVersion =
      new Field<string>(Keyword.Intern(Namespace, "FirmwareParameterVersion"));

    /// <summary>
    /// Static initializers run in textual order, so this map must stay below the three fields it
    /// uses; placed above them, it would capture null values. Its values are typed as the
    /// non-generic IField, so the map could hold fields of any element type, although all three
    /// here are strings.
    /// </summary>
    public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
      ImmutableDictionary<Guid, IField>.Create(new object[]{
        new Guid("a76e71b2-cbb3-4163-b1d0-14dc0858db64"), InstrumentFirmwareVersion,
        new Guid("5c5335cf-f066-4995-9c38-3f95b5469967"), FirmwareConfigurationVersion,
        new Guid("4c5c63f1-0065-49a2-9e94-59964c0c7e49"), FirmwareParameterVersion
      });
  }
}
