/*
 * Turns lists of ParameterInformation into JSON for calibration tables, geometry and analysis
 * interface elements, such as column references, results step references and values, and writes it
 * through a Newtonsoft JsonTextWriter. Each writer takes an immutable context dictionary and
 * returns the one to hand on, so calls must be chained in order and each call's result passed to
 * the next. The WriteJsonEntity overloads run a contents callback between a start token and an end
 * token, and WriteJsonObject and WriteJsonArray fix those tokens to braces or brackets. Content is
 * described as PropertyDescriptor sequences, which WriteProperties writes one by one.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Immutable2;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using CalroVex.Common.Analysis;
using CalroVex.Common.ApplicationSupport;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Variables;
using CalroVex.Utils;
using IO = System.IO;
using AV = CalroVex.Common.DataExportSchema.AnalysisValue;
using ACR = CalroVex.Common.DataExportSchema.AnalysisColumnReference;
using JsonConverter = Newtonsoft.Json.JsonConverter;

namespace CalroVex.Common.JsonExport
{
    public static partial class JsonWriter
    {
        /// <summary>
        /// Lazily yields the calibration descriptors in parameter order. Each
        /// CollectionElementStart marker becomes one property whose value is an array of table
        /// entries. Any other parameter is yielded only if it is a user-visible value in the
        /// "Calibration" namespace. The loop goes on at i + 1 after a marker, so the parameters
        /// that follow it are still tested against the Calibration namespace by the else branch.
        /// </summary>
        static IEnumerable<PropertyDescriptor> CreateCalibrationPropertyDescriptorsEnumerable(IReadOnlyList<ParameterInformation> calibrationParameters)
        {
            string calibrationNamespace = "Calibration";
            for (int i = 0, count = calibrationParameters.Count; i < count; i++)
            {
                var pi = calibrationParameters[i];

                // A table start marker is handled before the namespace test, so it does not need
                // to belong to the Calibration namespace itself.
                if (pi.Type == ParameterInformationType.CollectionElementStart)
                {
                    // Each table keeps its entry fields under its own namespace, looked up by the
                    // table's keyword, so entry values are filtered against that namespace rather
                    // than "Calibration".
                    string tableElementNamespace = Calibration.TableElementNamespaceByTableKeyword.Get<string>(pi.DataExportField);

                    // The entry sequence is deferred. CreateCollectionElementsEnumerable starts at
                    // index i, and its grouping and the per-entry Where filter run only when the
                    // composite writer enumerates it during writing. Each tuple's Item2 holds one
                    // entry's parameters.
                    yield return new PropertyDescriptor(
                        pi.DataExportField,
                        CreateCompositePropertyWriter<IEnumerable<IEnumerable<ParameterInformation>>>(
                            CreateCollectionElementsEnumerable(calibrationParameters, i)
                                .Select(t =>
                                    t.Item2.Where(
                                        pi => CheckIfIsPropertyValueToShowToUserWithNamespace(pi, tableElementNamespace)))
                            , WriteTableElements),
                        renderForReading: true);
                }
                else if (CheckIfIsPropertyValueToShowToUserWithNamespace(pi, calibrationNamespace))
                {
                    yield return CreatePropertyDescriptorFromParameterInformation(pi);
                }
            }
        }


        /// <summary>
        /// Writes the table as a JSON array with one object per entry. With no entries the output
        /// is "[]", and the context comes back unchanged.
        /// </summary>
        static IImmutableDictionary WriteTableElements(
            JsonTextWriter writer, IImmutableDictionary context, IEnumerable<IEnumerable<ParameterInformation>> tableEntryParameters
        )
        {
            return WriteJsonArray(
                writer, 
                context, 
                tableEntryParameters, 
                (w, ctx, tepe) =>
                {
                    // ctx is reassigned on each pass so that every entry object sees the context
                    // left by the entry before it. Writing entries from the original context would
                    // lose those updates.
                    foreach (var e in tepe)
                        ctx = WriteTableElement(w, ctx, e);
                    return ctx;
                });
        }


        /// <summary>
        /// Writes one table entry as a JSON object. Every parameter given becomes a property with
        /// no filtering at this point, because the namespace filter was already applied where the
        /// entry sequence was built.
        /// </summary>
        static IImmutableDictionary WriteTableElement(
            JsonTextWriter writer, IImmutableDictionary context, IEnumerable<ParameterInformation> tableEntryParameters
        )
        {
            return WriteJsonObject(
                writer, 
                context, 
                tableEntryParameters, 
                (w, ctx, tep) => WriteProperties(w, ctx, tep.Select(pi => CreatePropertyDescriptorFromParameterInformation(pi)))
            );
        }


        /// <summary>
        /// Writes one object that holds the user-visible values of any namespace. The namespace
        /// travels as a callback argument through the two-argument WriteJsonObject overload instead
        /// of being captured by the lambda.
        /// </summary>
        static IImmutableDictionary WriteAllFieldsForNamespaceAsObject(
            JsonTextWriter writer, IImmutableDictionary context, string namespaceToUse, IReadOnlyList<ParameterInformation> parameters
        )
        {
            return WriteJsonObject(
                writer, 
                context, 
                namespaceToUse,
                parameters, 
                (w, c, ns, p) =>
                    WriteProperties(w, c, p.Where(pi => CheckIfIsPropertyValueToShowToUserWithNamespace(pi, ns)).Select(pi => CreatePropertyDescriptorFromParameterInformation(pi)))
            );
        }


        /// <summary>
        /// Same shape as WriteAllFieldsForNamespaceAsObject, with the namespace fixed to
        /// "Geometry". A list that has no geometry fields still produces an empty object "{}".
        /// </summary>
        static IImmutableDictionary WriteGeometry(
            JsonTextWriter writer, IImmutableDictionary context, IReadOnlyList<ParameterInformation> geometryParameters
        )
        {
            return WriteJsonObject(
                writer,
                context,
                geometryParameters,
                (w, c, p) =>
                    WriteProperties(w, c, p.Where(pi => CheckIfIsPropertyValueToShowToUserWithNamespace(pi, "Geometry")).Select(pi => CreatePropertyDescriptorFromParameterInformation(pi)))
            );
        }


        /// <summary>
        /// Writes a column element as an object with three properties in fixed order: Type set to
        /// the literal "Column", then a nested Column object, then a nested ResultsStep object.
        /// Both nested writers get the same full parameter list and each picks out only the fields
        /// it needs.
        /// </summary>
        static IImmutableDictionary WriteAnalysisColumnElement(
            JsonTextWriter writer, IImmutableDictionary context, IReadOnlyList<ParameterInformation> parameters
        )
        {
            return WriteJsonObject(
                writer, 
                context, 
                parameters,
                (w, ctx, p) =>
                    WriteProperties(w, ctx,
                        new PropertyDescriptor(
                            AnalysisInterfaceElement.Type, 
                            CreateStringPropertyWriter("Column"), 
                            renderForReading: true
                        ),
                        new PropertyDescriptor(
                            ACR.Column, 
                            CreateCompositePropertyWriter<IReadOnlyList<ParameterInformation>>(p, WriteColumnReference), 
                            renderForReading: true
                        ),
                        new PropertyDescriptor(
                            ACR.ResultsStep, 
                            CreateCompositePropertyWriter<IReadOnlyList<ParameterInformation>>(p, WriteResultsStepReference), 
                            renderForReading: true
                        )
                    )
            );
        }


        /// <summary>
        /// Picks, from the list, the first parameter whose data export key instance matches each
        /// ColumnReference field. A parameter with a null DataExportField never matches, because
        /// the ?. comparison yields null. If no parameter matches, FirstOrDefault hands the default
        /// value on to the descriptor builder.
        /// </summary>
        static IImmutableDictionary WriteColumnReference(
            JsonTextWriter writer, IImmutableDictionary context, IReadOnlyList<ParameterInformation> parameters
        )
        {
            return WriteJsonObject(
                writer, 
                context, 
                parameters, 
                (w, ctx, paramList) =>
                {
                    var namePi = 
                        paramList
                            .FirstOrDefault(p => p.DataExportField?.GetKeyInstanceAs<Keyword>() == ColumnReference.Name.GetKeyInstanceAs<Keyword>());

                    var scaleTypePi =
                        paramList
                            .FirstOrDefault(p => p.DataExportField?.GetKeyInstanceAs<Keyword>() == ColumnReference.ScaleType.GetKeyInstanceAs<Keyword>());

                    var unitPi =
                        paramList
                            .FirstOrDefault(p => p.DataExportField?.GetKeyInstanceAs<Keyword>() == ColumnReference.Unit.GetKeyInstanceAs<Keyword>());

                    return
                        WriteProperties(w, ctx, CreateColumnReferencePropertyDescriptorsEnumerable(namePi, scaleTypePi, unitPi));
                }
            );
        }


        /// <summary>
        /// Name is always yielded. ScaleType and Unit are yielded only when the parameter passed
        /// for them carries a non-null DataExportField, so their keys are left out of the object
        /// rather than written as null.
        /// </summary>
        static IEnumerable<PropertyDescriptor> CreateColumnReferencePropertyDescriptorsEnumerable(
            ParameterInformation namePi, 
            ParameterInformation scaleTypePi,
            ParameterInformation unitPi
        )
        {
            yield return 
                new PropertyDescriptor(
                    ColumnReference.Name, 
                    CreateStringPropertyWriter(namePi.GetRawValueAs<string>()), 
                    renderForReading: true
                );

            // For example, a list that has Name and Unit but no ScaleType gives an object holding
            // only Name and Unit, in that order.
            if(scaleTypePi.DataExportField != null)
            {
                yield return 
                    new PropertyDescriptor(
                        ColumnReference.ScaleType, 
                        CreateStringPropertyWriter(scaleTypePi.GetRawValueAs<string>()), 
                        renderForReading: true
                    );
            }

            if(unitPi.DataExportField != null)
            {
                yield return 
                    new PropertyDescriptor(
                        ColumnReference.Unit, 
                        CreateStringPropertyWriter(unitPi.GetRawValueAs<string>()), 
                        renderForReading: true
                    );
            }
        }


        /// <summary>
        /// Builds the nested ResultsStep object from the first parameters keyed to the
        /// ResultsStepReference Id and Name fields. Matching works the same way as in
        /// WriteColumnReference.
        /// </summary>
        static IImmutableDictionary WriteResultsStepReference(
            JsonTextWriter writer, IImmutableDictionary context, IReadOnlyList<ParameterInformation> parameters
        )
        {
            return WriteJsonObject(
                writer, 
                context, 
                parameters, 
                (w, ctx, paramList) =>
                {
                    var idParameterInformation = 
                        paramList.FirstOrDefault(p => p.DataExportField?.GetKeyInstanceAs<Keyword>() == ResultsStepReference.Id.GetKeyInstanceAs<Keyword>());
                    var nameParameterInformation = 
                        paramList.FirstOrDefault(p => p.DataExportField?.GetKeyInstanceAs<Keyword>() == ResultsStepReference.Name.GetKeyInstanceAs<Keyword>());
                    return 
                        WriteProperties(w, ctx, CreateDataStepReferencePropertyDescriptorEnumerable(idParameterInformation, nameParameterInformation));
                }
            );
        }


        /// <summary>
        /// Yields Id and then Name, without the presence checks used for column references. Id is
        /// read as a Guid and written through the Guid writer, and Name is read as a string.
        /// </summary>
        static IEnumerable<PropertyDescriptor> CreateDataStepReferencePropertyDescriptorEnumerable(
            ParameterInformation idParameterInformation,
            ParameterInformation nameParameterInformation
        )
        {
            yield return 
                new PropertyDescriptor(
                    ResultsStepReference.Id, 
                    CreateGuidPropertyWriter(idParameterInformation.GetRawValueAs<Guid>()),
                    renderForReading: true);

            yield return
                new PropertyDescriptor(
                    ResultsStepReference.Name, 
                    CreateStringPropertyWriter(nameParameterInformation.GetRawValueAs<string>()),
                    renderForReading: true);
        }


        /// <summary>
        /// Writes a value element with Type set to the literal "Value", followed by a property
        /// built from the first parameter whose key instance equals AV.Value. The name of AV.Value
        /// is passed in the requiredPropertyNames set for that descriptor.
        /// </summary>
        static IImmutableDictionary WriteAnalysisValueElement(
            JsonTextWriter writer, IImmutableDictionary context, IReadOnlyList<ParameterInformation> parameters
        )
        {
            return WriteJsonObject(
                writer, 
                context, 
                parameters, 
                (w, ctx, paramList) =>
                    WriteProperties(w, ctx,
                        new PropertyDescriptor(
                            AnalysisInterfaceElement.Type, 
                            CreateStringPropertyWriter("Value"), 
                            renderForReading: true
                        ), 
                        CreatePropertyDescriptorFromParameterInformation(
                            paramList.FirstOrDefault(p => p.DataExportField?.GetKeyInstanceAs<Keyword>() == AV.Value),
                            requiredPropertyNames: ImmutableSet.Create(AV.Value.Name)
                        )
                    )
            );
        }


        /// <summary>
        /// Ignores the writer and the parameters and returns the context it was given, so nothing
        /// is written for a data set element and the context is unchanged.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        static IImmutableDictionary WriteAnalysisDataSetElement(
            JsonTextWriter writer,
            IImmutableDictionary context,
            IReadOnlyList<ParameterInformation> parameters
        )
        {
            return context;
        }


        /// <summary>
        /// Returns the given delegate unchanged. Routing a method group through this typed
        /// parameter fixes its delegate type, which helps where an element writer must be stored or
        /// chosen as a value.
        /// </summary>
        static Func<JsonTextWriter, IImmutableDictionary,
                    IReadOnlyList<ParameterInformation>, IImmutableDictionary>
            CreateWriteElement(
                Func<JsonTextWriter, IImmutableDictionary, IReadOnlyList<ParameterInformation>, IImmutableDictionary> writeElement
        )
        {
            return writeElement;
        }


        /// <summary>
        /// Holds for any Guid other than Guid.Empty. For example, an all-zero id gives false and
        /// any other id gives true.
        /// </summary>
        static bool CheckIfGuidIsValidStepId(Guid zoneId)
        {
            return zoneId != Guid.Empty;
        }


        /// <summary>
        /// Runs in the fixed order start token, contents, end token, and returns the context the
        /// contents produced. There is no try/finally, so if the contents callback throws, the end
        /// token is never written.
        /// </summary>
        static IImmutableDictionary WriteJsonEntity(
            JsonTextWriter writer, 
            IImmutableDictionary context, 
            Action<JsonTextWriter> writeStartEntity,
            Action<JsonTextWriter> writeEndEntity,
            Func<JsonTextWriter, IImmutableDictionary, IImmutableDictionary> writeEntityContents
        )
        {
            writeStartEntity(writer);

            var updatedContext = writeEntityContents(writer, context);

            writeEndEntity(writer);

            return updatedContext;
        }


        /// <summary>
        /// Passes one extra argument straight through to the contents callback. Callers can then
        /// use static lambdas or method groups instead of closures over outer variables.
        /// </summary>
        static IImmutableDictionary WriteJsonEntity<TArg1>(
            JsonTextWriter writer, 
            IImmutableDictionary context,
            TArg1 argument1,
            Action<JsonTextWriter> writeStartEntity,
            Action<JsonTextWriter> writeEndEntity,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, IImmutableDictionary> writeEntityContents
        )
        {
            writeStartEntity(writer);

            var updatedContext = writeEntityContents(writer, context, argument1);

            writeEndEntity(writer);

            return updatedContext;
        }


        /// <summary>
        /// Two-argument form of the same pass-through; the start, contents and end order is
        /// unchanged.
        /// </summary>
        static IImmutableDictionary WriteJsonEntity<TArg1, TArg2>(
            JsonTextWriter writer, 
            IImmutableDictionary context,
            TArg1 argument1,
            TArg2 argument2,
            Action<JsonTextWriter> writeStartEntity,
            Action<JsonTextWriter> writeEndEntity,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, TArg2, IImmutableDictionary> writeEntityContents
        )
        {
            writeStartEntity(writer);

            var updatedContext = writeEntityContents(writer, context, argument1, argument2);

            writeEndEntity(writer);

            return updatedContext;
        }


        /// <summary>
        /// Three-argument form of the same pass-through; the start, contents and end order is
        /// unchanged.
        /// </summary>
        static IImmutableDictionary WriteJsonEntity<TArg1, TArg2, TArg3>(
            JsonTextWriter writer, 
            IImmutableDictionary context,
            TArg1 argument1,
            TArg2 argument2,
            TArg3 argument3,
            Action<JsonTextWriter> writeStartEntity,
            Action<JsonTextWriter> writeEndEntity,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, TArg2, TArg3, IImmutableDictionary> writeEntityContents
        )
        {
            writeStartEntity(writer);

            var updatedContext = writeEntityContents(writer, context, argument1, argument2, argument3);

            writeEndEntity(writer);

            return updatedContext;
        }


        /// <summary>
        /// Wraps the one-argument contents callback in '{' and '}'. Property names and values
        /// written inside it must form valid object members.
        /// </summary>
        static IImmutableDictionary WriteJsonObject<TArg1>(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            TArg1 argument1,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, IImmutableDictionary> writeEntityContents
        )
        {
            return
                WriteJsonEntity(writer, context, argument1,
                                w => w.WriteStartObject(),
                                w => w.WriteEndObject(),
                                writeEntityContents);
        }


        /// <summary>
        /// Argument-free object form for contents that need only the writer and the context.
        /// </summary>
        static IImmutableDictionary WriteJsonObject(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            Func<JsonTextWriter, IImmutableDictionary, IImmutableDictionary> writeEntityContents
        )
        {
            return
                WriteJsonEntity(writer, context, 
                                w => w.WriteStartObject(),
                                w => w.WriteEndObject(),
                                writeEntityContents);
        }


        /// <summary>
        /// Object form that passes two arguments through; WriteAllFieldsForNamespaceAsObject uses
        /// it to pass the namespace and the parameter list.
        /// </summary>
        static IImmutableDictionary WriteJsonObject<TArg1, TArg2>(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            TArg1 argument1, TArg2 argument2,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, TArg2, IImmutableDictionary> writeEntityContents
        )
        {
            return
                WriteJsonEntity(writer, context, argument1, argument2,
                                w => w.WriteStartObject(),
                                w => w.WriteEndObject(),
                                writeEntityContents);
        }


        /// <summary>
        /// Object form that passes three arguments through to the contents callback.
        /// </summary>
        static IImmutableDictionary WriteJsonObject<TArg1, TArg2, TArg3>(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            TArg1 argument1, 
            TArg2 argument2,
            TArg3 argument3,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, TArg2, TArg3, IImmutableDictionary> writeEntityContents
        )
        {
            return
                WriteJsonEntity(writer, context, argument1, argument2, argument3,
                                w => w.WriteStartObject(),
                                w => w.WriteEndObject(),
                                writeEntityContents);
        }


        /// <summary>
        /// Wraps the contents callback in '[' and ']'. The callback must write only array items and
        /// no property names.
        /// </summary>
        static IImmutableDictionary WriteJsonArray(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            Func<JsonTextWriter, IImmutableDictionary, IImmutableDictionary> writeEntityContents
        )
        {
            return
                WriteJsonEntity(writer, context, 
                                w => w.WriteStartArray(),
                                w => w.WriteEndArray(),
                                writeEntityContents);
        }


        /// <summary>
        /// One-argument array form, as used by WriteTableElements with the entry sequence.
        /// </summary>
        static IImmutableDictionary WriteJsonArray<TArg1>(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            TArg1 argument1,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, IImmutableDictionary> writeEntityContents
        )
        {
            return
                WriteJsonEntity(writer, context, argument1,
                                w => w.WriteStartArray(),
                                w => w.WriteEndArray(),
                                writeEntityContents);
        }


        /// <summary>
        /// Two-argument array form, with the same start, contents and end behaviour as the other
        /// overloads.
        /// </summary>
        static IImmutableDictionary WriteJsonArray<TArg1, TArg2>(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            TArg1 argument1, 
            TArg2 argument2,
            Func<JsonTextWriter, IImmutableDictionary, TArg1, TArg2, IImmutableDictionary> writeEntityContents
        )
        {
            return WriteJsonEntity(writer, context, argument1, argument2,
                                w => w.WriteStartArray(),
                                w => w.WriteEndArray(),
                                writeEntityContents);
        }


        /// <summary>
        /// Writes each property in turn, passing the context each one leaves to the next.
        /// </summary>
        static IImmutableDictionary WriteProperties(
            this JsonTextWriter writer, IImmutableDictionary context, IEnumerable<PropertyDescriptor> propertyDescriptors
        )
        {
            // The descriptor is deconstructed into name, writer and a third element that is not
            // used here. The render-for-reading flag therefore has no effect on whether a property
            // is written at this point.
            foreach (var (propertyName, tryWriteProperty, _) in propertyDescriptors)
            {
                // Only RemainingContext is kept from each write, and the accompanying bool is
                // dropped. A property writer that writes nothing still passes its context on to
                // the next one.
                context = tryWriteProperty(writer, propertyName, context).RemainingContext;
            }

            return context;
        }


        /// <summary>
        /// Lets callers list descriptors inline. The cast makes sure the IEnumerable overload is
        /// chosen instead of this params overload calling itself again.
        /// </summary>
        static IImmutableDictionary WriteProperties(
            this JsonTextWriter writer, IImmutableDictionary context, params PropertyDescriptor[] propertyDescriptors
        )
        {
            return WriteProperties(writer, context, (IEnumerable<PropertyDescriptor>)propertyDescriptors);
        }


        /// <summary>
        /// Turns a contents writer into the property writer signature of writer, property name and
        /// context. The property name is bound at call time and handed, together with the contents
        /// writer, to WriteCompositeProperty.
        /// </summary>
        static Func<JsonTextWriter, string, IImmutableDictionary, (bool, IImmutableDictionary)>
        CreateCompositePropertyWriter(
            Func<JsonTextWriter, IImmutableDictionary, IImmutableDictionary> writeProperty
        )
        {
            return (w, pn, ctx) =>
                WriteCompositeProperty(w, pn, ctx, writeProperty);
        }
    }
}
