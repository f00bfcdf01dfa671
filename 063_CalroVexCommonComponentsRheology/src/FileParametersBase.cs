/*
 * Turns the visible scalars of a scalar pool, or single chosen scalars, into export parameters
 * appended to a RheologyParameterInformationList. AddScalarsFromPool walks the main bucket and
 * then its child buckets, and each visible scalar goes to the bucket-id overload of AddScalar.
 * Both AddScalar overloads first call TryGetAddScalarData. It resolves the application's variables
 * handler, the scalar's variable and the display name, and drops the scalar if any of these is
 * missing. The scalar's kind then picks how its value text is built before the factory creates the
 * parameter. One overload maps through a scalar-id/bucket-id container and the other takes an
 * explicit export field.
 */
namespace CalroVex.CommonComponents.RheologyGeneral
{
  using System;
  using System.Linq;
  using System.Text;

  using Immutable2;
  using CalroVex.Common.General.DataExport;
  using CalroVex.Common.Variables.DataExport;
  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.RheologyGeneral.Properties;
  using CalroVex.CommonComponents.Variables;
  using CalroVex.Utils;
  using Keywords2 = Immutable2.Keyword;
  using VariablesDataExportFactory = Common.Variables.DataExport.ParameterInformationFromScalarFactory;

  /// <summary>
  /// A base class for the export of data in file records.
  /// </summary>
  public abstract class FileParametersBase
  {
    /// <summary>
    /// Adds scalars from a scalar pool, to a supplied parameter list.
    /// </summary>
    /// <param name="scalarPool">The scalarPool containing the visible scalars.</param>
    /// <param name="parameters">The parameter list.</param>
    /// <param name="dataExportFieldByScalarIdByScalarBucketIdContainer">Contains all possible mapping available.</param>
    protected void AddScalarsFromPool(
      ScalarPool scalarPool,
      RheologyParameterInformationList parameters,
      IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
    {
      // The main bucket is added first so its parameters come before those of the child buckets. A
      // bucket with no visible scalars adds nothing.
      if (scalarPool.MainBucket.VisibleScalars.Count > 0)
      {
        this.AddScalarsFromBucket(scalarPool.MainBucket, parameters, dataExportFieldByScalarIdByScalarBucketIdContainer);
      }

      // Child buckets are visited in the order GetChildBuckets returns them, and each one is added
      // under its own bucket id.
      var childBuckets = scalarPool.GetChildBuckets(scalarPool.MainBucket);

      foreach (var childBucket in childBuckets)
      {
        if (childBucket.VisibleScalars.Count > 0)
        {
          this.AddScalarsFromBucket(childBucket, parameters, dataExportFieldByScalarIdByScalarBucketIdContainer);
        }
      }
    }

    /// <summary>
    /// Appends one parameter per visible scalar location, in the bucket's order, and tags each with
    /// this bucket's id so the container can resolve the export field.
    /// </summary>
    private void AddScalarsFromBucket(
      ScalarBucket scalarBucket,
      RheologyParameterInformationList parameters,
      IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
    {
      var visibleScalarLocations = scalarBucket.VisibleScalars;
      var scalarBucketId = scalarBucket.Id;

      foreach (var visibleScalarLocation in visibleScalarLocations)
      {
        var scalar = scalarBucket.GetScalar(visibleScalarLocation);

        this.AddScalar(scalarBucketId, scalar, parameters, dataExportFieldByScalarIdByScalarBucketIdContainer);
      }
    }

    /// <summary>
    /// Returns false and nulls every out value when the scalar has no variable id, when no variable
    /// can be found for it, or when both the override name and the variable name are null or empty.
    /// Callers then add nothing for that scalar.
    /// </summary>
    private bool TryGetAddScalarData(Scalar scalar, string overriddenName, out IVariablesApp variablesApp, out IVariableDisplay variable, out string name)
    {
      if (scalar.VariableId == Guid.Empty)
      {
        variablesApp = null;
        variable = null;
        name = null;
        return false;
      }

      // MainApp.App is cast with 'as', so an application that does not implement IVariablesApp
      // yields null here.
      variablesApp = MainApp.App as IVariablesApp;

      // TryGetVariable falls back to the global VariablesManager when the handler is null.
      variable = this.TryGetVariable(scalar, variablesApp.VariablesHandler);
      if (variable == null)
      {
        variablesApp = null;
        variable = null;
        name = null;
        return false;
      }

      // A non-empty override wins. For example, override "Gap" with variable name "Gap size" gives
      // "Gap", while a null override gives "Gap size".
      name = !string.IsNullOrEmpty(overriddenName) ? overriddenName : variable.Name;
      if (string.IsNullOrEmpty(name))
      {
        variablesApp = null;
        variable = null;
        name = null;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Adds the specified scalar, and supplied bucket identifier.
    /// </summary>
    /// <param name="scalarBucketId">The scalar bucket identifier.</param>
    /// <param name="scalar">The scalar.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="dataExportFieldByScalarIdByScalarBucketIdContainer">Identifies the mapping with scalar and bucket id to specific DataExport Fields.</param>
    /// <param name="overriddenName">Name of the overridden.</param>
    protected void AddScalar(
      Guid scalarBucketId,
      Scalar scalar,
      RheologyParameterInformationList parameters,
      IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer,
      string overriddenName = null)
    {
      if (!TryGetAddScalarData(scalar, overriddenName, out IVariablesApp variablesApp, out IVariableDisplay variable, out string name))
      {
        return;
      }

      // Preferences drive both the number format and the units chosen for numeric values.
      var variablePreferences = variablesApp.VariablesHandler.VariablePreferences;

      var storageType = scalar.StorageType;
      // IsNumeric is tested before the storage type, so a numeric scalar always takes the
      // formatted-number path. A scalar that is neither numeric, string nor bool adds no
      // parameter.
      if (scalar.IsNumeric)
      {
        GetNumericTextAndUnits(scalar, variable, variablePreferences, out string text, out string units);
        parameters.AppendParameter(VariablesDataExportFactory.CreateFromScalar(scalarBucketId, scalar, variable, variablePreferences, name, text, units, resourceId: null, dataExportFieldByScalarIdByScalarBucketIdContainer: dataExportFieldByScalarIdByScalarBucketIdContainer, overriddenFieldKey: null));
      }
      else if (storageType == ValueStorageType.String)
      {
        parameters.AppendParameter(VariablesDataExportFactory.CreateFromScalar(scalarBucketId, scalar, variable, variablePreferences, name, scalar.GetString(), units: null, resourceId: null, dataExportFieldByScalarIdByScalarBucketIdContainer: dataExportFieldByScalarIdByScalarBucketIdContainer, overriddenFieldKey: null));
      }
      else if (storageType == ValueStorageType.Bool)
      {
        parameters.AppendParameter(VariablesDataExportFactory.CreateFromScalar(scalarBucketId, scalar, variable, variablePreferences, name, GetBooleanText(scalar), units: null, resourceId: null, dataExportFieldByScalarIdByScalarBucketIdContainer: dataExportFieldByScalarIdByScalarBucketIdContainer, overriddenFieldKey: null));
      }
    }

    /// <summary>
    /// The yes and no texts come from localized resources, so the exported value follows the UI
    /// language.
    /// </summary>
    private static string GetBooleanText(Scalar scalar)
    {
      return scalar.GetBool() ? Resources.Yes : Resources.No;
    }

    /// <summary>
    /// Two unit strings come back from the variable. The strongly typed units are returned
    /// separately for the factory, and the display units are only joined to the text.
    /// </summary>
    private static void GetNumericTextAndUnits(Scalar scalar, IVariableDisplay variable, IVariablePreferences variablePreferences, out string text, out string stronglyTypedUnits)
    {
      var numericText = variable.Format(scalar.GetDouble(), variablePreferences);
      (stronglyTypedUnits, var displayUnits) = variable.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences);
      // For example, a formatted "1.50" with display units "mm" gives "1.50 mm", and empty display
      // units leave just "1.50".
      text = string.IsNullOrEmpty(displayUnits) ? numericText : numericText + " " + displayUnits;
    }

    /// <summary>
    /// Adds the specified scalar with the supplied data export field.
    /// </summary>
    /// <param name="scalar">The scalar.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="dataExportField">The data export field identifier.</param>
    /// <param name="overriddenName">Name of the overridden.</param>
    protected void AddScalar(
      Scalar scalar,
      RheologyParameterInformationList parameters,
      IField dataExportField,
      string overriddenName = null)
    {
      // Same checks and dispatch as the bucket-id overload, but the parameter is bound directly to
      // the given export field instead of being looked up in a container.
      if (!TryGetAddScalarData(scalar, overriddenName, out IVariablesApp variablesApp, out IVariableDisplay variable, out string name))
      {
        return;
      }

      var variablePreferences = variablesApp.VariablesHandler.VariablePreferences;

      var storageType = scalar.StorageType;
      if (scalar.IsNumeric)
      {
        GetNumericTextAndUnits(scalar, variable, variablePreferences, out string text, out string units);
        parameters.AppendParameter(VariablesDataExportFactory.CreateFromScalar(scalar, variable, variablePreferences, name, text, units, resourceId: null, dataExportField: dataExportField, overriddenFieldKey: null));
      }
      else if (storageType == ValueStorageType.String)
      {
        parameters.AppendParameter(VariablesDataExportFactory.CreateFromScalar(scalar, variable, variablePreferences, name, scalar.GetString(), units: null, resourceId: null, dataExportField: dataExportField, overriddenFieldKey: null));
      }
      else if (storageType == ValueStorageType.Bool)
      {
        parameters.AppendParameter(VariablesDataExportFactory.CreateFromScalar(scalar, variable, variablePreferences, name, GetBooleanText(scalar), units: null, resourceId: null, dataExportField: dataExportField, overriddenFieldKey: null));
      }
    }

    /// <summary>
    /// Adds a string parameter.
    /// </summary>
    /// <param name="scalar">The scalar containing the string.</param>
    /// <param name="parameters">The RheologyParameterInformationList.</param>
    /// <param name="dataExportField">The string DataExportField.</param>
    /// <param name="overriddenName">Optional variable name override.</param>
    protected void AddStringScalar(
      Scalar scalar,
      RheologyParameterInformationList parameters,
      IField<string> dataExportField,
      string overriddenName = null)
    {
      // The string-typed field is passed to the general overload, so the scalar still goes through
      // the same storage-type dispatch.
      this.AddScalar(scalar, parameters, dataExportField, overriddenName);
    }

    /// <summary>
    /// Attempts to get DataExport from Scalar.
    /// </summary>
    /// <param name="scalar">The reference scalar.</param>
    /// <param name="variablesHandler">The IVariablesHandler. Passed so that it can be null.</param>
    /// <returns>Returns the variable if available. Otherwise null.</returns>
    private IVariableDisplay TryGetVariable(Scalar scalar, IVariablesHandler variablesHandler)
    {
      // A scalar without a variable yields null, which makes TryGetAddScalarData reject it.
      if (scalar.HasVariable)
      {
        // The supplied handler is preferred, and the global VariablesManager lookup is used only
        // when no handler is given.
        var variable = variablesHandler != null ? variablesHandler.GetVariable(scalar.VariableId) : VariablesManager.Instance.FindVariable(scalar.VariableId);
        return variable;
      }
      else
      {
        return null;
      }
    }
  }
}
