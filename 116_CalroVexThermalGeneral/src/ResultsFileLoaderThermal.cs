using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Utils = CalroVex.Utils;
using System.Security;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral
{
  /// <summary>
  /// Base for loaders that read thermal results files into a results zone; subclasses supply the
  /// ResultsFile and the file parsing.
  /// </summary>
  public abstract class ResultsFileLoaderThermal
  {
    #region Member Variables
    
    internal FileStream fs;
    internal BinaryReader reader;
    protected int numberOfRows = 0;
    internal ValueSettings[] unitsSettings = null;
    internal IVariableDisplay[] variables = null;
    internal Dictionary<int, int> columnMap = new Dictionary<int, int>();
    protected const int BufferSize = 500;
    
    #endregion

    #region Properties

    protected abstract IResultsFile ResultsFile { get; }

    /// <summary>
    /// read the file returning a Results File.
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns>IResultsFile</returns>
    public abstract IResultsFile LoadFile(string fileName, IFastSerializationLog log);
    
    /// <summary>
    /// Returns a fresh copy each call, so changes to the list do not reach the variables array.
    /// </summary>
    protected List<IVariableDisplay> Variables => new List<IVariableDisplay>(variables);

    #endregion

    #region Events
    
    public event System.EventHandler<Utils.ProgressChangeEventArgs> ProgressChanged;
    
    #endregion

    #region Protected Methods
    
    /// <summary>
    /// Set {default step name, other name} strings in the ResultsFile for it 
    /// </summary>
    protected virtual void SetStepName()
    {
      SetDefaultStepName();
    }

    protected void SetDefaultStepName()
    {
      // Despite the name this is the full count; the last step is Count - 1 and its name uses
      // Count, so with 3 steps the last one becomes "Step 3".
      int _frCountMinusOne = ResultsFile.Count;
      // Throws if ResultsFile is empty, so call this only after a step has been added.
      ResultsFile[_frCountMinusOne - 1].Name = Properties.Resources.ResultsFileLoaderThermal_SetDefaultStepName_Step_ +
                                               _frCountMinusOne.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns the location of the start point if it has a special location.
    /// A NaN value means default to the first point read from file.
    /// </summary>
    protected virtual double SpecialZeroTime => double.NaN;

    /// <summary>
    /// CopyDataToResults: copies data from in memory array, temp, into the ResultsMatrix, data.
    /// </summary>
    /// <param name="points"></param>
    /// <param name="resultsStartPoint"></param>
    /// <param name="pointCount"></param>
    /// <param name="matrix"></param>
    protected virtual void CopyDataToResults(List<double[]> points, int resultsStartPoint, int pointCount,
      ResultsMatrix matrix)
    {
      // Grouping the writes under one transaction means the points and the scalar are committed
      // together.
      using (var m = Transaction.On(matrix)) // in case we are not running in a transaction already
      {
        double startTime = double.NaN;
        // A matrix with no points means this is the first block for the step, so the step name and
        // any special start time are set only then.
        if (matrix.PointCount == 0) // only need to do these settings once, so do them here
        {
          startTime = SpecialZeroTime;
          SetStepName();
        }

        bool trySettingStartTime = (matrix.PointCount == 0);

        // Points must be added before SetValues so the target range exists.
        matrix.AddPoint(pointCount);
        for (int column = 0; column < points.Count; column++)
        {
          // Columns that matched no variable, or map to -1 because the variable was already added,
          // are skipped and their data is dropped.
          if (variables[column] != null && columnMap[column] >= 0)
          {
            if (unitsSettings[column].IsUndefined == false)
            {
              // Conversion works on the column array in place, so the values written below are in
              // internal units, not display units.
              variables[column].ConvertFromDisplay(points[column], (int)pointCount, unitsSettings[column], null);
            }

            matrix.SetValues(columnMap[column], resultsStartPoint, pointCount, points[column], FromExperiment.Yes);
            if (trySettingStartTime)
            {
              // Only the first mapped column sets the start time, and its first value is used
              // unless SpecialZeroTime gave a number; that column is assumed to hold time.
              matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart]
                .SetValue(double.IsNaN(startTime) ? (float)points[column][0] : startTime);
              trySettingStartTime = false;
            }
          }
        }

        // Backup runs after all columns are written so it covers the whole new range.
        matrix.Zone.BackupPoints(resultsStartPoint, pointCount);
      }
    }

    /// <summary>
    /// Call this to bind the results file built in the loader to a results zone
    /// </summary>
    /// <param name="names">Variable Names as read from the file</param>
    /// <param name="units">Variable Units as read from the file</param>
    /// <param name="useUnitsInSearch">Should we use the units from the 
    /// file to disambiguate between variables with the same name? For
    /// Triosnew .tri files, the units can be incorrect, so we should
    /// not use them.</param>
    public void AddVariablesToResultsZone(string[] names, string[] units, bool useUnitsInSearch)
    {
      var cIds = new StringBuilder();
      columnMap.Clear();
      // With no step in ResultsFile there is no matrix to bind to, so columnMap stays empty and
      // every column is skipped on copy.
      if (ResultsFile.Count == 0)
      {
        return;
      }

      int lastFileIndex = ResultsFile.Count - 1;
      for (int i = 0; i < names.Length; ++i)
      {
        IVariableDisplay variable;
        // An empty collection here means the name is unknown, and a new variable is made from the
        // file's name and units.
        VariableCollection vc = VariablesManager.Instance.FindVariableExactMatchingName(names[i], true);

        if (vc.Count == 0)
        {
          Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, 
            string.Format(Properties.Resources.ResultsFileLoaderThermal_AddVariablesToResultsZone_Unknown_variable__0___1__in_results, names[i], units[i]));

          variable = VariablesManager.Instance.MakeVariable(names[i], units[i], true);


          // cIds builds a quoted list of name#units#id for each made-up variable, e.g.
          // "Foo#mW#12#"; it is not read in this method.
          if (cIds.Length > 0)
          {
            cIds.Append('#');
          }
          else
          {
            cIds.Append("\"");
          }

          cIds.Append(names[i]);
          cIds.Append('#');
          cIds.Append(units[i]);
          cIds.Append('#');
          cIds.Append(variable.Id.ToString());
          cIds.Append('#');
        }
        else
        {
          if (names[i] == "Weight"
          ) // special case for weight because it can occur as basic and calculated variable for isothermal weight flux
          {
            // These fixed ids pick the basic variable where the same name also exists as a
            // calculated one.
            variable = VariablesManager.Instance.FindVariable(new Guid("dfa25aa2-994f-4a55-a124-ee48d589d382"));
          }
          else if (names[i] == "Relative Humidity"
          ) // special case for relative humidity because it can occur as basic and calculated variable for isothermal weight flux
          {
            variable = VariablesManager.Instance.FindVariable(new Guid("30ee9b20-5499-4a62-bb37-1adf01d2ff16"));
          }
          else
          {
            variable = useUnitsInSearch
              ? VariablesManager.Instance.FindVariable(names[i], units[i])
              : VariablesManager.Instance.FindVariable(vc.VariableIds[0]);
          }
        }


        if (variable != null)
        {
          // no results file for raw variables.
          var varRelationship = variable as IVariableRelationships;
          // Variables whose normalized relationship index is 1 are not added and get no columnMap
          // entry.
          if (varRelationship != null &&
              !(varRelationship.GetVariableRelationshipIndex(Variable.NormalizedRelationship) == 1))
          {
            if (!ResultsFile[lastFileIndex].Matrix.ContainsVariable(variable.Id))
            {
              ResultsFile[lastFileIndex].Matrix.AddVariable(variable.Id);
              //can't add more than once with no-unit search otherwise we get duplicates
              columnMap.Add(i, ResultsFile[lastFileIndex].Matrix.GetVariableIndex(variable.Id));
            }
            else // Data from the hysterisis runs was being lost if we attempted to add the variable twice.
            {
              // A repeat with units search maps to -1 so the second column is ignored; without
              // units it shares the first column's index, and a later column overwrites the
              // earlier data.
              columnMap.Add(i, useUnitsInSearch ? -1 : ResultsFile[lastFileIndex].Matrix.GetVariableIndex(variable.Id));
            }

            var modifier = variable as IVariableParse;
            if (modifier != null)
            {
              // unitsSettings and variables must already be sized to names.Length; entries stay
              // null for variables that are not IVariableParse, and those columns are skipped on
              // copy.
              unitsSettings[i] = modifier.GetUnitsSettings(units[i]);
              variables[i] = variable;
            }
          }
        }
        else
        {
          TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.ErrorTitle, Properties.Resources.VariableNotCreatedOrFound,
            MessageBoxIcon.Warning);
        }
      }

      if (cIds.Length > 0)
      {
        cIds.Append("\"");
      }

      // add the calculated variables for column search
      ResultsFile[lastFileIndex].Matrix.AddAvailableCalculatedVariables();
    }


    protected void OnUpdateProgress(int value)
    {
      // Progress is always reported on a fixed 0 to 100 scale.
      ProgressChanged?.Invoke(this, new Utils.ProgressChangeEventArgs(0, 100, value));
    }
    
    private string FixName(string name, string[] names, int maxIndex)
    {
      // Empty names become the Unknown text, then get "(2)", "(3)" and so on until unique among
      // names[0..maxIndex].
      string _out = name;
      if (name.Length == 0)
      {
        _out = Properties.Resources.iiAccessor_GetProcedureStatus_Unknown;
      }

      string _accString = _out;

      int i = 1;
      while (MatchingNameFound(_accString, names, maxIndex))
      {
        _accString = _out + "(" + (i + 1).ToString(CultureInfo.InvariantCulture) + ")";
        i++;
      }

      return _accString;
    }

    private bool MatchingNameFound(string nameToFind, string[] names, int maxIndex)
    {
      // maxIndex is inclusive, so names must have at least maxIndex + 1 entries.
      for (int i = 0; i <= maxIndex; i++)
      {
        if (nameToFind == names[i])
        {
          return true;
        }
      }

      return false;
    }
    #endregion

    #region Operations

    #region Exception checkers

    // Time can be 0.
    // Time can be negative on reheats (we won't know until we load up the project content).
    // Must be at most equal to 100,000
    // Must be at least equal to 0.000001
    // If a value is found to be greater than these, we return false. Doesn't handle sentinels.
    protected bool IsValidTime(float value)
    {
      // Zero is accepted first, before the positive range check.
      if (FloatRange.IsValueZero(value)) // not a band, it's just a single value
      {
        return true;
      }

      if (
        float.IsNaN(value)) // NaNs are sentinels for bad regions and not in bounds issues, so those are checked elsewhere
      {
        return false;
      }

      if (value > 0.0f)
      {
        return value <= 100000.0f &&
               FloatRange.ValueGreaterThanOrEqual(value,
                 0.000001f); // our sample rate limit so use that, not any negative float value as the compare.
      }

      // Negative values down to -1000 pass, but positive values under 0.000001 fail.
      return value > -1000.0f; // for DMA/TMA reheats only
    }

    //Checks the temperature to make sure its in range.
    // Must at most be equal to 4000.0 C
    // Must at least be equal -300.0 C
    protected bool IsValidTemperature(float value)
    {
      // Unlike IsValidTime, NaN passes here.
      if (float.IsNaN(value)) // NaNs are sentinels for bad regions and not in bounds issues, so those are checked elsewhere
      {
        return true;
      } 

      return value >= -300.0f && value <= 4000.0f;
    }

    //Checks the value to make sure its in range.
    // Must at most be equal to 1.0 x 10^20
    // A value equal to 1.0 x 10^35 is also accepted
    protected bool IsValidValue(float value)
    {
      if (float.IsNaN(value)) // NaNs are sentinels for bad regions and not in bounds issues, so those are checked elsewhere
      {
        return true; 
      }
      
      // This exact value is accepted above the 1e20 limit.
      if (value.Equals(1.0e35f))
      {
        return true;
      }

      return value <= 1.0e20f;
    }
    #endregion

    #endregion
  }
}
