/*
 * Presents one results zone of a spreadsheet view as a report table, optionally limited to a row
 * range. The constructor clones the view settings and finds the zone from the data settings' zone
 * id. It then subscribes to matrix and preference changes and builds the column list, and every
 * accessor reads the zone through those columns and the data formatter. When the zone is missing,
 * the table falls back to one placeholder column and cell holding explanatory resource text.
 * Matrix changes raise a property change, preference changes rebuild the columns, and Dispose
 * removes both handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Properties;
using Trios.Reports.Enums;
using Trios.Reports.Classes.Services;
using Trios.Spreadsheet;


namespace Trios.Reports.Classes.Adapters
{
  internal class SpreadsheetAdapter : AbstractTableAdapterBase
  {
    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public SpreadsheetAdapter(IAppViewSettings viewSettings, IResultsDoc resultsDoc, int startRow = -1, int endRow = -1) :
      base(resultsDoc)
    {

      CheckParameter.ForNull(viewSettings, "Caller passed bad argument. The viewSettings must not be null");


      ResultsDocViewsService docViewsService = new ResultsDocViewsService(ResultsDoc);
      IAppViewSettings newClonedViewSettings = docViewsService.CloneViewSettings(viewSettings);
      ViewSettings = newClonedViewSettings;

      // Any view settings type other than SpreadsheetViewSettings throws InvalidCastException
      // here.
      SpreadsheetViewSettings viewSettings1 = newClonedViewSettings as SpreadsheetViewSettings;
      if (viewSettings1 == null)
        throw new InvalidCastException("Cannot cast IAppViewSettings to SpreadsheetViewSettings");

      SpreadsheetDataSettings dataSettings = viewSettings1.DataSettings as SpreadsheetDataSettings;
      if (dataSettings == null)
        throw new InvalidCastException("Cannot cast DataSettings to SpreadsheetDataSettings");

      // GetZone can yield null. In that case the adapter stays in its zone-missing mode: no
      // subscriptions, no formatter and no column list.
      Zone = resultsDoc.Results.GetZone(dataSettings.ZoneId);
      if (Zone != null)
      {
        CheckParameter.ForNull(Zone,"Unable to get zone");

        ConnectZone();

        DataFormatter = new SpreadsheetDataFormatter(Zone.Matrix, VariablesHandler);

        SpreadSheetColumns = GetSpreadsheetColumns(resultsDoc, GetColumnSettings(viewSettings1));
        CheckParameter.ForNull(Zone, "Unable to get SpreadSheetColumns");
      }

      // If either bound is negative, both become -1, which means the whole zone. For example, (3,
      // -1) turns into (-1, -1) rather than "row 3 to the end".
      if (startRow < 0 || endRow < 0)
      {
        startRow = -1;
        endRow = -1;
      }

      // After normalizing, only start greater than end is rejected: (7, 4) throws, while (4, 4)
      // selects one row.
      if (startRow >= 0 && startRow > endRow)
        throw new ArgumentOutOfRangeException("startRow", "Value for startRow out of range.  Value must be 0 <= startRow <= endRow.");

      _startRow = startRow;
      _endRow = endRow;



    }

    #endregion

    #region Properties

    // Some values may change based on the scope of the intended content.
    public override Guid AdditionalId
    {
      get { return Zone == null ? Guid.Empty : Zone.Id; }
    }

    public override ElementType ElementType
    {
      get { return ElementType.Spreadsheet; }
    }

    public override string Name
    {
      get { return Zone == null ? Resources.ReportSpreadsheetZoneNotAvailable : Zone.Name; }
    }

    /// <summary>
    /// Worked cases with PointCount 10: StartRow -1 gives 10 rows. Start 4 and end 20 clamp the end
    /// to 9 and give 6 rows. Start 12 and end 15 give 1. With end -1, which is only reachable
    /// through the setter, start 4 gives 6 and start 12 gives max(-2, 1) = 1.
    /// </summary>
    public override int NumRows
    {
      get
      {
        if (Zone == null)
        {
          return 1;
        }
        else if (StartRow < 0)
        {
          return Zone.Matrix.PointCount; // If we don't have a defined start row, we must use the entire set
        }
        else
        {
          if (EndRow < 0)
            return Math.Max(Zone.Matrix.PointCount - StartRow, 1); // If the end row is not defined (so we run to the end)
          else
          { 
            if (StartRow < Zone.Matrix.PointCount)
            {
              int endRow = EndRow;
              if (endRow >= Zone.Matrix.PointCount)
                endRow = Zone.Matrix.PointCount - 1;
              return endRow - StartRow + 1;
            }
            else
              return 1; // If we don't have any data, still return at least one row to be printed
          }
        }
      }
    }

    /// <summary>
    /// A missing zone reports one column, matching the single placeholder name in ColumnNames.
    /// </summary>
    public override int NumColumns
    {
      get
      {
        if (Zone == null)
        {
          return 1;
        }
        else
          return SpreadSheetColumns == null? 0 : SpreadSheetColumns.Count;
      }
    }

    public override IList<string> ColumnNames
    {
      get
      {
        if (Zone==null)
        {
          return new List<string> { Resources.ReportSpreadsheetMissingZoneColumn };

        }
        else
          return SpreadSheetColumns == null ? 
            new List<string>{Resources.ReportSpreadsheetUnknownColumn} : SpreadSheetColumns.Select(col => col.Name).ToList();
      }
    }

    /// <summary>
    /// The row argument is relative to the start row, so with StartRow 4, row 0 reads zone point 4.
    /// When the start lies past the data, only column 0 shows the missing-data message, and every
    /// other column returns an empty string.
    /// </summary>
    public override string Cell(int row, int column)
    {
      if (Zone == null)
      {
        return Resources.ReportSpreadsheetZoneNotAvailableExplanation;
      }
      else
      {
        if (StartRow >= Zone.Matrix.PointCount)
        {
          return column == 0 ? Resources.ReportSpreadsheetMissingDataPoints : string.Empty;
        }
        else
        {
          if (row < 0 || row >= NumRows)
            return string.Empty;

          int thisStartRow = StartRow < 0 ? 0 : StartRow;
          // A column with a negative VariableIndex has no variable in the matrix and yields an
          // empty string.
          if (SpreadSheetColumns!=null &&SpreadSheetColumns[column].VariableIndex >= 0)
            return DataFormatter.GetFormattedValue(SpreadSheetColumns[column].Variable.Id,
              SpreadSheetColumns[column].VariableIndex,
              SpreadSheetColumns[column].Variable, row + thisStartRow);

          return string.Empty;

        }
      }
    }

    public override bool IncludeTableHeader
    {
      get { return true; }
    }
    public override bool IncludeTitle
    {
      get { return true; }
    }
    /// <summary>
    /// First row in the zone to include in the table.<br/>
    /// Use -1 to include the entire zone.
    /// </summary>
    public override int StartRow
    {
      get { return _startRow; }
      set { _startRow = value; }
    }

    /// <summary>
    /// Last row in the zone to include in the table.<br/>
    /// Use -1 to include the entire zone.
    /// </summary>
    public override int EndRow
    {
      get { return _endRow; }
      set { _endRow = value; }
    }
    #endregion
    #region Fields

    private int _startRow;
    private int _endRow;

    #endregion
    #region Protected Methods

    /// <summary>
    /// Get the logical spreadsheet columns for the results zone of the given document.
    /// </summary>
    protected List<TableColumnDefinition> GetSpreadsheetColumns(IResultsDoc resultsDoc, List<ColumnDataPersist> columnDataPersist)
    {
      List<TableColumnDefinition> spreadsheetColumns =columnDataPersist.Select(columnData =>
        new TableColumnDefinition(resultsDoc, VariablePreferences, columnData)).Where(tableColumn => tableColumn.IsAvailable).ToList();
      CacheColumns(spreadsheetColumns);

      return spreadsheetColumns;
    }

    /// <summary>
    /// Give each column access to the resulting zone.
    /// </summary>
    protected void CacheColumns(List<TableColumnDefinition> spreadsheetColumns)
    {
      if (Zone != null)
      {
        // Walks backward so that RemoveAt does not shift entries that have not been visited yet.
        for (int colIndex = spreadsheetColumns.Count - 1; colIndex >= 0; colIndex--)
        {
          TableColumnDefinition col = spreadsheetColumns[colIndex];
          if (Zone.Matrix.ContainsVariable(col.Variable.Id))
          {
            col.VariableIndex = Zone.Matrix.GetVariableIndex(col.Variable.Id);
            col.IsNumeric = Zone.Matrix.IsColumnNumeric(col.Variable.Id);
          }
          else
          {
            spreadsheetColumns.RemoveAt(colIndex);
          }
        }
      }
    }

    protected IResultsZone Zone { get; set; }

    protected SpreadsheetDataFormatter DataFormatter { get; set; }
    #endregion
    #region Private Properties

    private List<TableColumnDefinition> SpreadSheetColumns { get; set; }

    private static IVariablePreferences VariablePreferences
    {
      get {
        return ((IVariablesApp)EuphylliaAppWrap.Instance).VariablesHandler.VariablePreferences;
      }
    }

    private static IVariablesHandler VariablesHandler
    {
      get
      {
        return ((IVariablesApp)EuphylliaAppWrap.Instance).VariablesHandler;
      }
    }

    #endregion
    #region Private Methods

    /// <summary>
    /// The column list is read from the data-procedure settings after
    /// SpreadTab.GetResultsColumnSettings has been given the view settings and the zone. With no
    /// zone, an empty list is returned.
    /// </summary>
    private List<ColumnDataPersist> GetColumnSettings(SpreadsheetViewSettings viewSettings)
    {
      if (Zone != null)
      {
        SpreadTab.GetResultsColumnSettings(viewSettings, Zone);

        SpreadsheetDataProcedureSettings settings = viewSettings.DataProcedureSettings as SpreadsheetDataProcedureSettings;

        return settings.ColumnSettings;
      }
      return new List<ColumnDataPersist>();
    }

    /// <summary>
    /// Subscribes only when a zone exists. DisconnectZone mirrors this exactly, so Dispose removes
    /// the same two handlers and neither the matrix events nor the preference object keeps a
    /// reference to the adapter.
    /// </summary>
    private void ConnectZone()
    {

      if (Zone != null)
      {
        Zone.Matrix.Events.OnChanged += MatrixChanged;
        ApplicationHelper.VariablesHandler.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;
      }

    }

    private void DisconnectZone()
    {
      if (Zone != null)
      {
        Zone.Matrix.Events.OnChanged -= MatrixChanged;
        ApplicationHelper.VariablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferences_PreferenceChanged;
      }
    }

    /// <summary>
    /// Listeners receive the property name "MatrixContents" for any matrix change.
    /// </summary>
    private void MatrixChanged(object sender, MultipleEventArgs e)
    {
      RaisePropertyChanged("MatrixContents");
    }

    private void VariablePreferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
    {
      // Format of values in spreadsheet columns might have changed (for example, decimal separator).
      SpreadsheetViewSettings settings = ViewSettings as SpreadsheetViewSettings;
      if (settings != null && Zone!=null)
      {
        // The columns are rebuilt from the stored settings so that formats reflect the new
        // preferences.
        SpreadSheetColumns = GetSpreadsheetColumns(ResultsDoc, GetColumnSettings(settings));
      }
    }
    #endregion

    #region IDisposable Members

    public override void Dispose()
    {
      // Handlers must be removed before Zone is cleared, because DisconnectZone needs the zone to
      // find the matrix events.
      DisconnectZone();
      Zone = null;
      DataFormatter = null;
    }

    #endregion
  }
}
