/*
 * Compares the scalar values stored for a procedure step between G2 and G3 ScalarBuckets, and
 * between a converted G3 bucket and a known G3 bucket, writing each result to ConverterLog. Each
 * public check walks one bucket, looks up each scalar's definition through ScalarManager2 to get
 * its name, and skips names the shared whitelist checker accepts. Pairs found in both buckets go
 * to CheckAndVerifyScalars, which reads both values with the getter for the first scalar's storage
 * type. The converted-versus-known check also records missing and unequal ids in two public
 * dictionaries that are cleared on every call, so callers must read them before the next call.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Utils.AresG2ProcToG3;

namespace AresG2G3ProcedureDiff
{
    public class AresProcedureDiff
    {
        /// <summary>
        /// Built once in the constructor and used by the equality and known-G3 checks; the
        /// existence check does not consult it.
        /// </summary>
        ScalarWhiteListSystem.ScalarWhiteListChecker scalarWhiteListChecker;

        /// <summary>
        /// Filled only by PerformConvertedG3toKnownG3Check. Each entry maps a known G3 scalar id to
        /// its known value, for scalars absent from the converted bucket.
        /// </summary>
        public Dictionary<Guid, object> KnownG3GuidsMissing { get; set; } = new Dictionary<Guid, object>();
        /// <summary>
        /// Filled only by PerformConvertedG3toKnownG3Check. Each entry maps a known G3 scalar id to
        /// its known value, for scalars in both buckets whose values differ.
        /// </summary>
        public Dictionary<Guid, object> KnownG3GuidsNotEqual { get; set; } = new Dictionary<Guid, object>();

        public AresProcedureDiff()
        {
            // The whitelist is loaded here, so each AresProcedureDiff reads the embedded list once
            // and reuses it for all checks.
            scalarWhiteListChecker = new ScalarWhiteListSystem.ScalarWhiteListChecker();
        }
        
        // Verifies that scalar values in the 2 ScalarBuckets being compared, are equal
        public bool PerformG2toG3ScalarEqualityCheck(int stepIndex, string g2Path, string g3Path, ScalarBucket g2, ScalarBucket g3, string procType, string rampType) {
            // The return value is inverted relative to the existence check. True means at least
            // one mismatch was found; false means every compared scalar matched or none were
            // compared.
            bool foundScalarFailure = false;
            ConverterLog.LogHeader($"Performing G2 to G3 scalar equality check for {g3Path}, Procedure Type: {procType}, Step: {stepIndex}, Ramp Type: {rampType}");

            // Only ids present in both buckets are compared. Ids found only in G3 or only in G2
            // are passed over here; G3-only ids are reported by PerformG3toG2ScalarExistenceCheck.
            foreach (var g3Scalar in g3) {
                if (g2.Contains(g3Scalar.Id)) {
                    ScalarDefinition g3ScalarDef = ScalarManager2.Instance.GetScalarDefinition(g3Scalar.Id);

                    // The whitelist is keyed by the definition's name, not its id, so the
                    // definition must be looked up before deciding to skip.
                    if (scalarWhiteListChecker.IsWhiteListed(g3ScalarDef.Name)) {
                        ConverterLog.LogInfo($"Ignoring {g3ScalarDef.Name} ({g3ScalarDef.Id}) due to whitelist exception.");
                        continue;
                    }

                    // The G2 scalar is passed first, so its storage type decides which getter
                    // reads both values.
                    Scalar g2Scalar = g2[g3Scalar.Id];

                    (bool scalarValuesAreEqual, object g2Value, object g3Value) = CheckAndVerifyScalars(g2Scalar, g3Scalar);

                    if (scalarValuesAreEqual) {
                        ConverterLog.LogInfo($"{g3Path} - Scalar {g3ScalarDef.Name} ({g3Scalar.Id}) values are equal - Value: {g3Value}");
                    }
                    else
                    {
                        ConverterLog.LogWarning($"{g3Path} - Scalar {g3ScalarDef.Name} ({g3Scalar.Id}) values are not equal - G2 value: {g2Value} G3 value: {g3Value}");
                        // The returned flag is set only on this branch and stays true once set,
                        // even if later scalars match.
                        foundScalarFailure = true;
                    }
                }
            }
            return foundScalarFailure;
        }

        // Verifies that every scalar in the G3 ScalarBucket also exists in the G2 ScalarBucket.
        public bool PerformG3toG2ScalarExistenceCheck(int stepIndex, string g2Path, string g3Path, ScalarBucket g2, ScalarBucket g3, string procType, string rampType) {
            // Starts true and only ever flips to false, so a single G3 scalar missing from G2
            // fails the whole check, while an empty G3 bucket passes.
            bool passed = true;

            ConverterLog.LogHeader($"Performing G3 to G2 scalar existence check for {g3Path}, Procedure Type: {procType}, Step: {stepIndex}, Ramp Type: {rampType}");

            // No whitelist filter applies here, so a whitelisted scalar missing from G2 still
            // fails the check.
            foreach (var g3Scalar in g3) {
                if (!g2.Contains(g3Scalar.Id)) {
                    ScalarDefinition g3ScalarDef = ScalarManager2.Instance.GetScalarDefinition(g3Scalar.Id);
                    ConverterLog.LogWarning($"{g3Path} - Scalar {g3ScalarDef.Name} ({g3Scalar.Id}) found in G3 but does not exist in G2.");
                    passed = false;
                }
            }

            return passed;
        }

        /// <summary>
        /// Treats the known G3 bucket as the reference and checks each non-whitelisted scalar in it
        /// against the converted bucket. It returns true when at least one scalar matched, not when
        /// all did. For example, with three known scalars where one is equal and two differ, it
        /// returns true and KnownG3GuidsNotEqual holds two entries.
        /// </summary>
        public bool PerformConvertedG3toKnownG3Check(int stepIndex, string convertedG3Path, string knownG3Path, ScalarBucket convertedG3, ScalarBucket knownG3, string procType, string rampType)
        {
            // Clearing first keeps both dictionaries limited to this call's step and procedure.
            KnownG3GuidsMissing.Clear();
            KnownG3GuidsNotEqual.Clear();

            bool foundCorrectMatchingScalar = false;

            ConverterLog.LogHeader($"Performing master G3 to converted G3 scalar check for {convertedG3Path}, Procedure Type: {procType}, Step: {stepIndex}, Ramp Type: {rampType}");

            foreach (var knownG3Scalar in knownG3)
            {
                (bool valuesAreEqual, object knownG3Value, object convertedG3Value) = (false, null, null);

                ScalarDefinition knownG3Def = ScalarManager2.Instance.GetScalarDefinition(knownG3Scalar.Id);

                if (scalarWhiteListChecker.IsWhiteListed(knownG3Def.Name))
                {
                    ConverterLog.LogInfo($"Ignoring {knownG3Def.Name} ({knownG3Def.Id}) due to whitelist exception.");
                    continue;
                }

                if (convertedG3.Contains(knownG3Scalar.Id))
                {
                    Scalar convertedG3Scalar = convertedG3[knownG3Scalar.Id];

                    (valuesAreEqual, knownG3Value, convertedG3Value) = CheckAndVerifyScalars(knownG3Scalar, convertedG3Scalar);

                    if (valuesAreEqual)
                    {
                        ConverterLog.LogInfo($"{convertedG3Path} - Scalar {knownG3Def.Name} ({knownG3Scalar.Id}) values are equal - Value: {knownG3Value}");
                        foundCorrectMatchingScalar = true;
                    }
                    else
                    {
                        ConverterLog.LogWarning($"{convertedG3Path} - Scalar {knownG3Def.Name} ({knownG3Scalar.Id}) values are not equal - Known value: {knownG3Value} Converted value: {convertedG3Value}");
                        KnownG3GuidsNotEqual.Add(knownG3Scalar.Id, knownG3Value);
                    }
                }
                else
                {
                    Scalar convertedG3Scalar = convertedG3[knownG3Scalar.Id]; 
                    (_, knownG3Value, _) = CheckAndVerifyScalars(knownG3Scalar, convertedG3Scalar);

                    ConverterLog.LogWarning($"{convertedG3Path} - Scalar {knownG3Def.Name} ({knownG3Scalar.Id}) found in Master G3, but does not exist in converted G3. G3 master value {knownG3Value}");
                    KnownG3GuidsMissing.Add(knownG3Scalar.Id, knownG3Value);
                }
            }
            return foundCorrectMatchingScalar;
        }

        /// <summary>
        /// Reads both values with the getter chosen by s1's storage type and compares them with
        /// that type's own equality. The boxed values are returned alongside the result so callers
        /// can log them.
        /// </summary>
        private (bool, object, object) CheckAndVerifyScalars(Scalar s1, Scalar s2) {
            object s1Value = null;
            object s2Value = null;

            bool equal = false;

            switch (s1.StorageType)
            {
                case ValueStorageType.Bool:
                    s1Value = s1.GetBool();
                    s2Value = s2.GetBool();

                    // Each cast unboxes to the exact type that was stored, so == compares the
                    // values rather than the boxed references.
                    equal = (bool)s1Value == (bool)s2Value;

                    break;

                case ValueStorageType.Byte:
                    s1Value = s1.GetByte();
                    s2Value = s2.GetByte();

                    equal = (byte)s1Value == (byte)s2Value;

                    break;

                case ValueStorageType.DateTime:
                    s1Value = s1.GetDateTime();
                    s2Value = s2.GetDateTime();

                    equal = (DateTime)s1Value == (DateTime)s2Value;

                    break;     

                case ValueStorageType.Double:
                    s1Value = s1.GetDouble();
                    s2Value = s2.GetDouble();

                    // Plain == on double and float means NaN never equals itself, and 0.0 equals
                    // -0.0.
                    equal = (double)s1Value == (double)s2Value;

                    break;

                case ValueStorageType.Float:
                    s1Value = s1.GetFloat();
                    s2Value = s2.GetFloat();

                    equal = (float)s1Value == (float)s2Value;

                    break;

                case ValueStorageType.Guid:
                    s1Value = s1.GetGuid();
                    s2Value = s2.GetGuid();

                    equal = (Guid)s1Value == (Guid)s2Value;

                    break;

                case ValueStorageType.Int:
                    s1Value = s1.GetInt();
                    s2Value = s2.GetInt();

                    equal = (int)s1Value == (int)s2Value;

                    break;

                case ValueStorageType.Long:
                    s1Value = s1.GetLong();
                    s2Value = s2.GetLong();

                    equal = (long)s1Value == (long)s2Value;

                    break;

                case ValueStorageType.Short:
                    s1Value = s1.GetShort();
                    s2Value = s2.GetShort();

                    equal = (short)s1Value == (short)s2Value;

                    break;

                case ValueStorageType.String:
                    s1Value = s1.GetString();
                    s2Value = s2.GetString();

                    // String == compares contents ordinally and treats two nulls as equal.
                    equal = (string)s1Value == (string)s2Value;

                    break;

                case ValueStorageType.UInt:
                    s1Value = s1.GetUInt();
                    s2Value = s2.GetUInt();

                    equal = (uint)s1Value == (uint)s2Value;

                    break;

                case ValueStorageType.ULong:
                    s1Value = s1.GetULong();
                    s2Value = s2.GetULong();

                    equal = (ulong)s1Value == (ulong)s2Value;

                    break;

                case ValueStorageType.UShort:
                    s1Value = s1.GetUShort();
                    s2Value = s2.GetUShort();

                    equal = (ushort)s1Value == (ushort)s2Value;

                    break;

                // For a storage type not listed above, both values stay null and the pair is
                // reported as not equal.
                default:
                    break;
            }

            return (equal, s1Value, s2Value);
        }
    }
}
