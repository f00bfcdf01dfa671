/*
 * Reads and writes application settings for a REST API as plain settings objects, covering user
 * and results-manager options, JSON export flags, analysis options and LIMS export settings. Each
 * Get method builds a settings object from the live stores, meaning the results-manager settings,
 * the analysis options singleton, graph preferences and LIMS preferences. Each Set method reads
 * the current values, rejects the request with UnauthorizedAccessException when the current user
 * may not change a guarded value, writes the new values and persists them. User and LIMS updates
 * then raise info notifications for paths, templates or flags that changed. Permissions come from
 * the current user's IsEnabled checks and, for the save path fields and the RheoGuide flag, from
 * the instrument's RheoGuide tier.
 */
namespace Trios.Bqr.RestApi;

using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using Trios.DocumentManagers;
using Trios.LimsExport;
using Trios.Properties;

/// <summary>
///   Trios implementation of <see cref="IRestApiApplicationSettingsProvider"/>.
/// </summary>
internal sealed class TriosApplicationSettingsProvider : IRestApiApplicationSettingsProvider
{
  /// <summary>
  /// Builds the user settings from the results-manager settings, the graph legend default read
  /// through the application preferences, the permissions computed for the current user and the
  /// RheoGuide flag, which is null unless the instrument reports tier Lo.
  /// </summary>
  public RestApiUserSettings GetUser()
  {
    ResultsManagerSettings settings = GetResultsManagerSettings();
    // GraphOptions is only a view over the shared preferences here, used to read the legend-entry
    // default for new graphs.
    GraphOptions graphOptions = new GraphOptions
    {
      Preferences = EuphylliaAppWrap.Instance.Prefs,
    };

    RestApiUserSettingsPermissions permissions = BuildUserPermissions();

    // The two "remove previous ... during run" enums are reported as booleans, which are true only
    // for the Remove... member, so any other member reads as false.
    return new RestApiUserSettings
    {
      Permissions = permissions,
      GroupBy = settings.GroupBy,
      OnFileOpen = settings.OnFileOpen,
      SavePath = settings.SavePath,
      SaveFileNameTemplate = settings.SaveFileNameTemplate,
      RunNumber = settings.RunNumber,
      CompanyNameForXmlExport = settings.CompanyNameForXMLExport,
      LoadViewSettingsOnOpen = settings.LoadViewSettingsOnOpen,
      SaveNotificationsToXml = settings.SaveNotificationsToXML,
      GraphVariablesToSpreadsheet = settings.GraphVariablesToSpreadsheet,
      RemovePreviousGraphsDuringRun = settings.RemovePreviousGraphsDuringRun == RemovePreviousGraphsDuringRun.RemovePreviousGraphsDuringRun,
      GraphViewsDuringRun = settings.GraphViewsDuringRun,
      RemovePreviousSpreadsheetsDuringRun = settings.RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RemovePreviousSpreadsheetsDuringRun,
      DoPromptBeforeSave = settings.DoPromptBeforeSave,
      DoCloseFileAtEndOfRun = settings.DoCloseFileAtEndOfRun,
      IncludePresentationSettingsInTemplate = settings.IncludePresentationSettingsInTemplate,
      AskToAddTriosDirectories = settings.AskToAddTRIOSDirectories,
      IsWysiwygDisabled = settings.IsWYSIWIGDisabled,
      ExportImageWidth = settings.ExportImageWidth,
      ExportImageHeight = settings.ExportImageHeight,
      GraphPrintMatchAspectRatio = settings.GraphPrintMatchAspectRatio,
      DefaultMaxLegendEntriesForNewGraphs = graphOptions.DefaultMaxLegendEntriesForNewGraphs,
      RheoGuideEnabled = GetRheoGuideEnabledForRead()
    };
  }

  /// <summary>
  /// Applies every field of incoming to the results-manager settings, but first rejects changes the
  /// current user may not make. explicitProperties restricts which of the three guarded names are
  /// checked: a null list checks all of them, while a list such as ["SavePath"] checks only the
  /// save path, because names are matched case-insensitively. Fields outside the list are still
  /// assigned.
  /// </summary>
  public void SetUser(RestApiUserSettings incoming, IReadOnlyCollection<string>? explicitProperties = null)
  {
    if (incoming == null)
    {
      throw new ArgumentNullException(nameof(incoming));
    }

    // The old path and template are captured before any assignment so that the notifications after
    // saving can report the value changed from and the value changed to.
    ResultsManagerSettings settings = GetResultsManagerSettings();
    RestApiUserSettingsPermissions permissions = BuildUserPermissions();
    string oldSavePath = settings.SavePath;
    string oldFileNameTemplate = settings.SaveFileNameTemplate;
    HashSet<string>? explicitSet =
      explicitProperties != null
        ? new HashSet<string>(explicitProperties, StringComparer.OrdinalIgnoreCase)
        : null;

    // A guarded value that equals the stored one passes even without permission, so clients can
    // send back unchanged settings unchanged.
    if (ShouldCheckExplicitProperty(explicitSet, "companyNameForXmlExport") &&
        !string.Equals(incoming.CompanyNameForXmlExport, settings.CompanyNameForXMLExport, StringComparison.Ordinal) &&
        !permissions.CanEditCompanyName)
    {
      throw new UnauthorizedAccessException("Changing company name for XML export is not permitted for the current user.");
    }

    // The save path is compared case-insensitively, so "C:\Data" and "c:\data" count as equal here
    // and in the later notification check, and a case-only edit needs no permission.
    if (ShouldCheckExplicitProperty(explicitSet, "savePath") &&
        !string.Equals(incoming.SavePath, settings.SavePath, StringComparison.OrdinalIgnoreCase) &&
        !permissions.CanEditSavePath)
    {
      throw new UnauthorizedAccessException("Changing the default save path is not permitted for the current user.");
    }

    if (ShouldCheckExplicitProperty(explicitSet, "saveFileNameTemplate") &&
        !string.Equals(incoming.SaveFileNameTemplate, settings.SaveFileNameTemplate, StringComparison.Ordinal) &&
        !permissions.CanEditSaveFileNameTemplate)
    {
      throw new UnauthorizedAccessException("Changing the save file name template is not permitted for the current user.");
    }

    // Runs only after all three permission checks, so a rejected request changes neither the
    // RheoGuide flag nor any results-manager setting.
    ApplyRheoGuideEnabled(incoming.RheoGuideEnabled);

    settings.GroupBy = incoming.GroupBy;
    settings.OnFileOpen = incoming.OnFileOpen;
    settings.SavePath = incoming.SavePath;
    settings.SaveFileNameTemplate = incoming.SaveFileNameTemplate;
    settings.RunNumber = incoming.RunNumber;
    settings.CompanyNameForXMLExport = incoming.CompanyNameForXmlExport;
    settings.LoadViewSettingsOnOpen = incoming.LoadViewSettingsOnOpen;
    settings.SaveNotificationsToXML = incoming.SaveNotificationsToXml;
    settings.GraphVariablesToSpreadsheet = incoming.GraphVariablesToSpreadsheet;
    // Maps the boolean back to the two enum members; false always stores DoNotRemove..., whatever
    // other member was stored before.
    settings.RemovePreviousGraphsDuringRun =
      incoming.RemovePreviousGraphsDuringRun
        ? RemovePreviousGraphsDuringRun.RemovePreviousGraphsDuringRun
        : RemovePreviousGraphsDuringRun
            .DoNotRemovePreviousGraphsDuringRun;
    settings.GraphViewsDuringRun = incoming.GraphViewsDuringRun;
    settings.RemovePreviousSpreadsheetsDuringRun =
      incoming.RemovePreviousSpreadsheetsDuringRun
        ? RemovePreviousSpreadsheetsDuringRun.RemovePreviousSpreadsheetsDuringRun
        : RemovePreviousSpreadsheetsDuringRun
            .DoNotRemovePreviousSpreadsheetsDuringRun;
    settings.DoPromptBeforeSave = incoming.DoPromptBeforeSave;
    settings.DoCloseFileAtEndOfRun = incoming.DoCloseFileAtEndOfRun;
    settings.IncludePresentationSettingsInTemplate = incoming.IncludePresentationSettingsInTemplate;
    settings.AskToAddTRIOSDirectories = incoming.AskToAddTriosDirectories;
    settings.IsWYSIWIGDisabled = incoming.IsWysiwygDisabled;

    // The export image size is written only when WYSIWYG is disabled in the incoming settings;
    // otherwise the stored width and height are kept even if incoming carries different numbers.
    if (incoming.IsWysiwygDisabled)
    {
      settings.ExportImageWidth = incoming.ExportImageWidth;
      settings.ExportImageHeight = incoming.ExportImageHeight;
    }

    settings.GraphPrintMatchAspectRatio = incoming.GraphPrintMatchAspectRatio;

    // The legend-entry default is set through a GraphOptions view over the shared preferences and
    // not through the results-manager settings.
    GraphOptions graphOptions = new GraphOptions
    {
      Preferences = EuphylliaAppWrap.Instance.Prefs,
    };
    graphOptions.DefaultMaxLegendEntriesForNewGraphs = incoming.DefaultMaxLegendEntriesForNewGraphs;

    // Persists before the notifications, so notifications are raised only after this save returns
    // without throwing.
    SaveResultsManagerSettings(settings);

    // One notification is raised for each changed value, so a request that changes both the path
    // and the template produces two notifications.
    if (!string.Equals(oldSavePath, settings.SavePath, StringComparison.OrdinalIgnoreCase))
    {
      MainAppNotify.NotifyNoDialog(
        NotificationLevel.Info,
        (ushort)12902,
        string.Format(
          Resources.SettingChangedFromTo,
          Resources.DefaultPath,
          oldSavePath,
          settings.SavePath),
        null,
        false);
    }

    // Unlike the path, the template is compared ordinally, so a case-only change counts as a
    // change and is notified.
    if (!string.Equals(oldFileNameTemplate, settings.SaveFileNameTemplate, StringComparison.Ordinal))
    {
      MainAppNotify.NotifyNoDialog(
        NotificationLevel.Info,
        (ushort)12902,
        string.Format(
          Resources.SettingChangedFromTo,
          Resources.FileNameTemplate,
          oldFileNameTemplate,
          settings.SaveFileNameTemplate),
        null,
        false);
    }
  }

  /// <summary>
  /// Reports the three JSON export flags straight from the results-manager settings.
  /// </summary>
  public RestApiJsonSettings GetJson()
  {
    ResultsManagerSettings settings = GetResultsManagerSettings();
    return new RestApiJsonSettings
    {
      DoSaveFileAsJsonAtEndOfRun = settings.DoSaveFileAsJsonAtEndOfRun,
      DoSaveFileAsJsonAfterManualSave = settings.DoSaveFileAsJsonAfterManualSave,
      DoCompressJsonExportAsGzip = settings.DoCompressJsonExportAsGzip
    };
  }

  /// <summary>
  /// Has no permission check and raises no notification; all three flags are overwritten and then
  /// persisted.
  /// </summary>
  public void SetJson(RestApiJsonSettings incoming)
  {
    if (incoming == null)
    {
      throw new ArgumentNullException(nameof(incoming));
    }

    ResultsManagerSettings settings = GetResultsManagerSettings();
    settings.DoSaveFileAsJsonAtEndOfRun = incoming.DoSaveFileAsJsonAtEndOfRun;
    settings.DoSaveFileAsJsonAfterManualSave = incoming.DoSaveFileAsJsonAfterManualSave;
    settings.DoCompressJsonExportAsGzip = incoming.DoCompressJsonExportAsGzip;
    SaveResultsManagerSettings(settings);
  }

  /// <summary>
  /// Same mapping that SetAnalysis uses for its comparison, with the permissions attached for the
  /// client.
  /// </summary>
  public RestApiAnalysisSettings GetAnalysis()
  {
    AnalysisOptions options = AnalysisOptions.Instance;
    return MapAnalysisOptionsToDto(options, BuildAnalysisPermissions());
  }

  /// <summary>
  /// A user without the analysis permission may still submit settings, but only ones equal to the
  /// current values, which then saves them unchanged.
  /// </summary>
  public void SetAnalysis(RestApiAnalysisSettings incoming)
  {
    if (incoming == null)
    {
      throw new ArgumentNullException(nameof(incoming));
    }

    AnalysisOptions options = AnalysisOptions.Instance;
    // Permissions are left null here because the comparison below ignores them.
    RestApiAnalysisSettings current = MapAnalysisOptionsToDto(options);
    RestApiAnalysisSettingsPermissions permissions = BuildAnalysisPermissions();
    // The comparison uses the values already converted for display, so the incoming settings must
    // match what GetAnalysis would report.
    if (!permissions.CanEditAnalysis && !AnalysisSettingsEqual(current, incoming))
    {
      throw new UnauthorizedAccessException("Changing analysis options is not permitted for the current user.");
    }

    options.SmoothingTechnique = incoming.SmoothingTechnique;
    options.DerivativeTechnique = incoming.DerivativeTechnique;
    options.DerivativeAndSmoothingWindowType = incoming.DerivativeAndSmoothingWindowType;
    // The percent fields travel as truncated display integers, so an unchanged value keeps the
    // stored value rather than converting it back. For example, a stored value displayed as 5.7
    // reads as 5, and sending 5 back leaves the stored value alone instead of storing the
    // converted form of 5.
    options.SmoothingWindowPercent = incoming.SmoothingWindowPercent == current.SmoothingWindowPercent ? options.SmoothingWindowPercent : SmoothingInputParametersForm.ConvertFromDisplay(incoming.SmoothingWindowPercent, DerivativeAndSmoothingWindowType.Percent);
    options.DerivativeWindowPercent = incoming.DerivativeWindowPercent == current.DerivativeWindowPercent ? options.DerivativeWindowPercent : DerivativeInputParametersForm.ConvertFromDisplay(incoming.DerivativeWindowPercent, DerivativeAndSmoothingWindowType.Percent);
    options.SecondDerivativeWindowPercent = incoming.SecondDerivativeWindowPercent == current.SecondDerivativeWindowPercent ? options.SecondDerivativeWindowPercent : DerivativeInputParametersForm.ConvertFromDisplay(incoming.SecondDerivativeWindowPercent, DerivativeAndSmoothingWindowType.Percent);
    // Point counts need no display conversion and are copied as sent.
    options.SmoothingWindowPoints = incoming.SmoothingWindowPoints;
    options.DerivativeWindowPoints = incoming.DerivativeWindowPoints;
    options.SecondDerivativeWindowPoints = incoming.SecondDerivativeWindowPoints;
    options.ReductionTechnique = incoming.ReductionTechnique;
    options.AppendOnlyDefaultForView = incoming.AppendOnlyDefaultForView;
    options.MirrorModeDefaultForView = incoming.MirrorModeDefaultForView;
    options.AdjustBeforeAnalyze = incoming.AdjustBeforeAnalyze;
    options.ApplyOtherPrecision = incoming.ApplyOtherPrecision;
    // Any format other than SciFormat is stored as GFormat.
    options.AnalysisVariableFormat = ToDoubleFormat(incoming.AnalysisVariableFormat);
    options.AnalysisVariablePrecision = incoming.AnalysisVariablePrecision;
    // Nothing is persisted until every option is assigned, so an exception above leaves the saved
    // defaults as they were.
    options.SaveDefaults();
  }

  /// <summary>
  /// Reads the folder and auto-export flag as currently stored in the preferences.
  /// </summary>
  public RestApiLimsSettings GetLims()
  {
    (string folderPath, bool automaticExport) = LimsExportSettings.Load(EuphylliaAppWrap.Instance.Prefs);
    return new RestApiLimsSettings
    {
      FolderPath = folderPath,
      AutomaticExport = automaticExport
    };
  }

  /// <summary>
  /// Builds the value used for a missing folder in SetLims: a LIMS subfolder of the current user's
  /// application data path, with automatic export switched off.
  /// </summary>
  public RestApiLimsSettings GetLimsPutDefaults()
  {
    IPreferences prefs = EuphylliaAppWrap.Instance.Prefs;
    return new RestApiLimsSettings
    {
      FolderPath = System.IO.Path.Combine(
        prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser),
        "LIMS"),
      AutomaticExport = false
    };
  }

  /// <summary>
  /// Has no permission check; it saves first and then raises one info notification for each changed
  /// value.
  /// </summary>
  public void SetLims(RestApiLimsSettings incoming)
  {
    if (incoming == null)
    {
      throw new ArgumentNullException(nameof(incoming));
    }

    (string oldFolderPath, bool oldAutomaticExport) = LimsExportSettings.Load(
      EuphylliaAppWrap.Instance.Prefs);
    RestApiLimsSettings putDefaults = GetLimsPutDefaults();
    // A null folder falls back to the default LIMS folder; an empty string is kept as given,
    // because only null triggers the fallback.
    string folderPath = incoming.FolderPath ?? putDefaults.FolderPath;
    bool automaticExport = incoming.AutomaticExport;

    LimsExportSettings.Save(EuphylliaAppWrap.Instance.Prefs, folderPath, automaticExport);

    // Folder paths are compared case-insensitively, so a case-only change is saved but raises no
    // notification.
    if (!string.Equals(folderPath, oldFolderPath, StringComparison.OrdinalIgnoreCase))
    {
      MainAppNotify.NotifyNoDialog(
        NotificationLevel.Info,
        (ushort)12902,
        string.Format(
          Resources.SettingChangedFromTo,
          Resources.LimsExportSettingsFolderPath,
          oldFolderPath,
          folderPath),
        null,
        false);
    }

    // The flag values appear in the message as the strings from bool.ToString.
    if (automaticExport != oldAutomaticExport)
    {
      MainAppNotify.NotifyNoDialog(
        NotificationLevel.Info,
        (ushort)12902,
        string.Format(
          Resources.SettingChangedFromTo,
          Resources.LimsExportSettingsAutomaticExport,
          oldAutomaticExport.ToString(),
          automaticExport.ToString()),
        null,
        false);
    }
  }

  /// <summary>
  /// A null set means no explicit list was given, which is treated as checking every property.
  /// </summary>
  private static bool ShouldCheckExplicitProperty(HashSet<string>? explicitSet, string propertyName)
  {
    return explicitSet == null || explicitSet.Contains(propertyName);
  }

  /// <summary>
  /// Shared by the read path and the write-time comparison, so both see the percent windows as the
  /// same truncated display integers.
  /// </summary>
  private static RestApiAnalysisSettings MapAnalysisOptionsToDto(AnalysisOptions options, RestApiAnalysisSettingsPermissions? permissions = null)
  {
    DerivativeAndSmoothingWindowType derivativeAndSmoothingWindowType = options.DerivativeAndSmoothingWindowType;
    return new RestApiAnalysisSettings
    {
      Permissions = permissions,
      SmoothingTechnique = options.SmoothingTechnique,
      DerivativeTechnique = options.DerivativeTechnique,
      DerivativeAndSmoothingWindowType = derivativeAndSmoothingWindowType,
      SmoothingWindowPercent = (int)SmoothingInputParametersForm.ConvertToDisplay(options.SmoothingWindowPercent, DerivativeAndSmoothingWindowType.Percent),
      DerivativeWindowPercent = (int)DerivativeInputParametersForm.ConvertToDisplay(options.DerivativeWindowPercent, DerivativeAndSmoothingWindowType.Percent),
      SecondDerivativeWindowPercent = (int)DerivativeInputParametersForm.ConvertToDisplay(options.SecondDerivativeWindowPercent, DerivativeAndSmoothingWindowType.Percent),
      SmoothingWindowPoints = options.SmoothingWindowPoints,
      DerivativeWindowPoints = options.DerivativeWindowPoints,
      SecondDerivativeWindowPoints = options.SecondDerivativeWindowPoints,
      ReductionTechnique = options.ReductionTechnique,
      AppendOnlyDefaultForView = options.AppendOnlyDefaultForView,
      MirrorModeDefaultForView = options.MirrorModeDefaultForView,
      AdjustBeforeAnalyze = options.AdjustBeforeAnalyze,
      ApplyOtherPrecision = options.ApplyOtherPrecision,
      AnalysisVariableFormat = FromDoubleFormat(options.AnalysisVariableFormat),
      AnalysisVariablePrecision = options.AnalysisVariablePrecision
    };
  }

  /// <summary>
  /// The cast assumes the results manager's settings object is a ResultsManagerSettings; any other
  /// type throws InvalidCastException.
  /// </summary>
  private static ResultsManagerSettings GetResultsManagerSettings()
  {
    return (ResultsManagerSettings)EuphylliaAppWrap.Instance.ResultsManager.Settings;
  }

  /// <summary>
  /// Saving happens only when the results manager's settings object implements
  /// IApplicationPropertiesEdit; otherwise the call does nothing.
  /// </summary>
  private static void SaveResultsManagerSettings(ResultsManagerSettings settings)
  {
    if (EuphylliaAppWrap.Instance.ResultsManager.Settings is IApplicationPropertiesEdit edit)
    {
      edit.ApplySettings(edit.Clone(), SaveProperties.SaveToXML);
    }
  }

  /// <summary>
  /// The save path and the file name template share one permission, so they are always editable or
  /// locked together.
  /// </summary>
  private static RestApiUserSettingsPermissions BuildUserPermissions()
  {
    bool canEditSaveFields = CanEditSavePathFields();
    return new RestApiUserSettingsPermissions
    {
      CanEditCompanyName = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.InstrumentOptionsAvailableSetting),
      CanEditSavePath = canEditSaveFields,
      CanEditSaveFileNameTemplate = canEditSaveFields
    };
  }

  private static RestApiAnalysisSettingsPermissions BuildAnalysisPermissions()
  {
    return new RestApiAnalysisSettingsPermissions
    {
      CanEditAnalysis = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting)
    };
  }

  /// <summary>
  /// A RheoGuide tier of Hi locks the save path fields for every user; for any other instrument or
  /// tier, the current user's default-path setting decides.
  /// </summary>
  private static bool CanEditSavePathFields()
  {
    if (EuphylliaAppWrap.Instance.Instrument is IRheoGuideGeneralSettingsProvider rheoGuide && rheoGuide.RheoGuideTier == RheoGuideTier.Hi)
    {
      return false;
    }

    return MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetDefaultPathInOptionsSetting);
  }

  /// <summary>
  /// Returns null unless the instrument provides RheoGuide settings at tier Lo, so clients can tell
  /// that the flag does not apply.
  /// </summary>
  private static bool? GetRheoGuideEnabledForRead()
  {
    if (EuphylliaAppWrap.Instance.Instrument is IRheoGuideGeneralSettingsProvider rheoGuide && rheoGuide.RheoGuideTier == RheoGuideTier.Lo)
    {
      return rheoGuide.RheoGuideEnabled;
    }

    return null;
  }

  /// <summary>
  /// Does nothing when the value is null or the instrument is not at tier Lo, which matches
  /// GetRheoGuideEnabledForRead; the flag is written only when it actually changes.
  /// </summary>
  private static void ApplyRheoGuideEnabled(bool? rheoGuideEnabled)
  {
    if (!rheoGuideEnabled.HasValue || EuphylliaAppWrap.Instance.Instrument is not IRheoGuideGeneralSettingsProvider rheoGuide || rheoGuide.RheoGuideTier != RheoGuideTier.Lo)
    {
      return;
    }

    if (rheoGuide.RheoGuideEnabled != rheoGuideEnabled.Value)
    {
      rheoGuide.RheoGuideEnabled = rheoGuideEnabled.Value;
    }
  }

  /// <summary>
  /// Any format other than GFormat or SciFormat is reported as GFormat.
  /// </summary>
  private static RestApiAnalysisVariableFormat FromDoubleFormat(DoubleFormat format)
  {
    return format switch
    {
      DoubleFormat.GFormat => RestApiAnalysisVariableFormat.GFormat,
      DoubleFormat.SciFormat => RestApiAnalysisVariableFormat.SciFormat,
      _ => RestApiAnalysisVariableFormat.GFormat
    };
  }

  private static DoubleFormat ToDoubleFormat(RestApiAnalysisVariableFormat format)
  {
    return format switch
    {
      RestApiAnalysisVariableFormat.SciFormat => DoubleFormat.SciFormat,
      _ => DoubleFormat.GFormat
    };
  }

  /// <summary>
  /// Compares every analysis field except Permissions; one differing field is enough to count as a
  /// change.
  /// </summary>
  private static bool AnalysisSettingsEqual(RestApiAnalysisSettings current, RestApiAnalysisSettings incoming)
  {
    return current.SmoothingTechnique == incoming.SmoothingTechnique &&
           current.DerivativeTechnique == incoming.DerivativeTechnique &&
           current.DerivativeAndSmoothingWindowType == incoming.DerivativeAndSmoothingWindowType &&
           current.SmoothingWindowPercent == incoming.SmoothingWindowPercent &&
           current.DerivativeWindowPercent == incoming.DerivativeWindowPercent &&
           current.SecondDerivativeWindowPercent == incoming.SecondDerivativeWindowPercent &&
           current.SmoothingWindowPoints == incoming.SmoothingWindowPoints &&
           current.DerivativeWindowPoints == incoming.DerivativeWindowPoints &&
           current.SecondDerivativeWindowPoints == incoming.SecondDerivativeWindowPoints &&
           current.ReductionTechnique == incoming.ReductionTechnique &&
           current.AppendOnlyDefaultForView == incoming.AppendOnlyDefaultForView &&
           current.MirrorModeDefaultForView == incoming.MirrorModeDefaultForView &&
           current.AdjustBeforeAnalyze == incoming.AdjustBeforeAnalyze &&
           current.ApplyOtherPrecision == incoming.ApplyOtherPrecision &&
           current.AnalysisVariableFormat == incoming.AnalysisVariableFormat &&
           current.AnalysisVariablePrecision == incoming.AnalysisVariablePrecision;
  }
}
