/*
 * Builds the parameter list for an instrument results document: geometry parameters first, then
 * values from the document's options scalars, then an optional command log. The values arrive as a
 * dictionary keyed by integer TocDef ids, each pairing a TdbSaveItem with a scalar. FillFromDict
 * walks that dictionary through a fixed sequence of sections. Each section selects keys either by
 * an inclusive numeric range or by membership in a TocDef list. Before emitting an item, each
 * section checks and sets the item's Added flag. EngineeringMode is fixed when the instance is
 * created and decides whether pruning is skipped and whether the command log is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.DataExportSchema.ScalarBasedFields;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using static CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using IVariablesManager = CalroVex.Common.Variables.IVariablesManager;
using Properties = CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
  /// <summary>
  /// AresG3
  /// </summary>
  internal class ResultsFileAresG3Parameters
  {
    private InstrumentType InstrumentType { get; set; }
    /// <summary>
    /// The initializer runs once per instance, so user levels 0 and 1 count as engineering mode,
    /// and later changes to the user level do not affect an existing instance.
    /// </summary>
    private bool EngineeringMode { get; set; } = (int)MainApp.App.UserLevel <= 1;
    public ResultsFileAresG3Parameters(InstrumentType instrumentType)
    {
      InstrumentType = instrumentType;
    }
    public IParameterInformationList GetListOfParametersWithId(IAppDoc doc, ParameterInformationExportMode exportModes, IVariablesManager variablesManager, IVariablePreferences variablePreferences, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer, HashSet<ResultsParameterSection> excludedSections = null)
    {
      var parameterList = new ParameterInformationList(exportModes);

      // A null excludedSections means nothing is excluded, so geometry parameters are added by
      // default.
      if (null == excludedSections || !excludedSections.Contains(ResultsParameterSection.GeometryParameters))
        AddGeometryParameters(Properties.Resources.GeometryParameters, doc, parameterList);

      // Documents without options contribute only geometry parameters.
      if (doc is IHasOptions)
      {
        ScalarBucket optScalars = (doc as IHasOptions).Options.ScalarPool.MainBucket;

        // Outside export mode, a stored TDB save string takes priority over the live options.
        // Export mode, or options without that scalar, falls through to the current option scalar
        // values.
        if (!exportModes.HasFlag(ParameterInformationExportMode.Export) && optScalars.Contains(OptionTDBSave))
        {
          ///Strip TDB save value out of options scalar
          string tdbSave = optScalars[OptionTDBSave].GetString();
          FillFromDict(AresG3ParameterHelper.ParseTdbSave(tdbSave),
                       parameterList, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
        }
        else
        {
          ///STA requests current options scalar values rather than the last set of values obtained from the instrument's cal dump 
          FillFromDict(AresG3ParameterHelper.ParseOldOptions(optScalars),
                       parameterList, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
        }

        ///Add command log if present and engineering mode
        if (optScalars.Contains(OptionDSPCmdLog) && EngineeringMode)
        {
          // The command log is read only when both the scalar exists and engineering mode is on.
          // Either condition failing leaves it out entirely.
          string cmdlog = optScalars[OptionDSPCmdLog].GetString();
          AresG3ParameterHelper.ParseCmdLog(parameterList, Properties.Resources.TdbSave_CmdLog, cmdlog);
        }
      }

      // An empty list is reported as null rather than as an empty collection, so callers must
      // handle null.
      return parameterList.Count > 0 ? parameterList : null;
    }
    private void FillFromDict(Dictionary<int, (TdbSaveItem TdbSaveItem, Scalar scalar)> tdbDic, IParameterInformationList parameterList, IVariablesManager variablesManager, IVariablePreferences variablePreferences, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
    {
      // Outside engineering mode, the dictionary first goes through PruneTdbList with
      // CalibrationTocDef.AresFWExtValues before any section reads it.
      if (!EngineeringMode) AresG3ParameterHelper.PruneTdbList(tdbDic, CalibrationTocDef.AresFWExtValues);

      // Sections are emitted in this order: version, calibration date and calibration values,
      // misc, then temperature. A key reached by several sections is offered to each of them in
      // turn.
      AddTartRange(Properties.Resources.TdbSave_Version, "TdbSave_Version", (int)TocDef.TOCDEFAresDataWrite0, (int)TocDef.TOCDEFAresDataPeriLimitWrite0, tdbDic, parameterList, TartScalarFields.VersionDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);

      // The calibration date and calibration value sections are wrapped between a collection start
      // and a collection end for InstrumentConfiguration.Calibrations, with one element start
      // after the collection start.
      parameterList.Add(ParameterInformation.CreateCollectionStart(InstrumentConfiguration.Calibrations));
      parameterList.Add(ParameterInformation.CreateCollectionElementStart());

      AddTartRange(Properties.Resources.TdbSave_CalibrationDate, "TdbSave_CalibrationDate", (int)TocDef.TOCDEFAresCalibrationDate0, (int)TocDef.TOCDEFAresCalibrationCpDateLimitRead0, tdbDic, parameterList, TartScalarFields.CalibrationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
      AddTartRange(Properties.Resources.TdbSave_Calibration, "TdbSave_Calibration", tdbDic, parameterList, CalibrationTocDef.AresCalValues, TartScalarFields.CalibrationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);

      parameterList.Add(ParameterInformation.CreateCollectionEnd(InstrumentConfiguration.Calibrations));

      // Misc values use the calibration bucket id, so they share its namespace even though they
      // sit outside the calibrations collection.
      AddTartRange(Properties.Resources.TdbSave_MiscParameters, "TdbSave_MiscParameters", tdbDic, parameterList, CalibrationTocDef.AresMiscValues, TartScalarFields.CalibrationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);

      // The temperature section spans TOCDEFEnvTempSystemID through TOCDEFEnvTempTanDelta6
      // inclusive, and also picks up TOCDEFEnvSysID separately.
      AddTempTartRange((int)TocDef.TOCDEFEnvTempSystemID, (int)TocDef.TOCDEFEnvTempTanDelta6, tdbDic, parameterList, TartScalarFields.CalibrationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
    }
    private static void AddTartRange(string title, string resourceId, Dictionary<int, (TdbSaveItem TdbSaveItem, Scalar scalar)> tdDic, IParameterInformationList parameterList, List<TocDef> tdList, Guid fakeScalarBucketId, IVariablesManager variablesManager, IVariablePreferences variablePreferences, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldId)
    {
      // Counting first ensures the section header is written only when at least one dictionary key
      // appears in tdList.
      int count = 0;
      foreach (int key in tdDic.Keys)
        if (tdList.Contains((TocDef)key))
          ++count;


      if (count > 0)
      {
        parameterList.Add(ParameterInformation.CreateSection(title, resourceId: resourceId));

        string ns = TartScalarFields.NamespaceToUseByFakeScalarBucketId.Get(fakeScalarBucketId);

        foreach (int key in tdDic.Keys)
        {
          if (tdList.Contains((TocDef)key))
          {
            (TdbSaveItem tdbItem, Scalar scalar) = tdDic[key];
            // Items already flagged as added, or marked invalid, are skipped. Each emitted item is
            // flagged so later checks of the same item skip it.
            if (!tdbItem.Added && tdbItem.Valid)
            {
              tdbItem.Added = true;
              string value = tdbItem.Value;

              // A value containing '|' is treated as an array and formatted by ParseFloatArray.
              // Any other value goes through DoubleFormat's string overload.
              if (value.Contains("|"))
                value = AresG3ParameterHelper.ParseFloatArray(value, false);
              else
              {
                double dValue = 0;
                value = ParameterHelper.DoubleFormat(value, out dValue);
              }

              // The per-item resource id joins the section id and the key; for example,
              // "TdbSave_Calibration" with key 42 gives "TdbSave_Calibration_42".
              parameterList.Add(AresG3ParameterHelper.CreateParameterInformationFromTartDbSaveItem(ns, (TocDef)tdbItem.TocDefId, fakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldId, tdbItem.Name, value, resourceId + "_" + key.ToString(), scalar));
            }
          }
        }
      }
    }
    private static void AddTartRange(string title, string resourceId, int iStart, int iEnd, Dictionary<int, (TdbSaveItem TdbSaveItem, Scalar scalar)> tdDic, IParameterInformationList parameterList, Guid fakeScalarBucketId, IVariablesManager variablesManager, IVariablePreferences variablePreferences, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
    {
      int count = 0;
      foreach (int key in tdDic.Keys)
      {
        // Both bounds are inclusive: with iStart 10 and iEnd 12, keys 10, 11 and 12 count, while 9
        // and 13 do not.
        if (key >= iStart && !(key > iEnd))
          ++count;
      }

      if (count > 0)
      {
        string ns = TartScalarFields.NamespaceToUseByFakeScalarBucketId.Get(fakeScalarBucketId);
        parameterList.Add(ParameterInformation.CreateSection(title, resourceId: resourceId));

        foreach (int key in tdDic.Keys)
        {
          if (key >= iStart && !(key > iEnd))
          {
            (TdbSaveItem tdbItem, Scalar scalar) = tdDic[key];
            if (!tdbItem.Added && tdbItem.Valid)
            {
              tdbItem.Added = true;
              double dValue = double.NaN;
              string value = tdbItem.Value;

              // Non-array values are parsed with the invariant culture and NumberStyles.Any, so
              // "1.5" parses the same under any locale. A value that fails to parse is kept as its
              // raw string, unlike in the list-based overload.
              if (value.Contains("|"))
                value = AresG3ParameterHelper.ParseFloatArray(value, false);
              else if (Double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dValue))
                value = ParameterHelper.DoubleFormat(dValue, false);

              // The namespace comes from the fake bucket id, so sections sharing a bucket id share
              // a namespace.
              ParameterInformation param = AresG3ParameterHelper.CreateParameterInformationFromTartDbSaveItem(ns, (TocDef)tdbItem.TocDefId, fakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer, tdbItem.Name, value, resourceId + "_" + key.ToString(), scalar);
              parameterList.Add(param);
            }
          }
        }
      }
    }
    private void AddTempTartRange(int iStart, int iEnd, Dictionary<int, (TdbSaveItem TdbSaveItem, Scalar scalar)> tdDic, IParameterInformationList parameterList, Guid fakeScalarBucketId, IVariablesManager variablesManager, IVariablePreferences variablePreferences, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
    {
      string resourceId = "TdbSave_TempOffset";

      int count = 0;
      // TOCDEFEnvSysID may lie outside the range, so its presence alone is enough to open the
      // section.
      if (tdDic.ContainsKey((int)TocDef.TOCDEFEnvSysID))
      {
        ++count;
      }
      foreach (int key in tdDic.Keys)
      {
        if (key >= iStart && !(key > iEnd))
          ++count;
      }

      if (count > 0)
      {
        parameterList.Add(ParameterInformation.CreateSection(Properties.Resources.TdbSave_TempOffset, resourceId: resourceId));

        string ns = TartScalarFields.NamespaceToUseByFakeScalarBucketId.Get(fakeScalarBucketId);

        if (tdDic.ContainsKey((int)TocDef.TOCDEFEnvSysID))
        {
          // The system id is emitted as an integer scalar under the instrument-configuration
          // bucket rather than through the save-item path. Its Added flag is neither checked nor
          // set here.
          parameterList.Add(ParameterHelper.ScalarParameter(TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, EnvSystemID, tdDic[(int)TocDef.TOCDEFEnvSysID].TdbSaveItem.ToIntValue, dataExportFieldByScalarIdByBucketIdContainer));
        }

        foreach (int key in tdDic.Keys)
        {
          if (key >= iStart && !(key > iEnd))
          {
            (TdbSaveItem tdbItem, Scalar scalar) = tdDic[key];
            // Range items follow the same Added and Valid filtering and value formatting as the
            // range overload of AddTartRange.
            if (!tdbItem.Added && tdbItem.Valid)
            {
              tdbItem.Added = true;
              double dValue = double.NaN;
              string value = tdbItem.Value;

              if (value.Contains("|"))
                value = AresG3ParameterHelper.ParseFloatArray(value, false);
              else if (Double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dValue))
                value = ParameterHelper.DoubleFormat(dValue, false);

              parameterList.Add(AresG3ParameterHelper.CreateParameterInformationFromTartDbSaveItem(ns, (TocDef)tdbItem.TocDefId, fakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer, tdbItem.Name, value, resourceId + "_" + key.ToString(), scalar));
            }
          }
        }
      }
    }
    private void AddGeometryParameters(string resourceId, IAppDoc doc, IParameterInformationList parameterList)
    {
      // The resourceId argument is not forwarded; the helper receives the document and list, with
      // null for its last two arguments.
      ParameterHelper.AddGeometryParameters(doc, parameterList, null, null);
    }
  }
}
