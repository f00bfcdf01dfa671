using System;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.Utils;
using Immutable2;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Wrapper class for IParameterInformationList for use by RheologyGeneral inheritors. Should
    /// be removed once all methods and system libraries are merged into a new Common.RheologyGeneral project.
    /// </summary>
    public class RheologyParameterInformationList
    {
        /// <summary>
        /// Gets the <see cref="CalroVex.Common.TAUtils.IParameterInformationList"/> that this class
        /// is wrapping.
        /// </summary>
        public IParameterInformationList List 
        { 
            get; 
            private set; 
        }

        public RheologyParameterInformationList(ParameterInformationExportMode exportModes)
        {
            // The export modes are passed straight to the wrapped list, which owns them; the
            // wrapper keeps no state of its own.
            List = new ParameterInformationList(exportModes);
        }

        public void AppendParameter(ParameterInformation parameterInformation)
        {
            List.Add(parameterInformation);
        }

        /// <summary>
        /// Appends a ParameterInformation object with the given values to this IParameterInformationList.
        /// </summary>
        public void AppendParameter(string name,
            bool value,
            Guid scalarId,
            IField<bool> dataExportSchemaField)
        {
            // The display text is taken from the localized Yes/No resources, so it follows the UI
            // language while the exported value stays a bool.
            List.Add(ParameterInformation.CreateBool(value, dataExportSchemaField, name, value ? Resources.Yes : Resources.No, scalarId));
        }

        /// <summary>
        /// Appends a ParameterInformation object with the given values to this IParameterInformationList.
        /// </summary>
        public void AppendParameter(string name,
            bool value,
            string text,
            Guid scalarId,
            IField<bool> dataExportSchemaField)
        {
            List.Add(ParameterInformation.CreateBool(value, dataExportSchemaField, name, text, scalarId));
        }

        /// <summary>
        /// Appends a ParameterInformation object with the given values to this IParameterInformationList.
        /// </summary>
        public void AppendParameter(string name,
            string value,
            Guid scalarId,
            IField<string> dataExportSchemaField)
        {
            List.Add(ParameterInformation.CreateString(value, dataExportSchemaField, name, scalarId));
        }

        /// <summary>
        /// Appends a ParameterInformation object with the given values to this IParameterInformationList.
        /// </summary>
        public void AppendParameter(
            string name,
            string originalValue,
            string newValue,
            Guid scalarId,
            IField<string> dataExportSchemaField)
        {
            List.Add(ParameterInformation.CreateOriginalAndNewString(originalValue, newValue, dataExportSchemaField, name, scalarId));
        }

        /// <summary>
        /// Appends a ParameterInformation object with the given values to this IParameterInformationList.
        /// </summary>
        public void AppendParameter(
            string name,
            double value,
            Guid variableId,
            Guid scalarId,
            IField<double> dataExportSchemaField)
        {
            string formattedValue;
            string units;

            // The variable supplies formatting and units in the user's current unit preferences;
            // the raw value is still exported unchanged.
            Variable variable = VariablesManager.Instance.FindVariable(variableId);

            // With no matching variable the row is still added, shown as "Unknown" and with no
            // units, so the parameter is never dropped from the list.
            if (variable == null)
            {
                // The generated file parameters for these scalars is new, hence no legacy files.
                formattedValue = "Unknown";
                units = null;
            }
            else
            {
                IVariablePreferences preferences =
                    ((IVariablesApp) MainApp.App).VariablesHandler.VariablePreferences;

                // Formatting follows the current variable preferences, so the same value can show
                // different text and units for different users.
                formattedValue = variable.Format(
                    value, 
                    preferences, 
                    null, 
                    false, 
                    0, 
                    false);

                // Only the first item of the returned pair is used here, as the units string for
                // the export.
                units = variable.GetCurrentUnitsForStronglyTypedDataExport(preferences).Item1;
            }

            List.Add(ParameterInformation.CreateDouble(value, dataExportSchemaField, name, formattedValue, scalarId, units: units));
        }

        /// <summary>
        /// Appends a section parameter to this IParameterInformationList.
        /// </summary>
        public void AppendSection(string name)
        {
            // A section row holds only a heading name and no value, and it groups the parameters
            // appended after it.
            List.Add(ParameterInformation.CreateSection(name));
        }
    }
}
