/*
 * Writes objects through FastSerializationWriteHelperV2 and builds, per enum type, a lookup from
 * each enum value (widened to long) to the Keyword of the same name on a given container type.
 * GetOrCreateEnumKeywordByEnumValueDictionary picks a converter from the enum's underlying type,
 * and each converter feeds widened values to one shared builder. The builder matches names by
 * reflection and reports unmatched values through a caller-supplied callback. Finished lookups are
 * cached in a static dictionary that is read and written only under a single lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using Keyword = Immutable2.Keyword;
using System.Text;

namespace CalroVex.Common.General.EAVDataFormat
{
    public static class Functions
    {
        /// <summary>
        /// Guards every read and write of the cache below, so two threads asking for a new enum
        /// type cannot both build and Add it.
        /// </summary>
        private static readonly object s_lock = new object();

        /// <summary>
        /// Cache keyed by enum type. The shown code only adds entries, so each enum type is built
        /// and reported at most once per process.
        /// </summary>
        private static readonly Dictionary<Type, IReadOnlyDictionary<long, Keyword>> s_enumKeywordByEnumValueByEnumType =
            new Dictionary<Type, IReadOnlyDictionary<long, Keyword>>();

        public static EntityId? WriteLegacyObjectHeaderAndFooterOnly(
            IWriter writer,
            short objectTypeId,
            byte version,
            object context)
        {
            // Writes entity id 0 and a content handler that does nothing, so only the object's
            // framing around empty content reaches the writer.
            FastSerializationWriteHelperV2.Write(
                writer,
                (EntityId)0L,
                objectTypeId,
                version,
                (_1, _2, _3) => { },
                context);

            // Returns null rather than the 0 it wrote, so callers get no entity id to refer back
            // to.
            return null;
        }

        public static EntityId? WriteObject(
            this IWriter writer,
            object context,
            EntityId? entityIdToUse,
            short objectTypeId,
            byte version,
            WriteContentHandler writeContent)
        {
            // The writer chooses the id from entityIdToUse, and the same value is both written and
            // returned, letting the caller reference this object later.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(
                writer,
                entityId,
                objectTypeId,
                version,
                writeContent,
                context);

            return entityId;
        }

        public static IReadOnlyDictionary<long, Keyword> GetOrCreateEnumKeywordByEnumValueDictionary(Type enumType,
            Type keywordContainerType, Action<string> reportMissingEnumKeyword)
        {
            // The whole build runs inside the lock, including reflection and the
            // reportMissingEnumKeyword callback, so a slow or re-entrant callback holds up other
            // callers.
            lock (s_lock)
            {
                if (!s_enumKeywordByEnumValueByEnumType.TryGetValue(enumType,
                    out var enumKeywordByEnumValueDictionary))
                {
                    var underlyingType = Enum.GetUnderlyingType(enumType);
                    if (underlyingType == typeof(byte))
                    {
                        enumKeywordByEnumValueDictionary = CreateEnumKeywordByEnumValueDictionaryForByteEnum(enumType,
                            keywordContainerType, reportMissingEnumKeyword);
                        s_enumKeywordByEnumValueByEnumType.Add(enumType, enumKeywordByEnumValueDictionary);
                    }
                    else if (underlyingType == typeof(int))
                    {
                        enumKeywordByEnumValueDictionary = CreateEnumKeywordByEnumValueDictionaryForInt32Enum(enumType,
                            keywordContainerType, reportMissingEnumKeyword);
                        s_enumKeywordByEnumValueByEnumType.Add(enumType, enumKeywordByEnumValueDictionary);
                    }
                    else if (underlyingType == typeof(uint))
                    {
                        enumKeywordByEnumValueDictionary = CreateEnumKeywordByEnumValueDictionaryForUInt32Enum(enumType,
                            keywordContainerType, reportMissingEnumKeyword);
                        s_enumKeywordByEnumValueByEnumType.Add(enumType, enumKeywordByEnumValueDictionary);
                    }
                    else if (underlyingType == typeof(long))
                    {
                        enumKeywordByEnumValueDictionary = CreateEnumKeywordByEnumValueDictionary(
                            Enum.GetValues(enumType).Cast<long>(),
                            enumType, keywordContainerType, reportMissingEnumKeyword);
                        s_enumKeywordByEnumValueByEnumType.Add(enumType, enumKeywordByEnumValueDictionary);
                    }
                    else
                    {
                        // Underlying types other than byte, int, uint and long, such as short or
                        // ulong, end here, and nothing is cached, so every later call for that
                        // type throws again.
                        throw new ArgumentException("Type underlying type of enum type " + enumType.FullName + " " +
                                                    underlyingType.FullName + " is not currently handled.");
                    }
                }

                return enumKeywordByEnumValueDictionary;
            }
        }

        private static IReadOnlyDictionary<long, Keyword> CreateEnumKeywordByEnumValueDictionary(
            IEnumerable<long> enumValues, Type enumType, Type keywordContainerType, Action<string> reportMissingEnumKeyword)
        {
            var enumKeywordByEnumValueDictionary = new Dictionary<long, Keyword>();
            // Collects every public static field of type Keyword on the container and keys it by
            // the keyword's Name, which is then matched against enum member names.
            var keywordByName = ImmutableDictionary.Create(keywordContainerType
                .GetFields(BindingFlags.Public | BindingFlags.Static).Where(fi => fi.FieldType == typeof(Keyword))
                .Select(fi => fi.GetValue(null)).Cast<Keyword>().Select(kw => new AssociativeEntry(kw.Name, kw)));

            // A set, so an enum value that repeats is listed only once in the report.
            var enumValuesMissingKeywordsInContainer = ImmutableSet.Empty.CreateTransientCollection();

            foreach (var enumValue in enumValues)
            {
                var name = Enum.GetName(enumType, enumValue);
                if (keywordByName.TryGet<Keyword>(name, out Keyword keyword))
                {
                    // Uses the indexer rather than Add, so a value seen twice overwrites instead
                    // of throwing.
                    enumKeywordByEnumValueDictionary[enumValue] = keyword;
                }
                else
                {
                    // The unmatched value is kept out of the result, so a lookup for it later
                    // finds nothing.
                    enumValuesMissingKeywordsInContainer = enumValuesMissingKeywordsInContainer.Add(enumValue);
                }
            }

            // The report fires only when something is missing, and the partial dictionary is still
            // returned afterwards.
            if (enumValuesMissingKeywordsInContainer.Count > 0)
            {
                var prefix = @"The following values from enum type " + enumType.FullName +
                             @" do not have matching keywords in type " + keywordContainerType.FullName +
                             @". Please note that once keywords from " +
                             keywordContainerType.FullName + @" have been released they cannot be modified or removed, only new ones may be added: ";
                var prefixLength = prefix.Length;
                reportMissingEnumKeyword(enumValuesMissingKeywordsInContainer.CreatePersistentCollection().Cast<object>()
                    .Aggregate(new StringBuilder(prefix), (sb, value) =>
                    {
                        // Adds a separator only once something follows the prefix, so missing
                        // values 3 and 7 produce "...: 3, 7" with no leading comma.
                        if (sb.Length > prefixLength)
                        {
                            sb.Append(@", ");
                        }

                        return sb.AppendFormat(CultureInfo.InvariantCulture, @"{0}", value);
                    }).ToString());
            }

            return enumKeywordByEnumValueDictionary;
        }

        private static IReadOnlyDictionary<long, Keyword> CreateEnumKeywordByEnumValueDictionaryForInt32Enum(
            Type enumType, Type keywordContainerType, Action<string> reportMissingEnumKeyword)
        {
            // Widens to long so every underlying type shares one key type; a byte or int value
            // keeps its number unchanged.
            return CreateEnumKeywordByEnumValueDictionary(Enum.GetValues(enumType).Cast<int>().Select(v => (long)v),
                enumType, keywordContainerType, reportMissingEnumKeyword);
        }

        private static IReadOnlyDictionary<long, Keyword> CreateEnumKeywordByEnumValueDictionaryForUInt32Enum(
            Type enumType, Type keywordContainerType, Action<string> reportMissingEnumKeyword)
        {
            // A uint value also fits in long without changing sign: 4294967295 stays 4294967295
            // rather than becoming -1.
            return CreateEnumKeywordByEnumValueDictionary(Enum.GetValues(enumType).Cast<uint>().Select(v => (long)v),
                enumType, keywordContainerType, reportMissingEnumKeyword);
        }

        private static IReadOnlyDictionary<long, Keyword> CreateEnumKeywordByEnumValueDictionaryForByteEnum(
            Type enumType, Type keywordContainerType, Action<string> reportMissingEnumKeyword)
        {
            return CreateEnumKeywordByEnumValueDictionary(Enum.GetValues(enumType).Cast<byte>().Select(v => (long)v),
                enumType, keywordContainerType, reportMissingEnumKeyword);
        }
    }
}
