using System;
using System.Globalization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace Trios.Reports.Classes.Adapters
{
  /// <summary>
  /// Formats the cells of a results matrix for a report table the way the spreadsheet shows
  /// them: hidden values are empty, numbers are formatted by their variable with the current
  /// preferences, dates and times use the current culture, and anything else is the stored text.
  /// </summary>
  internal class SpreadsheetDataFormatter
  {
    private readonly ResultsMatrix _matrix;
    private readonly IVariablesHandler _variablesHandler;

    public SpreadsheetDataFormatter(ResultsMatrix matrix, IVariablesHandler variablesHandler)
    {
      _matrix = matrix;
      _variablesHandler = variablesHandler;
    }

    /// <summary>
    /// The cell of the column at variableIndex and the given point. A numeric column with no
    /// variable shows as empty.
    /// </summary>
    public string GetFormattedValue(Guid variableId, int variableIndex, IVariableDisplay variable, int point)
    {
      if (_matrix == null || variableIndex < 0 || variableIndex >= _matrix.VariableCount)
        return string.Empty;

      if (_matrix.GetValueHidden(variableIndex, point))
        return string.Empty;

      if (_matrix.IsColumnNumeric(variableIndex))
      {
        if (variable == null)
          return string.Empty;
        return variable.Format(_matrix.GetDouble(variableIndex, point), _variablesHandler.VariablePreferences);
      }

      if (_matrix.IsColumnDateTime(variableIndex))
        return _matrix.GetDateTime(variableIndex, point).ToString(CultureInfo.CurrentCulture);

      return _matrix.GetString(variableIndex, point);
    }
  }
}
