/*
 * Turns the scalar values behind an experiment's sample, geometry and procedure forms into
 * printable text lines. The Get...ScalarIds methods ask a form extracter which scalars are visible
 * on each panel. Each section passes its own lists of IDs to include or exclude. The
 * Extract...Values methods then look each ID up in one or two scalar pools and write it as "label
 * : value units". Formatting finds the scalar's variable, picks a display name from a replacement
 * or the variable name, renders the stored value by storage type, and applies the variable's
 * number formatting or its list-item lookup. Scalars that end up with no display name are dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Trios.Properties;
using CalroVex.Utils;

namespace Trios.DocTabs
{
    /// <summary>
    /// Keeps no state between calls, so its methods can be called in any order once it is
    /// constructed.
    /// </summary>
    internal class ExperimentTabDataExtractor
    {
        public ExperimentTabDataExtractor(Sample sample, IGeometry geometry, IProcedure procedure, Panel samplePanel, Panel geometryPanel, Panel procedurePanel, ResultsDoc resultsDoc)
        {
            Sample = sample;
            Geometry = geometry;
            Procedure = procedure;
            SamplePanel = samplePanel;
            GeometryPanel = geometryPanel;
            ProcedurePanel = procedurePanel;
            ResultsDoc = resultsDoc;
        }

        public Sample Sample { get; private set; }

        public IGeometry Geometry { get; private set; }

        /// <summary>
        /// Procedure is the only input that can be replaced after construction; the others are
        /// fixed by the constructor.
        /// </summary>
        public IProcedure Procedure { get; set; }

        public Panel SamplePanel { get; private set; }

        public Panel GeometryPanel { get; private set; }

        public Panel ProcedurePanel { get; private set; }

        public ResultsDoc ResultsDoc { get; private set; }

        /// <summary>
        /// Uses the extracter supplied by the instrument when the instrument implements
        /// IInstrumentWpfFormScalarExtracter and returns one; otherwise it falls back to a
        /// WpfFormScalarExtracter over the same pool and the document's variables handler. Being
        /// virtual, it can be overridden to supply another extracter.
        /// </summary>
        protected virtual IWpfFormScalarExtracter CreateFormExtracter(ScalarPool scalarPool)
        {
            IWpfFormScalarExtracter extracter = null;

            if (ResultsDoc.Instrument is IInstrumentWpfFormScalarExtracter sfe)
            {
                extracter = sfe.GetScalarExtracter(scalarPool, ResultsDoc.VariablesHandler);
            }

            return extracter ?? new WpfFormScalarExtracter(scalarPool, ResultsDoc.VariablesHandler);
        }

        public IList<ScalarExtracted> GetSampleScalarIds()
        {
            var extracter = CreateFormExtracter(Sample.ScalarPool);

            // The sample file name ID goes in the first (must-print) list, and nothing is
            // excluded.
            var scalarIds = extracter.GetVisibleScalars(SamplePanel, new List<Guid> { ScalarIds.SampleFileName }, new List<Guid>());

            return scalarIds;
        }

        public List<ScalarExtracted> GetGeometryScalarIds()
        {
            // A geometry without a scalar pool gives an empty list, and the printer then writes no
            // geometry section.
            if (Geometry is IHasScalars hasScalarsGeometry)
            {
                var extracter = CreateFormExtracter(hasScalarsGeometry.ScalarPool);

                var mustPrint = new List<Guid>();
                var mustNotPrint = new List<Guid>();

                var scalarReplacements = new List<ScalarNameReplacement>();

                // Only geometries that implement IScalarsPrint supply include and exclude lists
                // and name replacements; other geometries use empty lists.
                if (Geometry is IScalarsPrint scalarsPrint)
                {
                    mustPrint = scalarsPrint.ScalarsMustPrint;
                    mustNotPrint = scalarsPrint.ScalarsMustNotPrint;

                    scalarReplacements = scalarsPrint.ScalarNameReplacements;
                }

                var printScalarIds = extracter.GetVisibleScalars(GeometryPanel, mustPrint, mustNotPrint);

                // The null check covers an IScalarsPrint geometry that returns no replacement
                // list.
                if (scalarReplacements != null && scalarReplacements.Count > 0)
                {
                    ApplyNameReplacements(printScalarIds, scalarReplacements);
                }

                return printScalarIds;
            }

            return new List<ScalarExtracted>();
        }

        public List<ScalarExtracted> GetProcedureScalarIds(IProcedure proc)
        {
            // The cast requires the procedure step to implement IHasScalars; otherwise it throws
            // InvalidCastException.
            var extracter = CreateFormExtracter(((IHasScalars)proc).ScalarPool);

            // The exclusion list comes from the extracter itself, so an instrument-supplied
            // extracter decides which procedure scalars are hidden.
            var sids = extracter.GetVisibleScalars(ProcedurePanel, new List<Guid>(new[] { ScalarIds.SampleFileName }), extracter.GetProcedureMustExcludeScalarIds());

            return sids;
        }

        public string ExtractSampleScalarValues(IEnumerable<ScalarExtracted> scalarIds, List<ScalarNameReplacement> scalarNames)
        {
            // Sample.UserScalars is the second pool, searched for IDs that are missing from the
            // main sample pool.
            return ExtractScalarValues(scalarIds, Sample.ScalarPool, Sample.UserScalars, scalarNames);
        }

        public string ExtractGeometryScalarValues(IEnumerable<ScalarExtracted> scalarIds, List<ScalarNameReplacement> scalarNames)
        {
            if (Geometry is IHasScalars hasScalars && Geometry != null)
            {
                // Geometry has no second pool, so IDs missing from its pool are skipped.
                return ExtractScalarValues(scalarIds, hasScalars.ScalarPool, null, scalarNames);
            }

            return string.Empty;
        }

        /// <summary>
        /// Keeps the order of scalarIds. Each ID is looked up in scalarPool first and in
        /// scalarPool2 only when it is absent there, so an ID held by both pools prints the first
        /// pool's value once. IDs found in neither pool produce no line, and an empty ID list
        /// returns an empty string.
        /// </summary>
        public string ExtractScalarValues(IEnumerable<ScalarExtracted> scalarIds, ScalarPool scalarPool, ScalarPool scalarPool2, List<ScalarNameReplacement> scalarNames)
        {
            var printText = new StringBuilder();

            // Units and number formatting use the application-wide variable preferences, not
            // ResultsDoc.VariablesHandler.
            var prefs = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences;

            foreach (var idx in scalarIds)
            {
                //Attempt to find the scalar in the first pool
                if (scalarPool.ContainsScalar(idx.ScalarId))
                {
                    ExtractScalarValue(scalarPool, scalarNames, idx, prefs, printText);
                }
                else if (scalarPool2 != null)
                {
                    if (scalarPool2.ContainsScalar(idx.ScalarId))
                    {
                        ExtractScalarValue(scalarPool2, scalarNames, idx, prefs, printText);
                    }
                }
                
            }
            return printText.ToString();
        }

        private void ExtractScalarValue(ScalarPool scalarPool, List<ScalarNameReplacement> scalarNames, ScalarExtracted idx, IVariablePreferences prefs, StringBuilder printText)
        {
            var oneValue = ExtractValueFromScalar(scalarPool.GetScalar(idx.ScalarId), prefs, idx.Text, scalarNames);

            // Scalars with no display name return null and add no line.
            if (!string.IsNullOrEmpty(oneValue))
            {
                printText.AppendLine(oneValue);
            }
        }

        /// <summary>
        /// The label is the extracted text unless that text is empty or a replacement matched; in
        /// both cases the display name is used. For example, text "Temp", no replacement, value 25
        /// and units "°C" give "Temp : 25 °C". When the variable is unknown, units stay empty and
        /// the line ends in a trailing space. Returns null when no display name can be found.
        /// </summary>
        private string ExtractValueFromScalar(Scalar scalar, IVariablePreferences prefs, string text, List<ScalarNameReplacement> scalarNames)
        {
            //Find the variable from the scalar
            var variable = VariablesManager.Instance.FindVariable(scalar.VariableId);

            string value;

            var replacee = false;
            var displayName = GetDisplayName(scalar, variable, scalarNames, out replacee);

            if (!string.IsNullOrEmpty(displayName))
            {
                var units = string.Empty;

                var scalarValues = GetScalarValues(scalar);

                //If we aren't able to find the variable then use the scalar value as is.
                if (variable != null)
                {
                    units = variable.GetCurrentUnits(prefs);
                    // A list variable stores an index into its sub-variables, so the value is
                    // shown as that sub-variable's name rather than as the number.
                    value = variable.IsVariableList ? ExtractListValueFromScalar(prefs, scalarValues, variable) : FormatValue(prefs, scalarValues, variable);
                }
                else
                {
                    value = scalarValues.Trim();
                }

                //Create a string with the extracted scalar value
                return $@"{((string.IsNullOrEmpty(text) || replacee) ? displayName : text)} : {value} {units}"; ;
            }

            return null;
        }

        private string ExtractListValueFromScalar(IVariablePreferences prefs, string scalarValue, Variable variable)
        {
            var result = string.Empty;

            // The value must parse as an in-range integer index: "2" with three sub-variable IDs
            // selects the third one, and any other value yields an empty string.
            if (int.TryParse(scalarValue, out var index))
            {
                //Get the correct sub variable guid from the list
                var variableIds = variable.GetVariableIds();

                if (index >= 0 && index < variableIds.Count)
                {
                    //Find the sub variable
                    var foundVariable = ResultsDoc.VariablesHandler.GetVariable(variableIds[index]);

                    //get the current name of the sub variable
                    result = foundVariable.GetCurrentName(prefs);
                }
            }

            return result;
        }

        /// <summary>
        /// The first replacement whose ScalarId matches wins, using its Name, or the variable name
        /// when Name is empty. replacementFound is true whenever a match exists, even when the name
        /// fell back, and this makes the caller ignore the extracted text. With no match the
        /// variable name is used. The result is empty when the variable is null and nothing else
        /// supplies a name.
        /// </summary>
        private string GetDisplayName(Scalar scalar, Variable variable, IEnumerable<ScalarNameReplacement> scalarNames, out bool replacementFound)
        {
            replacementFound = false;

            var text = string.Empty;
            foreach (var scalarNameReplacement in scalarNames)
            {
                if (scalarNameReplacement.ScalarId == scalar.Id)
                {
                    if (string.IsNullOrEmpty(scalarNameReplacement.Name))
                    {
                        text = variable != null ? variable.Name : string.Empty;
                    }
                    else
                    {
                        text = scalarNameReplacement.Name;
                    }

                    replacementFound = true;

                    break;
                }
            }

            if (!replacementFound)
            {
                text = variable != null ? variable.Name : string.Empty;
            }

            return text;
        }

        /// <summary>
        /// double.TryParse uses the current culture, the same culture GetScalarValues wrote numbers
        /// in, so numeric text parses back before variable-specific formatting. Text that does not
        /// parse, such as dates, GUIDs or Yes/No, is only trimmed.
        /// </summary>
        private static string FormatValue(IVariablePreferences prefs, string scalarValue, Variable variable)
        {
            //Treat the scalar value like a number
            if (double.TryParse(scalarValue, out var scalarValueAsDouble))
            {
                return variable.Format(scalarValueAsDouble, prefs);
            }

            return scalarValue.Trim();
        }

        /// <summary>
        /// Numbers and dates are rendered in the current culture and booleans as the localized
        /// Yes/No resources. A storage type not listed here gives an empty string.
        /// </summary>
        private string GetScalarValues(Scalar scalar)
        {
            var scalarValues = string.Empty;

            //Grab the text value from the scalar based ont eh type
            switch (scalar.StorageType)
            {
                case ValueStorageType.Long:
                    scalarValues = scalar.GetLong().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.Float:
                    scalarValues = scalar.GetFloat().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.Double:
                    scalarValues = scalar.GetDouble().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.DateTime:
                    scalarValues = scalar.GetDateTime().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.String:
                    scalarValues = scalar.GetString();
                    break;
                case ValueStorageType.Bool:
                    scalarValues = scalar.GetBool() ? Resources.ExperimentTab_GetScalarValues_Yes : Resources.ExperimentTab_GetScalarValues_No;
                    break;
                case ValueStorageType.Guid:
                    scalarValues = scalar.GetGuid().ToString();
                    break;
                case ValueStorageType.Int32:
                    scalarValues = scalar.GetInt().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.Int16:
                    scalarValues = scalar.GetShort().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.Byte:
                    scalarValues = scalar.GetByte().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.UInt16:
                    scalarValues = scalar.GetUShort().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.UInt32:
                    scalarValues = scalar.GetUInt().ToString(CultureInfo.CurrentCulture);
                    break;
                case ValueStorageType.ULong:
                    scalarValues = scalar.GetULong().ToString(CultureInfo.CurrentCulture);
                    break;
            }

            return scalarValues;
        }

        /// <summary>
        /// Changes the ScalarExtracted entries in place. An entry with empty Text takes the Name of
        /// the first replacement with the same ScalarId, and entries that already have text keep
        /// it.
        /// </summary>
        private void ApplyNameReplacements(IEnumerable<ScalarExtracted> scalars, List<ScalarNameReplacement> nameReplacements)
        {
            foreach (var textline in scalars)
            {
                if (string.IsNullOrEmpty(textline.Text))
                {
                    foreach (var nameReplacement in nameReplacements)
                    {
                        if (nameReplacement.ScalarId == textline.ScalarId)
                        {
                            textline.Text = nameReplacement.Name;
                            break;
                        }
                    }
                }
            }

        }
    }
}
