/*
 * Declares the two string accessory option fields and maps a fixed scalar Guid to each, so a Guid
 * can be resolved to its typed field.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class InstrumentConfigurationAccessoryOptions
    {
        public const string Namespace = "InstrumentConfigurationAccessoryOptions";
        public static readonly IField<string> DielectricBridgeSerialNumber = new Field<string>(Keyword.Intern(Namespace, "DielectricBridgeSerialNumber"));
        public static readonly IField<string> DielectricBridgeType = new Field<string>(Keyword.Intern(Namespace, "DielectricBridgeType"));
        /// <summary>
        /// Pairs alternate Guid then field; values are stored as IField rather than
        /// IField&lt;T&gt;, so fields of any value type fit in one dictionary.
        /// </summary>
        public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
            ImmutableDictionary<Guid, IField>.Create(
                new Guid("74581813-5d94-4739-bec0-c4f0f140f84a"), DielectricBridgeSerialNumber,
                new Guid("17d10f2e-ecee-42ba-bef5-21760b664a11"), DielectricBridgeType);
    }
}
