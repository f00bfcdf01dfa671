/*
 * Builds the small delegates that write one named JSON property each and report whether anything
 * was written, together with the context dictionary to pass on. Every writer has the same shape:
 * it takes a JsonTextWriter, a property name and the current IImmutableDictionary context, and
 * returns a (WrittenValue, Context) pair. Simple writers either write a name and value or skip the
 * property entirely, and return the context unchanged. Composite writers always write the name and
 * then hand the writer to a nested routine that writes the value and returns a possibly new
 * context. The collection helpers walk a flat parameter list marked with collection start, element
 * start and end entries, split it into elements, and turn each element into a composite property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;

namespace CalroVex.Common.JsonExport
{
    public static partial class JsonWriter
	{
        #region Composite

        /// <summary>
        /// Captures one extra argument in a closure so a nested object writer fits the common
        /// property-writer shape; the argument is fixed when the writer is created, not when it
        /// runs.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateCompositePropertyWriter<TArg1>(
            TArg1 argument1,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, IImmutableDictionary> writeProperty) =>
            (writer, pn, ctx) => WriteCompositeProperty(
                writer,
                pn,
                ctx,
                (w, c) => writeProperty(
                    w,
                    c,
                    argument1));

        /// <summary>
        /// Two-argument form of the closure binding above; both arguments are fixed when the writer
        /// is created and are passed after the writer and context.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateCompositePropertyWriter<TArg1, TArg2>(
            TArg1 argument1,
            TArg2 argument2,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, TArg2, IImmutableDictionary> writeProperty) =>
            (writer, pn, ctx) => WriteCompositeProperty(
                writer,
                pn,
                ctx,
                (w, c) => writeProperty(
                    w,
                    c,
                    argument1,
                    argument2));

        /// <summary>
        /// Three-argument form of the same closure binding; arguments reach writeProperty in the
        /// order they were given here.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateCompositePropertyWriter<TArg1, TArg2, TArg3>(
            TArg1 argument1,
            TArg2 argument2,
            TArg3 argument3,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, TArg2, TArg3, IImmutableDictionary>
                writeProperty) =>
            (writer, pn, ctx) => WriteCompositeProperty(
                writer,
                pn,
                ctx,
                (w, c) => writeProperty(
                    w,
                    c,
                    argument1,
                    argument2,
                    argument3));

        #endregion

        #region Simple values

        /// <summary>
        /// Shared body of every composite writer: it never skips a property, so WrittenValue is
        /// always true and the returned context is whatever the nested writer produced.
        /// </summary>
        private static (bool WrittenValue, IImmutableDictionary Context) WriteCompositeProperty(
            JsonTextWriter writer,
            string propertyNameToWrite,
            IImmutableDictionary context,
            Func<JsonTextWriter, IImmutableDictionary, IImmutableDictionary> writeProperty)
        {
            // The name must be written first, so whatever writeProperty emits next, such as an
            // object or array, becomes this property's value.
            writer.WritePropertyName(propertyNameToWrite);
            return (true, writeProperty(writer, context));
        }

        /// <summary>
        /// Writes the captured value unconditionally after stripping its Kind; any DateTime,
        /// including default(DateTime), is written.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateDateTimePropertyWriter(DateTime value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(NormalizeDateTimeForExport(value));
                return (true, ctx);
            };

        /// <summary>
        /// The integer writers below all follow one pattern: they always write, have no skip
        /// condition and leave the context unchanged.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateInt64PropertyWriter(long value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value);
                return (true, ctx);
            };

        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateUInt64PropertyWriter(ulong value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value);
                return (true, ctx);
            };

        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateInt32PropertyWriter(int value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value);
                return (true, ctx);
            };

        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateUInt32PropertyWriter(uint value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value);
                return (true, ctx);
            };

        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateInt16PropertyWriter(short value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value);
                return (true, ctx);
            };

        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateUInt16PropertyWriter(ushort value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value);
                return (true, ctx);
            };

        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateUInt8PropertyWriter(byte value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value);
                return (true, ctx);
            };

        /// <summary>
        /// Lazy variant: the value is fetched from the context on each call, and the property is
        /// omitted entirely when tryGetValue reports false, in which case the returned NewValue is
        /// ignored.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateDateTimePropertyWriter(Func<IImmutableDictionary, (bool WrittenValue, DateTime NewValue)> tryGetValue) =>
            (w, pn, ctx) =>
            {
                // The current context is passed in, so the value may depend on what earlier
                // properties stored in it.
                var (writtenValue, newValue) = tryGetValue(ctx);

                if (writtenValue)
                {
                    w.WritePropertyName(pn);
                    w.WriteValue(NormalizeDateTimeForExport(newValue));
                    return (true, ctx);
                }

                // Nothing is written, not even the name, so the caller sees the property as
                // absent.
                return (false, ctx);
            };

        /// <summary>
        /// Removes the time zone information from a date time value.
        /// </summary>
        /// <param name="value">Date time value to normalize</param>
        /// <returns>Normalized date time</returns>
        private static DateTime NormalizeDateTimeForExport(DateTime value) =>
            new DateTime(value.Ticks, DateTimeKind.Unspecified);

        #endregion

        #region String helpers

        /// <summary>
        /// Null, empty and whitespace-only strings are skipped instead of being written as empty
        /// values.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateStringPropertyWriter(string value) =>
            (w, pn, ctx) =>
            {
                if (CheckIfCanWriteString(value))
                {
                    w.WritePropertyName(pn);
                    w.WriteValue(value);
                    return (true, ctx);
                }

                return (false, ctx);
            };

        /// <summary>
        /// Falls back to defaultValue when value is blank; see TryGetStringValueToWrite for which
        /// defaults are accepted.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateStringPropertyWriter(string value, string defaultValue) =>
            (w, pn, ctx) =>
            {
                if (TryGetStringValueToWrite(value, defaultValue, out string valueToWrite))
                {
                    w.WritePropertyName(pn);
                    w.WriteValue(valueToWrite);
                    return (true, ctx);
                }

                return (false, ctx);
            };

        /// <summary>
        /// Whitespace counts as nothing to write, so "   " is treated the same as null.
        /// </summary>
        private static bool CheckIfCanWriteString(string value) => !string.IsNullOrWhiteSpace(value);

        /// <summary>
        /// A usable value wins; otherwise any non-null default is used, even a blank one, because
        /// only null is checked here. Example: value "  " with default "n/a" yields "n/a"; value
        /// null with default null yields false.
        /// </summary>
        private static bool TryGetStringValueToWrite(
            string value,
            string defaultValue,
            out string valueToWrite)
        {
            if (CheckIfCanWriteString(value))
            {
                valueToWrite = value;
                return true;
            }

            if (defaultValue != null)
            {
                valueToWrite = defaultValue;
                return true;
            }

            valueToWrite = null;
            return false;
        }

        /// <summary>
        /// NaN and both infinities are rejected because JSON has no literal for them.
        /// </summary>
        private static bool CheckIfCanWriteDouble(double value) => !double.IsNaN(value) && !double.IsInfinity(value);

        /// <summary>
        /// Example: value 2.5 gives 2.5; value NaN with default 0 gives 0; value positive infinity
        /// with no default gives false and the property is left out.
        /// </summary>
        private static bool TryGetDoubleValueToWrite(
            double value,
            double? defaultValue,
            out double valueToWrite)
        {
            if (CheckIfCanWriteDouble(value))
            {
                valueToWrite = value;
                return true;
            }

            if (defaultValue.HasValue)
            {
                valueToWrite = defaultValue.Value;
                return true;
            }

            // The out value must be assigned on every path; callers ignore it when the method
            // returns false.
            valueToWrite = default(double);
            return false;
        }

        /// <summary>
        /// Single-precision counterpart of CheckIfCanWriteDouble, with the same NaN and infinity
        /// rule.
        /// </summary>
        private static bool CheckIfCanWriteSingle(float value) => !float.IsNaN(value) && !float.IsInfinity(value);

        /// <summary>
        /// Same fallback order as TryGetDoubleValueToWrite: a finite value first, then a default
        /// that is present, otherwise false.
        /// </summary>
        private static bool TryGetSingleValueToWrite(
            float value,
            float? defaultValue,
            out float valueToWrite)
        {
            if (CheckIfCanWriteSingle(value))
            {
                valueToWrite = value;
                return true;
            }

            if (defaultValue.HasValue)
            {
                valueToWrite = defaultValue.Value;
                return true;
            }

            valueToWrite = default(float);
            return false;
        }

        #endregion

        /// <summary>
        /// Unlike CreateStringPropertyWriter, the value is read through getValue each time the
        /// writer runs, not captured when it is created.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateNullableStringPropertyWriter(Func<string> getValue) =>
            (w, pn, ctx) =>
            {
                var value = getValue();

                if (CheckIfCanWriteString(value))
                {
                    w.WritePropertyName(pn);
                    w.WriteValue(value);
                    return (true, ctx);
                }

                return (false, ctx);
            };

        /// <summary>
        /// The caller supplies writeValue, so any struct type can be emitted in a custom form; a
        /// null result omits the property, name included.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateNullablePropertyWriter<T>(Func<T?> getValue, Action<JsonTextWriter, T> writeValue)
            where T : struct =>
            (w, pn, ctx) =>
            {
                var value = getValue();

                if (value != null)
                {
                    w.WritePropertyName(pn);
                    writeValue(w, value.Value);
                    return (true, ctx);
                }

                return (false, ctx);
            };

        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateBooleanPropertyWriter(bool value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value);
                return (true, ctx);
            };

        /// <summary>
        /// The "d" format gives the 36-character hyphenated form, 32 hex digits in groups of
        /// 8-4-4-4-12, with no braces.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateGuidPropertyWriter(Guid value) =>
            (w, pn, ctx) =>
            {
                w.WritePropertyName(pn);
                w.WriteValue(value.ToString("d"));
                return (true, ctx);
            };

        /// <summary>
        /// The property is written only when TryGetDoubleValueToWrite finds a finite value or a
        /// default; otherwise it reports false and writes nothing.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateDoublePropertyWriter(double value, double? defaultValue) =>
            (w, pn, ctx) =>
            {
                if (TryGetDoubleValueToWrite(value, defaultValue, out double valueToWrite))
                {
                    w.WritePropertyName(pn);
                    w.WriteValue(valueToWrite);
                    return (true, ctx);
                }

                return (false, ctx);
            };

        /// <summary>
        /// Emits an object holding the number and its unit as two descriptors. The Value writer can
        /// skip itself for NaN or infinity with no default, but the Unit writer is composite and
        /// always writes its name, then passes the units string to WriteUnit.
        /// </summary>
        private static IImmutableDictionary CreateDoubleWithUnitsCompositePropertyWriter(
            JsonTextWriter writer,
            IImmutableDictionary context,
            double value,
            string units,
            double? defaultValue) =>
            WriteJsonObject(
                writer,
                context,
                value,
                units,
                defaultValue,
                (w, ctx, v, u, dv) => WriteProperties(
                    w,
                    ctx,
                    new PropertyDescriptor(
                        NumericValue.Value,
                        CreateDoublePropertyWriter(v, dv),
                        true),
                    new PropertyDescriptor(
                        NumericValue.Unit,
                        CreateCompositePropertyWriter(u, WriteUnit),
                        true)));

        /// <summary>
        /// Same object layout as the units variant above, but with only the Value descriptor, so it
        /// has no Unit property.
        /// </summary>
        private static IImmutableDictionary CreateDoubleWithoutUnitsCompositePropertyWriter(
            JsonTextWriter writer,
            IImmutableDictionary context,
            double value,
            double? defaultValue) =>
            WriteJsonObject(
                writer,
                context,
                value,
                defaultValue,
                (w, ctx, v, dv) => WriteProperties(
                    w,
                    ctx,
                    new PropertyDescriptor(
                        NumericValue.Value,
                        CreateDoublePropertyWriter(v, dv),
                        true)));

        /// <summary>
        /// Single-precision twin of the double-with-units writer; the only difference is that it
        /// uses CreateSinglePropertyWriter for the Value property.
        /// </summary>
        private static IImmutableDictionary CreateSingleWithUnitsCompositePropertyWriter(
            JsonTextWriter writer,
            IImmutableDictionary context,
            float value,
            string units,
            float? defaultValue) =>
            WriteJsonObject(
                writer,
                context,
                value,
                units,
                defaultValue,
                (w, ctx, v, u, dv) => WriteProperties(
                    w,
                    ctx,
                    new PropertyDescriptor(
                        NumericValue.Value,
                        CreateSinglePropertyWriter(v, dv),
                        true),
                    new PropertyDescriptor(
                        NumericValue.Unit,
                        CreateCompositePropertyWriter(u, WriteUnit),
                        true)));

        /// <summary>
        /// Single-precision twin of the double-without-units writer.
        /// </summary>
        private static IImmutableDictionary CreateSingleWithoutUnitsCompositePropertyWriter(
            JsonTextWriter writer,
            IImmutableDictionary context,
            float value,
            float? defaultValue) =>
            WriteJsonObject(
                writer,
                context,
                value,
                defaultValue,
                (w, ctx, v, dv) => WriteProperties(
                    w,
                    ctx,
                    new PropertyDescriptor(
                        NumericValue.Value,
                        CreateSinglePropertyWriter(v, dv),
                        true)));

        /// <summary>
        /// The float is written only if TryGetSingleValueToWrite accepts it or a default replaces
        /// it.
        /// </summary>
        private static Func<JsonTextWriter, string, IImmutableDictionary, (bool WrittenValue, IImmutableDictionary Context)>
            CreateSinglePropertyWriter(float value, float? defaultValue) =>
            (w, pn, ctx) =>
            {
                if (TryGetSingleValueToWrite(value, defaultValue, out float valueToWrite))
                {
                    w.WritePropertyName(pn);
                    w.WriteValue(valueToWrite);
                    return (true, ctx);
                }

                return (false, ctx);
            };

        /// <summary>
        /// Writes each selected collection element as its own property of the current object, and
        /// the context flows from one element's writer to the next through WriteProperties.
        /// </summary>
        private static IImmutableDictionary WriteCollectionElementsAsObject(
            IReadOnlyList<ParameterInformation> parameters,
            JsonTextWriter writer,
            IImmutableDictionary context,
            Keyword collectionDataExportKeyword,
            Keyword collectionElementPropertyNameKeyword,
            Func<IReadOnlyList<ParameterInformation>, bool> checkIfShouldIncludeCollectionElement,
            Func<JsonTextWriter, IImmutableDictionary, IReadOnlyList<ParameterInformation>, IImmutableDictionary>
                writeElement) =>
            WriteProperties(
                writer,
                context,
                CreateCollectionElementsPropertyDescriptorsForObject(
                    parameters,
                    collectionDataExportKeyword,
                    collectionElementPropertyNameKeyword,
                    checkIfShouldIncludeCollectionElement,
                    writeElement));

        /// <summary>
        /// Lazily yields one descriptor per element that passes the filter, so descriptors are
        /// built only as WriteProperties enumerates them.
        /// </summary>
        private static IEnumerable<PropertyDescriptor> CreateCollectionElementsPropertyDescriptorsForObject(
            IReadOnlyList<ParameterInformation> parameters,
            Keyword collectionDataExportKeyword,
            Keyword collectionElementPropertyNameKeyword,
            Func<IReadOnlyList<ParameterInformation>, bool> checkIfShouldIncludeCollectionElement,
            Func<JsonTextWriter, IImmutableDictionary, IReadOnlyList<ParameterInformation>, IImmutableDictionary>
                writeElement)
        {
            // The filter sees each element's nested parameters before any descriptor is built, so
            // rejected elements produce no property at all.
            foreach (var (index, nestedParametersList) in
                CreateCollectionElementsEnumerable(parameters, collectionDataExportKeyword)
                    .Where(t => checkIfShouldIncludeCollectionElement(t.NestedParameters)))
            {
                // The property name comes from the first nested parameter whose export field key
                // equals collectionElementPropertyNameKeyword, read as a raw string.
                yield return new PropertyDescriptor(
                    nestedParametersList
                        .FirstOrDefault(
                            p => p.DataExportField?.GetKeyInstanceAs<Keyword>() ==
                                collectionElementPropertyNameKeyword)
                        .GetRawValueAs<string>(),
                    CreateCompositePropertyWriter(
                        (IReadOnlyList<ParameterInformation>)nestedParametersList,
                        writeElement),
                    true);
            }
        }

        private static IEnumerable<(int Index, IParameterInformationList NestedParameters)>
            CreateCollectionElementsEnumerable(
            IReadOnlyList<ParameterInformation> parameters,
            Keyword collectionDataExportKeyword)
        {
            // A result of -1 means the keyword's collection was not found in the list.
            int startIndex = FindStartOfCollectionIndex(parameters, collectionDataExportKeyword);

            if (startIndex == -1)
            {
                // A missing collection gives an empty sequence, which then yields no descriptors
                // and writes no properties.
                return Array.Empty<(int Index, IParameterInformationList NestedParameters)>();
            }

            return CreateCollectionElementsEnumerable(parameters, startIndex);
        }

        private static IEnumerable<(int Index, IParameterInformationList NestedParameters)>
            CreateCollectionElementsEnumerable(
            IReadOnlyList<ParameterInformation> parameters,
            int collectionStartIndex)
        {
            // Scanning starts just after the collection start marker and stops at the first
            // CollectionEnd found at this level.
            int parametersCount = parameters.Count;

            for (int i = collectionStartIndex + 1; i < parametersCount; i++)
            {
                var type = parameters[i].Type;

                int nextIndex = i + 1;

                // An element start marker that is the last entry has no body, so it is passed over
                // without yielding an element.
                if (type == ParameterInformationType.CollectionElementStart && nextIndex < parametersCount)
                {
                    // The element body starts after its marker and runs until the next element
                    // start or collection end at depth zero.
                    var elementParameters = new ParameterInformationList(
                        ParameterInformationExportMode.NestedParameters,
                        CreateCollectionElementParameterInformationEnumerable(parameters, nextIndex));

                    yield return (nextIndex, elementParameters);

                    // Skips the entries the element used so that, after the loop's i++, i lands on
                    // the marker that ended it. Example: [CollectionStart, ElementStart, a, b,
                    // ElementStart, c, CollectionEnd] starts at 0; at i=1 the element is [a, b]
                    // and i becomes 3 then 4; at i=4 the element is [c] and i becomes 5 then 6,
                    // where CollectionEnd stops the scan.
                    i += elementParameters.Count;
                }
                else if (type == ParameterInformationType.CollectionEnd)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Counts nested collection depth so that markers belonging to an inner collection stay
        /// inside the current element instead of ending it.
        /// </summary>
        private static IEnumerable<ParameterInformation> CreateCollectionElementParameterInformationEnumerable(
            IReadOnlyList<ParameterInformation> modelParameters,
            int startIndex)
        {
            var nestedCollectionDepth = 0;

            int i = startIndex;
            var count = modelParameters.Count;

            while (i < count)
            {
                var p = modelParameters[i];
                var t = p.Type;

                // A nested collection start is kept as part of the element and opens one more
                // level.
                if (t == ParameterInformationType.CollectionStart)
                {
                    nestedCollectionDepth++;
                    yield return p;
                }
                else if (nestedCollectionDepth > 0)
                {
                    if (t == ParameterInformationType.CollectionEnd)
                    {
                        nestedCollectionDepth--;
                    }

                    yield return p;
                }
                else if (t == ParameterInformationType.CollectionElementStart ||
                    t == ParameterInformationType.CollectionEnd)
                {
                    yield break;
                }
                else
                {
                    yield return p;
                }

                // Reaching the end of the list without a closing marker simply ends the element
                // with the entries gathered so far.
                i++;
            }
        }
    }
}
