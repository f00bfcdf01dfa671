/*
 * Builds complete default settings for the user, JSON-export and analysis groups, used as the base
 * that partial PUT bodies are laid over. Each Create method returns a new typed settings object,
 * and the matching JObject method serializes it with the shared REST serializer settings so its
 * property names match the merge keys. Any setting a PUT omits takes the value written here, so
 * changing a default here changes what a partial request stores. WithoutPermissions builds a copy
 * of a current user settings object that the merge code reads preserved values from.
 */
using Newtonsoft.Json.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    /// <summary>
    /// Provides full default JSON payloads for completing partial application settings PUT requests.
    /// </summary>
    internal static class ApplicationSettingsPutDefaults
    {
        /// <summary>
        /// Each call builds and serializes a fresh defaults object, so callers get an independent
        /// JObject they may modify.
        /// </summary>
        public static JObject UserJObject()
        {
            return ToJObject(CreateUserDefaults());
        }

        public static JObject JsonJObject()
        {
            return ToJObject(CreateJsonDefaults());
        }

        public static JObject AnalysisJObject()
        {
            return ToJObject(CreateAnalysisDefaults());
        }

        /// <summary>
        /// Null input returns null. Only the properties listed below are copied into the new
        /// instance, and any other property keeps whatever the parameterless constructor gives it.
        /// A new user setting must be added here and in CreateUserDefaults, or it will be missing
        /// from the copy and from the defaults.
        /// </summary>
        public static RestApiUserSettings WithoutPermissions(RestApiUserSettings settings)
        {
            if (settings == null)
            {
                return null;
            }

            return new RestApiUserSettings
            {
                GroupBy = settings.GroupBy,
                OnFileOpen = settings.OnFileOpen,
                SavePath = settings.SavePath,
                SaveFileNameTemplate = settings.SaveFileNameTemplate,
                RunNumber = settings.RunNumber,
                CompanyNameForXmlExport = settings.CompanyNameForXmlExport,
                LoadViewSettingsOnOpen = settings.LoadViewSettingsOnOpen,
                SaveNotificationsToXml = settings.SaveNotificationsToXml,
                GraphVariablesToSpreadsheet = settings.GraphVariablesToSpreadsheet,
                RemovePreviousGraphsDuringRun = settings.RemovePreviousGraphsDuringRun,
                GraphViewsDuringRun = settings.GraphViewsDuringRun,
                RemovePreviousSpreadsheetsDuringRun = settings.RemovePreviousSpreadsheetsDuringRun,
                DoPromptBeforeSave = settings.DoPromptBeforeSave,
                DoCloseFileAtEndOfRun = settings.DoCloseFileAtEndOfRun,
                IncludePresentationSettingsInTemplate = settings.IncludePresentationSettingsInTemplate,
                AskToAddTriosDirectories = settings.AskToAddTriosDirectories,
                IsWysiwygDisabled = settings.IsWysiwygDisabled,
                ExportImageWidth = settings.ExportImageWidth,
                ExportImageHeight = settings.ExportImageHeight,
                GraphPrintMatchAspectRatio = settings.GraphPrintMatchAspectRatio,
                DefaultMaxLegendEntriesForNewGraphs = settings.DefaultMaxLegendEntriesForNewGraphs,
                RheoGuideEnabled = settings.RheoGuideEnabled
            };
        }

        /// <summary>
        /// These values are applied to every key a user PUT omits. For example, a body containing
        /// only groupBy resets runNumber to 1 and exportImageWidth to 1024, unless the key is one
        /// the merge code preserves from current settings.
        /// </summary>
        public static RestApiUserSettings CreateUserDefaults()
        {
            // RheoGuideEnabled is left null rather than given a true or false default.
            return new RestApiUserSettings
            {
                GroupBy = GroupBy.DataTable,
                OnFileOpen = CalroVex.Utils.OnFileOpen.NewFile,
                SavePath = string.Empty,
                SaveFileNameTemplate = "<SAMPLENAME>",
                RunNumber = 1,
                CompanyNameForXmlExport = string.Empty,
                LoadViewSettingsOnOpen = true,
                SaveNotificationsToXml = false,
                GraphVariablesToSpreadsheet = true,
                RemovePreviousGraphsDuringRun = true,
                GraphViewsDuringRun = GraphViewsDuringRun.OneGraphOnly,
                RemovePreviousSpreadsheetsDuringRun = true,
                DoPromptBeforeSave = true,
                DoCloseFileAtEndOfRun = false,
                IncludePresentationSettingsInTemplate = false,
                AskToAddTriosDirectories = true,
                IsWysiwygDisabled = true,
                ExportImageWidth = 1024,
                ExportImageHeight = 768,
                GraphPrintMatchAspectRatio = true,
                DefaultMaxLegendEntriesForNewGraphs = 30,
                RheoGuideEnabled = null
            };
        }

        /// <summary>
        /// All three export switches default to off, so a JSON PUT that omits one of them turns it
        /// off.
        /// </summary>
        public static RestApiJsonSettings CreateJsonDefaults()
        {
            return new RestApiJsonSettings
            {
                DoSaveFileAsJsonAtEndOfRun = false,
                DoSaveFileAsJsonAfterManualSave = false,
                DoCompressJsonExportAsGzip = false
            };
        }

        /// <summary>
        /// Both the percent and the point window sizes default to 20, whatever the window type, so
        /// either set is complete whichever type a request chooses.
        /// </summary>
        public static RestApiAnalysisSettings CreateAnalysisDefaults()
        {
            return new RestApiAnalysisSettings
            {
                SmoothingTechnique = SmoothingType.Adjacent,
                DerivativeTechnique = DerivativeTechnique.FiveChanPoly,
                DerivativeAndSmoothingWindowType = DerivativeAndSmoothingWindowType.Percent,
                SmoothingWindowPercent = 20,
                DerivativeWindowPercent = 20,
                SecondDerivativeWindowPercent = 20,
                SmoothingWindowPoints = 20,
                DerivativeWindowPoints = 20,
                SecondDerivativeWindowPoints = 20,
                ReductionTechnique = AnalysisReduceForm.Technique.All,
                AppendOnlyDefaultForView = false,
                MirrorModeDefaultForView = false,
                AdjustBeforeAnalyze = true,
                ApplyOtherPrecision = false,
                AnalysisVariableFormat = RestApiAnalysisVariableFormat.Engineering,
                AnalysisVariablePrecision = 2
            };
        }

        /// <summary>
        /// The same serializer settings are used for the LIMS defaults and for the current user
        /// settings in the merge code. If the property names produced here differed from the
        /// request's keys, Merge would add the request key beside the default one instead of
        /// replacing it.
        /// </summary>
        private static JObject ToJObject<T>(T value)
        {
            return JObject.FromObject(value, Newtonsoft.Json.JsonSerializer.Create(RestApiJsonSerializer.DefaultSettings));
        }
    }
}
