/*
 * Writes the analyses, procedure steps and procedure configuration sections of a JSON export as
 * nested arrays and objects through a JsonTextWriter. Every writer takes an immutable context
 * dictionary and returns a possibly updated one, and loops reassign that result before the next
 * write, so elements are written in order and each one sees the context its predecessor produced.
 * Objects are described as sequences of PropertyDescriptor values passed to WriteProperties, and
 * optional properties come from small iterator methods that yield a descriptor only when the
 * parameter data calls for it. Analysis inputs and outputs are dispatched by their element type
 * string through a lookup table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Immutable2;

using Newtonsoft.Json;

using CalroVex.Common.DataExportSchema;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

// ReSharper disable UseObjectOrCollectionInitializer
namespace CalroVex.Common.JsonExport
{
  using Analysis = CalroVex.Common.DataExportSchema.Analysis;

  public static partial class JsonWriter
  {    
    #region Analysis

    /// <summary>
    /// Writes one JSON array whose elements are the parameter lists that AnalysisParameterLists
    /// reads from the context, one object per analysis.
    /// </summary>
    private static Immutable2.IImmutableDictionary WriteAnalyses(JsonTextWriter writer, IImmutableDictionary context)
    {
      // Aggregate threads the context through the analyses, so the second WriteAnalysis call
      // receives the dictionary returned by the first.
      return WriteJsonArray(
        writer,
        context,
        AnalysisParameterLists.Get(context),
        (w, ctx, analyses) => analyses.Aggregate(ctx, (c, modelParameters) => WriteAnalysis(w, c, modelParameters)));
    }

    private static IImmutableDictionary WriteAnalysis(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> modelParameters)
    {
      // Type, Inputs and Outputs are always described, and PassFailResults is appended after them
      // only when the parameters contain a pass/fail entry.
      return WriteJsonObject(
        writer,
        context,
        modelParameters,
        (w, ctx, mp) => WriteProperties(
          w,
          ctx,
          new[]
          {
            new PropertyDescriptor(
              Analysis.Type,
              CreateCompositePropertyWriter(
                mp,
                WriteAnalysisType),
              true),
            new PropertyDescriptor(
              Analysis.Inputs,
              CreateCompositePropertyWriter(
                mp,
                WriteAnalysisInputs),
              true),
            new PropertyDescriptor(
              Analysis.Outputs,
              CreateCompositePropertyWriter(
                mp,
                WriteAnalysisOutputs),
              true)
          }.Concat(CreatePassFailResultsPropertyDescriptorIfNecessary(mp))));
    }

    /// <summary>
    /// An iterator: the check below runs only when the caller enumerates the result, which here is
    /// when WriteProperties walks the concatenated descriptors.
    /// </summary>
    private static IEnumerable<PropertyDescriptor> CreatePassFailResultsPropertyDescriptorIfNecessary(IReadOnlyList<ParameterInformation> modelParameters)
    {
      bool hasPassFailResults = modelParameters.Any(mp =>
        {
          // The null-conditional makes a parameter with no DataExportField compare as null, so it
          // does not count as a pass/fail entry.
          return mp.DataExportField?.GetKeyInstanceAs<Keyword>() == AnalysisPassFailResult.Type.GetKeyInstanceAs<Keyword>();
        });

      if (hasPassFailResults)
      {
        yield return new PropertyDescriptor(
          Analysis.PassFailResults,
          CreateCompositePropertyWriter(modelParameters, WritePassFailResults),
          false);
      }
    }

    /// <summary>
    /// Writes an object holding only the parameters that are shown to the user under the
    /// "AnalysisType" namespace, with no default values and no names in the set.
    /// </summary>
    private static IImmutableDictionary WriteAnalysisType(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> modelParameters)
    {
      return WriteJsonObject(
        writer,
        context,
        modelParameters,
        (w, ctx, mp) => WriteProperties(
          w,
          ctx,
          mp.Where(p => CheckIfIsPropertyValueToShowToUserWithNamespace(p, "AnalysisType", ImmutableDictionary.Empty)).Select(p => CreatePropertyDescriptorFromParameterInformation(p, ImmutableSet.Empty, ImmutableDictionary.Empty))));
    }

    /// <summary>
    /// Differs from WriteAnalysisOutputs only in the collection keyword; each element becomes a
    /// property named by its AnalysisInterfaceElement.Name value, and is filtered and written by
    /// the two methods passed in.
    /// </summary>
    private static IImmutableDictionary WriteAnalysisInputs(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> modelParameters)
    {
      return WriteJsonObject(
        writer,
        context,
        modelParameters,
        (w, ctx, mp) => WriteCollectionElementsAsObject(
          mp,
          w,
          ctx,
          Analysis.Inputs,
          AnalysisInterfaceElement.Name.GetKeyInstanceAs<Keyword>(),
          CheckIfShouldIncludeAnalysisInterfaceElement,
          WriteAnalysisInterfaceElement));
    }

    /// <summary>
    /// Mirror of WriteAnalysisInputs that reads the Analysis.Outputs collection instead.
    /// </summary>
    private static IImmutableDictionary WriteAnalysisOutputs(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> modelParameters)
    {
      return WriteJsonObject(
        writer,
        context,
        modelParameters,
        (w, ctx, mp) => WriteCollectionElementsAsObject(
          mp,
          w,
          ctx,
          Analysis.Outputs,
          AnalysisInterfaceElement.Name.GetKeyInstanceAs<Keyword>(),
          CheckIfShouldIncludeAnalysisInterfaceElement,
          WriteAnalysisInterfaceElement));
    }

    /// <summary>
    /// Decides whether an interface element is written at all: elements of type "Value" are kept
    /// only if their value can be written, and every other type, including an unrecognised one, is
    /// kept.
    /// </summary>
    private static bool CheckIfShouldIncludeAnalysisInterfaceElement(IReadOnlyList<ParameterInformation> elementParameters)
    {
      string type = GetAnalysisInterfaceElementType(elementParameters);

      if (type == "Value")
      {
        // First throws if a "Value" element has no AnalysisValue.Value parameter.
        var valuePi = elementParameters.First(pi => pi.DataExportField.GetKeyInstanceAs<Keyword>() == AnalysisValue.Value);

        // An empty defaults dictionary is passed, so the value is judged without any default to
        // compare against.
        return CheckIfCanWriteParameterInformationValue(valuePi, ImmutableDictionary.Empty);
      }

      return true;
    }

    private static IImmutableDictionary WritePassFailResults(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> modelParameters)
    {
      // Each collection element's nested parameters become one object in the array, written in
      // enumeration order with the context reassigned after each.
      return WriteJsonArray(
        writer,
        context,
        modelParameters,
        (w, ctx, mp) =>
        {
          foreach (var p in CreateCollectionElementsEnumerable(mp, Analysis.PassFailResults))
          {
            var analysisParameters = p.NestedParameters;

            ctx = WriteAnalysisPassFailResult(w, ctx, analysisParameters);
          }

          return ctx;
        });
    }

    /// <summary>
    /// Unlike the type and step writers, every parameter of the result is turned into a property,
    /// with no namespace filter and no defaults.
    /// </summary>
    private static IImmutableDictionary WriteAnalysisPassFailResult(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> analysisParameters)
    {
      return WriteJsonObject(
        writer,
        context,
        analysisParameters,
        (w, ctx, ap) => WriteProperties(
          w,
          ctx,
          analysisParameters.Select(p => CreatePropertyDescriptorFromParameterInformation(p, ImmutableSet.Empty, ImmutableDictionary.Empty))));
    }

    /// <summary>
    /// Returns whether a parameter's raw value would be written, by looking up an optional default
    /// under the parameter's keyword name and asking the type-specific TryGet helper.
    /// </summary>
    private static bool CheckIfCanWriteParameterInformationValue(
      ParameterInformation parameterInformation,
      IImmutableDictionary defaultValueByPropertyName)
    {
      var storageType = parameterInformation.ValueStorageType;

      // The default is fetched as object and cast per storage type below, so a stored default must
      // be null or a boxed value of exactly that case's type or the cast throws
      // InvalidCastException.
      var defaultValue = defaultValueByPropertyName.Get<object>(parameterInformation.DataExportField.GetKeyInstanceAs<Keyword>().Name);

      switch (storageType)
      {
        // Integer, enum, binary and qualifier storage is always writable; no default is consulted.
        case ValueStorageType.Binary:
        case ValueStorageType.Enum:
        case ValueStorageType.EnumBits:
        case ValueStorageType.Int1:
        case ValueStorageType.Int2:
        case ValueStorageType.Int4:
        case ValueStorageType.IntBits1:
        case ValueStorageType.IntBits2:
        case ValueStorageType.IntBits4:
        case ValueStorageType.Qualifier:
        {
          return true;
        }

        case ValueStorageType.Double:
        {
          // Only the success flag of the helper matters here; the produced value in the out
          // variable is discarded.
          return TryGetDoubleValueToWrite(parameterInformation.GetRawValueAs<double>(), (double?)defaultValue, out double dv);
        }

        case ValueStorageType.Float:
        {
          return TryGetSingleValueToWrite(parameterInformation.GetRawValueAs<float>(), (float?)defaultValue, out float fv);
        }

        case ValueStorageType.String:
        {
          return TryGetStringValueToWrite(parameterInformation.GetRawValueAs<string>(), (string)defaultValue, out string sv);
        }

        default:
        {
          // Any storage type added to the enum without a case here makes this check throw instead
          // of silently skipping the value.
          throw new ArgumentException("Unknown value storage type found: " + storageType.ToString());
        }
      }
    }

    /// <summary>
    /// Dispatches on the element's type string to a writer registered in
    /// s_writeInterfaceElementByAnalysisInterfaceElementType and returns the context that writer
    /// produces.
    /// </summary>
    private static IImmutableDictionary WriteAnalysisInterfaceElement(JsonTextWriter writer, IImmutableDictionary context, IReadOnlyList<ParameterInformation> analysisInputParameters)
    {
      string interfaceElementType = GetAnalysisInterfaceElementType(analysisInputParameters);

      if (!s_writeInterfaceElementByAnalysisInterfaceElementType.TryGet(interfaceElementType, out Func<JsonTextWriter, IImmutableDictionary, IReadOnlyList<ParameterInformation>, IImmutableDictionary> writeInterfaceElementFunc))
      {
        // A missing type is reported as "<null>" in the message rather than as an empty gap.
        throw new Exception("Could not find a method to write an analysis interface element of type '" + (interfaceElementType ?? "<null>") + "'");
      }

      var newContext = writeInterfaceElementFunc(writer, context, analysisInputParameters);

      return newContext;
    }

    /// <summary>
    /// Reads the raw string value of the first parameter keyed by AnalysisInterfaceElement.Type;
    /// callers compare or look up this string, so its spelling must match the registered types.
    /// </summary>
    private static String GetAnalysisInterfaceElementType(IReadOnlyList<ParameterInformation> elementParameters)
    {
      return elementParameters.FirstOrDefault(pi => pi.DataExportField?.GetKeyInstanceAs<Keyword>() == AnalysisInterfaceElement.Type.GetKeyInstanceAs<Keyword>()).GetRawValueAs<string>();
    }
    #endregion
    #region Procedure

    /// <summary>
    /// Writes the procedure object from the context alone; its properties come from
    /// WriteProcedureProperties.
    /// </summary>
    private static IImmutableDictionary WriteProcedure(JsonTextWriter writer, IImmutableDictionary context)
    {
      return WriteJsonObject(
        writer,
        context,
        WriteProcedureProperties);
    }

    /// <summary>
    /// Writes the Procedure.Steps collection as an array, one object per step, threading the
    /// context through each WriteProcedureStep call.
    /// </summary>
    private static IImmutableDictionary WriteProcedureSteps(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> procedureParameters)
    {
      return WriteJsonArray(
        writer,
        context,
        procedureParameters,
        (w, ctx, procParameters) =>
        {
          foreach (var p in CreateCollectionElementsEnumerable(procParameters, Procedure.Steps))
          {
            var parameters = p.NestedParameters;

            ctx = WriteProcedureStep(w, ctx, parameters);
          }

          return ctx;
        });
    }

    private static IImmutableDictionary WriteProcedureStep(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> parameters)
    {
      return WriteJsonObject(
        writer,
        context,
        parameters,
        (w, ctx, p) =>
        {
          // The step name's property name is used twice: as the key of an empty-string default and
          // as the single entry of the set given to each descriptor.
          var namePropertyName = ProcedureStep.Name.GetKeyInstanceAs<Keyword>().Name;
          var defaultValueByPropertyName = ImmutableDictionary.Create(
            namePropertyName,
            String.Empty);

          // The same defaults dictionary is passed to the visibility check and to the descriptor
          // factory so both judge the name against the empty-string default.
          return WriteProperties(
            w,
            ctx,
            p.Where(pi => CheckIfIsPropertyValueToShowToUserWithNamespace(pi, "ProcedureStep", defaultValueByPropertyName)).Select(pi => CreatePropertyDescriptorFromParameterInformation(pi, ImmutableSet.Create((object)namePropertyName), defaultValueByPropertyName)));
        });
    }
    #endregion


    #region Procedure Configuration

    /// <summary>
    /// The configuration object has one property, InstrumentConfigurations, described with a false
    /// flag unlike the true used for analysis properties.
    /// </summary>
    private static IImmutableDictionary WriteProcedureConfiguration(JsonTextWriter writer, IImmutableDictionary context, IReadOnlyList<ParameterInformation> parameters)
    {
      return WriteJsonObject(
        writer,
        context,
        parameters,
        (w, ctx, p) => WriteProperties(
          w,
          ctx,
          new[]
          {
            new PropertyDescriptor(
              ProcedureConfiguration.InstrumentConfigurations,
              CreateCompositePropertyWriter(p, WriteInstrumentConfigurations),
              false)
          }));
    }

    private static IImmutableDictionary WriteInstrumentConfigurations(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> parameters)
    {
      // The lambda writes a single object from the whole parameter list, so this array holds
      // exactly one instrument configuration.
      return WriteJsonArray(
        writer,
        context,
        parameters,
        (w, ctx, p) => WriteInstrumentConfiguration(w, ctx, p));
    }

    private static IImmutableDictionary WriteInstrumentConfiguration(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> parameters)
    {
      return WriteJsonObject(
        writer,
        context,
        parameters,
        WriteInstrumentConfigurationProperties);
    }

    /// <summary>
    /// Yields a Geometry descriptor only when there is at least one geometry parameter, so an empty
    /// list adds no Geometry property.
    /// </summary>
    private static IEnumerable<PropertyDescriptor> CreateGeometryPropertyDescriptorsEnumerable(
      IReadOnlyList<ParameterInformation> geometryParameterInformation)
    {
      if (geometryParameterInformation.Count > 0)
      {
        yield return new PropertyDescriptor(
          InstrumentConfiguration.Geometry,
          CreateCompositePropertyWriter(geometryParameterInformation, WriteGeometry),
          true);
      }
    }

    /// <summary>
    /// Yields a nested-object property for the keyword only if at least one parameter is shown to
    /// the user under the namespace; the same namespace is then passed to the writer that emits the
    /// fields.
    /// </summary>
    private static IEnumerable<PropertyDescriptor> CreateNestedObjectPropertyDescriptorIfNecessary(
      Keyword propertyKeyword,
      String namespaceToUse,
      IReadOnlyList<ParameterInformation> parameterInformation)
    {
      if (parameterInformation.Any(pi => CheckIfIsPropertyValueToShowToUserWithNamespace(pi, namespaceToUse, ImmutableDictionary.Empty)))
      {
        yield return new PropertyDescriptor(
          propertyKeyword,
          CreateCompositePropertyWriter(namespaceToUse, parameterInformation, WriteAllFieldsForNamespaceAsObject),
          true);
      }
    }

    private static IEnumerable<PropertyDescriptor> CreateCalibrationsPropertyDescriptorsEnumerable(
      IReadOnlyList<ParameterInformation> otherParameterInformation)
    {
      // ToList materialises the nested lists once, so the count check and the later write use the
      // same lists without enumerating the collection twice.
      var calibrationParameterLists = CreateCollectionElementsEnumerable(otherParameterInformation, InstrumentConfiguration.Calibrations)
        .Select(p => p.NestedParameters)
        .ToList();

      // With no calibrations no Calibrations property is produced at all, rather than an empty
      // array.
      if (calibrationParameterLists.Count > 0)
      {
        yield return new PropertyDescriptor(
          InstrumentConfiguration.Calibrations,
          CreateCompositePropertyWriter(calibrationParameterLists, WriteCalibrations),
          true);
      }
    }

    private static IImmutableDictionary WriteCalibrations(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<IReadOnlyList<ParameterInformation>> calibrationParameterLists)
    {
      // Each nested parameter list becomes one calibration object in list order, with the context
      // reassigned after each write.
      return WriteJsonArray(
        writer,
        context,
        calibrationParameterLists,
        (w, ctx, cpl) =>
        {
          foreach (var calibrationParameterList in cpl)
          {
            ctx = WriteCalibration(w, ctx, calibrationParameterList);
          }

          return ctx;
        });
    }

    /// <summary>
    /// Writes one calibration as an object whose properties come from
    /// CreateCalibrationPropertyDescriptorsEnumerable.
    /// </summary>
    private static IImmutableDictionary WriteCalibration(
      JsonTextWriter writer,
      IImmutableDictionary context,
      IReadOnlyList<ParameterInformation> calibrationParameters)
    {
      return WriteJsonObject(
        writer,
        context,
        calibrationParameters,
        (w, ctx, p) => WriteProperties(
          w,
          ctx,
          CreateCalibrationPropertyDescriptorsEnumerable(p)));
    }
    #endregion
  }
}
