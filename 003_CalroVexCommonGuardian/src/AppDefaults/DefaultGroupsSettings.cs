/*
 * Builds the factory-default security setup: three user groups, each with its own list of 24
 * boolean permission settings, plus global boolean settings, one global string setting and three
 * ranked signature levels. Every public property calls InterfaceToClassFactory again on each read
 * and returns a new list. Callers can therefore add, remove or reorder entries without changing
 * what the next read returns. The group lists come from three private builders that use the same
 * setting constants in the same order and differ only in the third argument of each CreateSetting
 * call. Group and level identities come from the fixed GUIDs in DefaultGroupId and
 * DefaultSignatureLevel.
 */
namespace CalroVex.Common.Guardian.AppDefaults
{
    using System.Collections.Generic;
    using CalroVex.Common.PublicInterfaces.Guardian;

    /// <summary>
    /// Class for DefaultGroupSettings.
    /// </summary>
    public static class DefaultGroupsSettings
    {
        /// <summary>
        /// Returns the three built-in groups in the order Administrator, Standard, Basic, so a
        /// caller that takes the first entry gets Administrator. Each group pairs a display name
        /// string with its fixed GUID from DefaultGroupId. The GUID, not the name, is the value
        /// that stays tied to the DefaultGroupId constants. The fourth CreateGroup argument is null
        /// for all three groups. Because the getter builds a new list on each read, two reads are
        /// never the same list reference, and an edit made to one read is not seen by the next.
        /// </summary>
        public static List<IGuardianGroup> DefaultGroups
        { 
            get
            {
                // Each read calls all three private builders, so 72 setting entries (24 per group)
                // are created again every time. Code that reads DefaultGroups inside a loop
                // repeats that work on each pass.
                return new List<IGuardianGroup>()
                {
                    InterfaceToClassFactory.CreateGroup("Administrator",   DefaultGroupId.Administrator, GetAdminSettings()   , null),
                    InterfaceToClassFactory.CreateGroup("Standard",        DefaultGroupId.Standard, GetStandardSettings(), null),
                    InterfaceToClassFactory.CreateGroup("Basic",           DefaultGroupId.Basic, GetBasicSettings()   , null),
                };
            }
             
        }

        /// <summary>
        /// Global boolean settings that belong to no group. They use the same CreateSetting(guid,
        /// name, bool, bool) shape as the per-group permissions, with both the GUID and the name
        /// taken from SettingConstants. Of the six entries, only ResultsLogEnabled and IsActive
        /// pass true as the third argument, and only IsActive passes true as the fourth; the other
        /// four pass false for both. Like every property here, it returns a fresh list on each
        /// read.
        /// </summary>
        public static List<IGuardianSetting> DefaultGlobalBoolSettings
        {
            get
            { 
                return new List<IGuardianSetting>()
                {
                    InterfaceToClassFactory.CreateSetting(SettingConstants.AutoFillOperatorNameSettingGuid       , SettingConstants.AutoFillOperatorNameSetting      , false , false),
                    InterfaceToClassFactory.CreateSetting(SettingConstants.ResultsLogEnabledSettingGuid           , SettingConstants.ResultsLogEnabledSetting          , true  , false),
                    InterfaceToClassFactory.CreateSetting(SettingConstants.IsActiveSettingGuid                    , SettingConstants.IsActive                   , true  , true),
                    InterfaceToClassFactory.CreateSetting(SettingConstants.EnforceFileVersioningGuid              , SettingConstants.EnforceFileVersioning          , false , false),
                    InterfaceToClassFactory.CreateSetting(SettingConstants.ForcePasswordOnConnectGuid             , SettingConstants.ForcePasswordOnConnect         , false , false),
                    InterfaceToClassFactory.CreateSetting(SettingConstants.ForceCommentOnResultLogEntryGuid       , SettingConstants.ForceCommentOnResultLogEntry   , false , false),
                };

            }
        }

        /// <summary>
        /// The single global string setting is built with "V" as its third argument and an empty
        /// string as its fourth, where the boolean settings take two flags. The list is typed
        /// IGuardianStringSetting, so this CreateSetting call must return that type, and string
        /// settings are kept apart from the boolean lists. A further string setting would be added
        /// as another entry in this list.
        /// </summary>
        public static List<IGuardianStringSetting> DefaultGlobalStringSettings
        {
            get
            { 
                return new List<IGuardianStringSetting>()
                {
                    InterfaceToClassFactory.CreateSetting(SettingConstants.FileVersioningExtenstionStringSettingGuid       , SettingConstants.FileVersioningExtenstionStringSetting  , "V" , ""),

                };

            }
        }

        /// <summary>
        /// Three signature levels with ranks 1, 2 and 3: Completed, Verified and Authorized. Each
        /// is tied to its fixed GUID in DefaultSignatureLevel. These numbers match the 1, 2, 3
        /// range that IElectronicSignatureStore.AddSignatureLevel documents for its signatureLevel
        /// parameter.
        /// </summary>
        public static List<IGuardianSignatureLevel> DefaultSignatureLevels
        {
            get
            { 
                // Entries are listed in ascending rank, so index 0 holds Completed (rank 1) and
                // index 2 holds Authorized (rank 3).
                return new List<IGuardianSignatureLevel>()
                {
                    InterfaceToClassFactory.CreateSignatureLevel(DefaultSignatureLevel.Completed,  "Completed"  , 1),
                    InterfaceToClassFactory.CreateSignatureLevel(DefaultSignatureLevel.Verified ,  "Verified"   , 2),
                    InterfaceToClassFactory.CreateSignatureLevel(DefaultSignatureLevel.Authorized, "Authorized" , 3),
                };

            }
        }
        /// <summary>
        /// Permissions for the Basic group: 24 entries, in the same order as GetStandardSettings
        /// and GetAdminSettings. Only seven pass true as the third argument:
        /// SetTemplateInExperimentForm, ExecuteGuidedMethods, ExecuteExperiments,
        /// ApplyAnalysisTemplate, EditGraphAnnotations, GenerateReports and
        /// GenerateReportFromTemplate. The other seventeen pass false. All 24 pass true as the
        /// fourth argument. A new permission constant needs a matching line here and in the other
        /// two builders, or the groups will carry different sets of settings.
        /// </summary>
        private static List<IGuardianSetting> GetBasicSettings()
        { 
            return new List<IGuardianSetting>()
            { 
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanUserEnableDisableGuardianGuid,      SettingConstants.CanUserEnableDisableGuardian    , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanUserModifyUsersSettingsGuid,        SettingConstants.CanUserModifyUsersSettings      , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.UpdateFirmwareSettingGuid,             SettingConstants.UpdateFirmwareSetting           , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CalibrateInstrumentSettingGuid,         SettingConstants.CalibrateInstrumentSetting      , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.InstrumentOptionsAvailableSettingGuid,  SettingConstants.InstrumentOptionsAvailableSetting , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetDefaultPathInOptionsSettingGuid,     SettingConstants.SetDefaultPathInOptionsSetting    , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetFilePathInExperimentFormSettingGuid, SettingConstants.SetFilePathInExperimentFormSetting, false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetTemplateInExperimentFormSettingGuid, SettingConstants.SetTemplateInExperimentFormSetting, true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.Modify_SaveProceduresSettingGuid,       SettingConstants.Modify_SaveProceduresSetting      , false , true ),       
                InterfaceToClassFactory.CreateSetting(SettingConstants.ExecuteGuidedMethodsSettingGuid,        SettingConstants.ExecuteGuidedMethodsSetting       , true  , true ),                
                InterfaceToClassFactory.CreateSetting(SettingConstants.CopyProcedureFromDataFileSettingGuid,   SettingConstants.CopyProcedureFromDataFileSetting  , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ExecuteExperimentsSettingGuid,          SettingConstants.ExecuteExperimentsSetting         , true  , true ),      
                InterfaceToClassFactory.CreateSetting(SettingConstants.ModifyRunningMethodSettingGuid,         SettingConstants.ModifyRunningMethodSetting        , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.AnalyzeDataSettingGuid,                 SettingConstants.AnalyzeDataSetting                , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ApplyAnalysisTemplateSettingGuid,       SettingConstants.ApplyAnalysisTemplateSetting      , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SpreadsheetOperationsSettingGuid,       SettingConstants.SpreadsheetOperationsSetting      , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.EditGraphAnnotationsSettingGuid,        SettingConstants.EditGraphAnnotationsSetting       , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.GenerateReportsSettingGuid,             SettingConstants.GenerateReportsSetting            , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.GenerateReportFromTemplateSettingGuid,  SettingConstants.GenerateReportFromTemplateSetting , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanCreateGeometriesSettingGuid,         SettingConstants.CanCreateGeometriesSetting        , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.FileSaveAsSettingGuid,                  SettingConstants.FileSaveAsSetting                 , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.FileModifyExperimentParamsSettingGuid,  SettingConstants.FileModifyExperimentParamsSetting , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.AccessMethodViewSettingGuid,            SettingConstants.AccessMethodViewSetting           , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ModifyRheoguideSettingGuid,             SettingConstants.ModifyRheoguideSetting            , false , true ),
            };
        }
        
        /// <summary>
        /// Permissions for the Standard group: the same 24 entries in the same order as the Basic
        /// and Administrator lists, all with true as the fourth argument. Only three pass false as
        /// the third argument: CanUserEnableDisableGuardian, CanUserModifyUsersSettings and
        /// SetFilePathInExperimentForm. The remaining 21 pass true. Compared with Basic, fourteen
        /// more entries are true, among them UpdateFirmware, CalibrateInstrument,
        /// ModifyRunningMethod, CanCreateGeometries and ModifyRheoguide.
        /// </summary>
        private static List<IGuardianSetting> GetStandardSettings()
        {
            return new List<IGuardianSetting>()
            {
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanUserEnableDisableGuardianGuid,      SettingConstants.CanUserEnableDisableGuardian    , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanUserModifyUsersSettingsGuid,        SettingConstants.CanUserModifyUsersSettings      , false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.UpdateFirmwareSettingGuid,             SettingConstants.UpdateFirmwareSetting           , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CalibrateInstrumentSettingGuid,         SettingConstants.CalibrateInstrumentSetting      , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.InstrumentOptionsAvailableSettingGuid,  SettingConstants.InstrumentOptionsAvailableSetting , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetDefaultPathInOptionsSettingGuid,     SettingConstants.SetDefaultPathInOptionsSetting    , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetFilePathInExperimentFormSettingGuid, SettingConstants.SetFilePathInExperimentFormSetting, false , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetTemplateInExperimentFormSettingGuid, SettingConstants.SetTemplateInExperimentFormSetting, true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.Modify_SaveProceduresSettingGuid,       SettingConstants.Modify_SaveProceduresSetting      , true  , true ),       
                InterfaceToClassFactory.CreateSetting(SettingConstants.ExecuteGuidedMethodsSettingGuid,        SettingConstants.ExecuteGuidedMethodsSetting       , true  , true ),                
                InterfaceToClassFactory.CreateSetting(SettingConstants.CopyProcedureFromDataFileSettingGuid,   SettingConstants.CopyProcedureFromDataFileSetting  , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ExecuteExperimentsSettingGuid,          SettingConstants.ExecuteExperimentsSetting         , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ModifyRunningMethodSettingGuid,         SettingConstants.ModifyRunningMethodSetting        , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.AnalyzeDataSettingGuid,                 SettingConstants.AnalyzeDataSetting                , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ApplyAnalysisTemplateSettingGuid,       SettingConstants.ApplyAnalysisTemplateSetting      , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SpreadsheetOperationsSettingGuid,       SettingConstants.SpreadsheetOperationsSetting      , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.EditGraphAnnotationsSettingGuid,        SettingConstants.EditGraphAnnotationsSetting       , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.GenerateReportsSettingGuid,             SettingConstants.GenerateReportsSetting            , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.GenerateReportFromTemplateSettingGuid,  SettingConstants.GenerateReportFromTemplateSetting , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanCreateGeometriesSettingGuid,         SettingConstants.CanCreateGeometriesSetting        , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.FileSaveAsSettingGuid,                  SettingConstants.FileSaveAsSetting                 , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.FileModifyExperimentParamsSettingGuid,  SettingConstants.FileModifyExperimentParamsSetting , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.AccessMethodViewSettingGuid,            SettingConstants.AccessMethodViewSetting           , true  , true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ModifyRheoguideSettingGuid,             SettingConstants.ModifyRheoguideSetting            , true  , true ),
            };
        }

        /// <summary>
        /// Permissions for the Administrator group: all 24 entries pass true for both the third and
        /// fourth arguments. This is the only builder where CanUserEnableDisableGuardian,
        /// CanUserModifyUsersSettings and SetFilePathInExperimentForm are true, since both other
        /// groups pass false for them. It keeps the same entry order as the Basic and Standard
        /// builders.
        /// </summary>
        private static List<IGuardianSetting> GetAdminSettings()
        {
            return new List<IGuardianSetting>()
            {
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanUserEnableDisableGuardianGuid,      SettingConstants.CanUserEnableDisableGuardian    , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanUserModifyUsersSettingsGuid,        SettingConstants.CanUserModifyUsersSettings      , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.UpdateFirmwareSettingGuid,             SettingConstants.UpdateFirmwareSetting           , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CalibrateInstrumentSettingGuid,         SettingConstants.CalibrateInstrumentSetting      , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.InstrumentOptionsAvailableSettingGuid,  SettingConstants.InstrumentOptionsAvailableSetting , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetDefaultPathInOptionsSettingGuid,     SettingConstants.SetDefaultPathInOptionsSetting    , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetFilePathInExperimentFormSettingGuid, SettingConstants.SetFilePathInExperimentFormSetting, true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SetTemplateInExperimentFormSettingGuid, SettingConstants.SetTemplateInExperimentFormSetting, true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.Modify_SaveProceduresSettingGuid,       SettingConstants.Modify_SaveProceduresSetting      , true, true ),       
                InterfaceToClassFactory.CreateSetting(SettingConstants.ExecuteGuidedMethodsSettingGuid,        SettingConstants.ExecuteGuidedMethodsSetting       , true, true ),                
                InterfaceToClassFactory.CreateSetting(SettingConstants.CopyProcedureFromDataFileSettingGuid,   SettingConstants.CopyProcedureFromDataFileSetting  , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ExecuteExperimentsSettingGuid,          SettingConstants.ExecuteExperimentsSetting         , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ModifyRunningMethodSettingGuid,         SettingConstants.ModifyRunningMethodSetting        , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.AnalyzeDataSettingGuid,                 SettingConstants.AnalyzeDataSetting                , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ApplyAnalysisTemplateSettingGuid,       SettingConstants.ApplyAnalysisTemplateSetting      , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.SpreadsheetOperationsSettingGuid,       SettingConstants.SpreadsheetOperationsSetting      , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.EditGraphAnnotationsSettingGuid,        SettingConstants.EditGraphAnnotationsSetting       , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.GenerateReportsSettingGuid,             SettingConstants.GenerateReportsSetting            , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.GenerateReportFromTemplateSettingGuid,  SettingConstants.GenerateReportFromTemplateSetting , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.CanCreateGeometriesSettingGuid,         SettingConstants.CanCreateGeometriesSetting        , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.FileSaveAsSettingGuid,                  SettingConstants.FileSaveAsSetting                 , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.FileModifyExperimentParamsSettingGuid,  SettingConstants.FileModifyExperimentParamsSetting , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.AccessMethodViewSettingGuid,            SettingConstants.AccessMethodViewSetting           , true, true ),
                InterfaceToClassFactory.CreateSetting(SettingConstants.ModifyRheoguideSettingGuid,             SettingConstants.ModifyRheoguideSetting            , true, true ),
            };
        }

        /// <summary>
        /// Unlike the other public members, this is a static field rather than a computed property,
        /// so it holds one shared value. An assignment to it from anywhere changes what every later
        /// reader sees, and it is not reset to the literal on each read.
        /// </summary>
        public static string settingsFilePath = "TAService";
    }
}
