/*
 * Turns a results file into lines of LIMS key/value text. Sample, geometry and procedure
 * parameters come from extension methods that query optional interfaces on the results object and
 * fall back to an empty list. BuildFromParameterInformation then writes a section header followed
 * by one line per item, using SectionAndKeyValueTextBuilder and the text settings in
 * ResultsDocLimsExportParameters. BuildParametersText asks IResultsFileEx for all three sections
 * in one list, and BuildStepText hands each step its own export. Parameter lists are fetched when
 * a Build method is called, but the text lines are only produced as the result is enumerated.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Holds settings that define the full set of settings used to export an <see cref="IResultsFile"/> in Lims text mode.
    /// </summary>
    public struct ResultsDocLimsExportParameters
    {
        /// <summary>
        /// Formatting settings passed to every SectionAndKeyValueTextBuilder call made here.
        /// </summary>
        public readonly SectionAndKeyValueTextBuilderParameters TextBuilderParameters;

        public readonly CalroVex.CommonComponents.Variables.IVariablePreferences VariablePreferences;

        /// <summary>
        /// Carried unchanged to the step exporters inside the whole parameters struct.
        /// </summary>
        public readonly int Version;

        public ResultsDocLimsExportParameters(
            CalroVex.CommonComponents.General.SectionAndKeyValueTextBuilderParameters textBuilderParameters,
            CalroVex.CommonComponents.Variables.IVariablePreferences variablePreferences,
            int version)
        {
            this.TextBuilderParameters = textBuilderParameters;
            this.VariablePreferences = variablePreferences;
            this.Version = version;
        }
    }

    /// <summary>
    /// A static class to aid in writing a results file object in Lims text format.
    /// </summary>
    public static class ResultsFileLimsTextBuilder
    {
        private const CalroVex.Common.RenmeDor.ParameterInformationExportMode ExportMode = CalroVex.Common.RenmeDor.ParameterInformationExportMode.Lims;

        /// <summary>
        /// Writes out the Sample export data of a results file to Lims text format.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="sectionText">The name of this section.</param> 
        /// <returns></returns>
        public static IEnumerable<string> BuildSampleText(
            IResultsFile results,
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            // A results object without sample parameters yields an empty list, so the output is
            // just the section header line.
            var sampleParameters = GetSampleParameters(results, ParameterInformationExportMode.Lims);

            return BuildFromParameterInformation(sampleParameters, sectionText, parameters);
        }

        /// <summary>
        /// Writes out the Geometry export data of a results file to Lims text format.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="sectionText">The name of this section.</param> 
        /// <returns></returns>
        public static IEnumerable<string> BuildGeometryText(
            IResultsFile results,
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            var geometryParameters = GetGeometryParameters(results, ParameterInformationExportMode.Lims);
            return BuildFromParameterInformation(geometryParameters, sectionText, parameters);
        }

        /// <summary>
        /// Writes out the Procedure export data of a results file to Lims text format.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="sectionText">The name of this section.</param> 
        /// <returns></returns>
        public static IEnumerable<string> BuildProcedureText(
            IResultsFile results,
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            var procedureParameters = GetProcedureParameters(results, ParameterInformationExportMode.Lims);

            return BuildFromParameterInformation(procedureParameters, sectionText, parameters);
        }

        /// <summary>
        /// Writes sample, geometry and procedure parameters as one section, using the list
        /// IResultsFileEx builds from the main document.
        /// </summary>
        public static IEnumerable<string> BuildParametersText(
            IResultsFile results,
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            var sectionFlags = new HashSet<ResultsParameterSection>()
            {
                ResultsParameterSection.Sample,
                ResultsParameterSection.Geometry,
                ResultsParameterSection.Procedure,
            };

            // IResultsFile inherits IResultsFileEx, so this cast succeeds for any non-null
            // results.
            var resultsFileEx = (IResultsFileEx)results;

            var mainDoc = results. Doc;
            var parameterInformations = resultsFileEx.GetListOfParameters(
                mainDoc,
                ParameterInformationExportMode.Lims,
                sectionFlags);
            // A null list yields no lines at all, not even the section header that an empty list
            // would give.
            if (parameterInformations != null)
            {
                return BuildFromParameterInformation(parameterInformations, sectionText, parameters);
            }
            else
                return Array.Empty<string>();
        }

        /// <summary>
        /// An iterator: each step is cast and exported only as lines are pulled, and a step that
        /// does not implement ILimsExportTextSource throws InvalidCastException at that point.
        /// </summary>
        public static IEnumerable<string> BuildStepText(
            IResultsFile results,
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            for (int stepIndex = 0; stepIndex < results.Count; ++stepIndex)
            {
                var step = (ILimsExportTextSource)results[stepIndex];
                // Every step gets the same section text and parameters, so deciding how steps are
                // told apart is left to each step.
                foreach (var line in step.BuildLimsExportText(sectionText, parameters))
                    yield return line;
            }
        }

        /// <summary>
        /// The as-cast gives null when the interface is missing, and ?? also covers the interface
        /// returning null, so callers always get a list.
        /// </summary>
        public static IReadOnlyList<ParameterInformation> GetSampleParameters(
            this IResultsFile results,
            ParameterInformationExportMode exportModes)
        {
            return (results as IExperimentSampleParameters)?.GetSampleParameters(exportModes) 
                ?? (IReadOnlyList<ParameterInformation>)Array.Empty<ParameterInformation>();
        }

        public static IReadOnlyList<ParameterInformation> GetGeometryParameters(
            this IResultsFile results,
            ParameterInformationExportMode exportModes)
        {
            return (results as IExperimentGeometryParameters)?.GetGeometryParameters(exportModes)
                ?? (IReadOnlyList<ParameterInformation>)Array.Empty<ParameterInformation>();
        }

        public static IReadOnlyList<ParameterInformation> GetProcedureParameters(
            this IResultsFile results,
            ParameterInformationExportMode exportModes)
        {
            return (results as IExperimentProcedureParameters)?.GetProcedureParameters(exportModes)
                ?? (IReadOnlyList<ParameterInformation>)Array.Empty<ParameterInformation>();
        }

        private static IEnumerable<string> BuildFromParameterInformation(
            IReadOnlyList<ParameterInformation> parameterItems,
            string sectionText,
            ResultsDocLimsExportParameters parameters)
        {
            // Guards a null list by yielding nothing; the three Get methods above never return
            // null.
            if (parameterItems != null)
            {
                var textBuilderParameters = parameters.TextBuilderParameters;

                // The outer header comes first, even when the list is empty.
                yield return SectionAndKeyValueTextBuilder.GetSection(sectionText, textBuilderParameters);

                foreach (var parameterItem in parameterItems)
                {
                    if (parameterItem.IsSectionHeader)
                    {
                        // Nested headers are prefixed with the outer name, so section "Sample"
                        // with item "Details" gives a header "Sample: Details".
                        yield return SectionAndKeyValueTextBuilder.GetSection(
                            sectionText + ": " + parameterItem.Name,
                            parameters.TextBuilderParameters);
                    }
                    else
                    {
                        // TrimEnd with an empty char array trims trailing white space, so a value
                        // "12.5  " is written as "12.5".
                        yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                            parameterItem.Name,
                            parameterItem.Value.TrimEnd(Array.Empty<char>()),
                            parameters.TextBuilderParameters);
                    }
                }
            }
        }
    }
}
