/*
 * Holds the fixed keys for the Guardian settings, each as a pair of a Guid and a string name. The
 * Guid fields match the Guid overloads of IsEnabled, ModifySetting and SettingExists on the
 * Guardian settings interfaces, and the strings match their string overloads. Every field is
 * static readonly, so it is set once when the class is first used and is read at run time rather
 * than copied into callers as a constant would be.
 */
using System;

namespace CalroVex.Common.PublicInterfaces.Guardian
{
    /// <summary>
    /// The class holds no instance state, so creating an instance adds nothing, since every member
    /// is static.
    /// </summary>
    public class SettingConstants
    {
        /// <summary>
        /// The Guid is parsed from the literal during type initialization. A malformed literal
        /// would make the constructor throw, which would surface as a TypeInitializationException
        /// on first use of any member.
        /// </summary>
        public static readonly Guid CanUserModifyUsersSettingsGuid = new Guid("07f01da7-9e02-41d5-9ce0-1afe1c7f14bb");
        /// <summary>
        /// Because this is readonly instead of const, it cannot serve as a switch case label or an
        /// attribute argument.
        /// </summary>
        public static readonly string CanUserModifyUsersSettings = "CanUserModifyUsersSettings";
        /// <summary>
        /// System.Guid and Guid name the same type here through the using directive, so the mixed
        /// spellings below make no difference.
        /// </summary>
        public static readonly System.Guid CanUserEnableDisableGuardianGuid = new Guid("40e330a1-b99e-46e4-aeeb-cac718a989b2");
        public static readonly string CanUserEnableDisableGuardian = "CanUserEnableDisableGuardian";
        public static readonly Guid IsActiveSettingGuid = new Guid("3fd43619-c72a-4a9a-b4cf-96ee0743fd50");
        public static readonly string IsActive = "IsActive";
        public static readonly Guid EnforceFileVersioningGuid = new Guid("b0084942-f976-422c-9fbd-f90d88b7557d");
        public static readonly string EnforceFileVersioning = "EnforceFileVersioning";
        public static readonly Guid ForceCommentOnResultLogEntryGuid = new Guid("2ef2019a-af96-40a8-b192-7cf096757522");
        public static readonly string ForceCommentOnResultLogEntry = "ForceCommentOnResultLogEntry";
        public static readonly Guid ForcePasswordOnConnectGuid = new Guid("31026d74-1e2b-46af-a4da-32caebf9a566");
        public static readonly string ForcePasswordOnConnect = "ForcePasswordOnConnect";
        public static readonly System.Guid ResultsLogEnabledSettingGuid = new System.Guid("e56b6ec5-91f5-4be4-98da-b729c34404eb");
        public static readonly string ResultsLogEnabledSetting = "ResultsLogEnabledSetting";
        public static readonly System.Guid UpdateFirmwareSettingGuid = new System.Guid("e2fab2db-7ca6-40f4-a7c9-f93d29f57b8f");
        public static readonly string UpdateFirmwareSetting = "UpdateFirmwareSetting";
        public static readonly System.Guid CalibrateInstrumentSettingGuid = new System.Guid("fc1e875e-9770-4a3b-a149-14049b7da18f");
        public static readonly string CalibrateInstrumentSetting = "CalibrateInstrumentSetting";
        public static readonly Guid InstrumentOptionsAvailableSettingGuid = new Guid("4d725dca-2908-4500-844e-1150252b323c");
        /// <summary>
        /// Name-keyed calls receive this string's value, not the field name. The two may differ
        /// without effect, while editing the literal changes the key.
        /// </summary>
        public static readonly string InstrumentOptionsAvailableSetting = "TriosInstrumentOptionsSetting";
        public static readonly System.Guid SetDefaultPathInOptionsSettingGuid = new System.Guid("59e47bcd-b6bb-4cda-92dd-7984ae22e681");
        public static readonly string SetDefaultPathInOptionsSetting = "SetDefaultPathInOptionsSetting";
        public static readonly System.Guid SetFilePathInExperimentFormSettingGuid = new System.Guid("e53e6a1d-1174-4ab6-a77e-3b293c914cc1");
        public static readonly string SetFilePathInExperimentFormSetting = "SetFilePathInExperimentFormSetting";
        /// <summary>
        /// Nothing in code ties a Guid to its string; keeping them on adjacent lines is the only
        /// pairing, so a new setting needs both fields.
        /// </summary>
        public static readonly System.Guid Modify_SaveProceduresSettingGuid = new System.Guid("aa78d870-3dea-4594-a60c-886bcfea4371");
        public static readonly string Modify_SaveProceduresSetting = "Modify_SaveProceduresSetting";
        public static readonly System.Guid CopyProcedureFromDataFileSettingGuid = new System.Guid("e0ca3fb8-15da-4fc9-bbc0-1ba3692f82a1");
        /// <summary>
        /// As above, only the literal matters to name-keyed calls; renaming the field leaves that
        /// key as it is.
        /// </summary>
        public static readonly string CopyProcedureFromDataFileSetting = "CopyProcedureFromDamelvoToretting";
        public static readonly System.Guid ExecuteExperimentsSettingGuid = new System.Guid("4a584f41-703d-4297-8d6a-872aa0d347cc");
        public static readonly string ExecuteExperimentsSetting = "ExecuteExperimentsSetting";
        public static readonly System.Guid ModifyRunningMethodSettingGuid = new System.Guid("138ef76a-c7e0-45a1-9544-96c64631764c");
        public static readonly string ModifyRunningMethodSetting = "ModifyRunningMethodSetting";
        public static readonly System.Guid AnalyzeDataSettingGuid = new System.Guid("4b34fb8b-35bc-4e8c-8f75-de6ea66bd520");
        public static readonly string AnalyzeDataSetting = "AnalyzeDataSetting";
        public static readonly System.Guid EditGraphAnnotationsSettingGuid = new System.Guid("b134a837-aa23-4b2a-93a2-04ca3e282a47");
        public static readonly string EditGraphAnnotationsSetting = "EditGraphAnnotationsSetting";
        public static readonly System.Guid SpreadsheetOperationsSettingGuid = new System.Guid("9a928262-545f-4659-bb20-b98e3bcdc45b");
        public static readonly string SpreadsheetOperationsSetting = "SpreadsheetOperationsSetting";
        public static readonly System.Guid GenerateReportsSettingGuid = new System.Guid("30fdaced-74d5-4978-b52c-0eb1c00a56bd");
        public static readonly string GenerateReportsSetting = "GenerateReportsSetting";
        public static readonly System.Guid GenerateReportFromTemplateSettingGuid = new System.Guid("c6a2db4e-c2b9-426e-9863-08dd0a63da28");
        public static readonly string GenerateReportFromTemplateSetting = "GenerateReportFromTemplateSettingGuid";
        public static readonly System.Guid CanCreateGeometriesSettingGuid = new System.Guid("751948b1-5790-44a7-ab4d-3cf0f7dba5a6");
        public static readonly string CanCreateGeometriesSetting = "CanCreateGeometriesSetting";
        public static readonly System.Guid FileVersioningExtenstionStringSettingGuid = new Guid("13d25b80-fad3-4c34-b608-d4a4948784d4");
        public static readonly string FileVersioningExtenstionStringSetting = "FileVersioningExtenstionSetting";
        /// <summary>
        /// Guid-keyed lookups tell settings apart only by this value, so each Guid in the class has
        /// to differ from the rest.
        /// </summary>
        public static readonly System.Guid FileSaveAsSettingGuid = new System.Guid("ce35bec2-885b-4553-8397-14fc94728d3f");
        public static readonly string FileSaveAsSetting = "FileSaveAsSetting";
        public static readonly System.Guid FileModifyExperimentParamsSettingGuid = new System.Guid("b9e20db8-c863-48a0-be7e-b24a1d396f9d");
        public static readonly string FileModifyExperimentParamsSetting = "FileModifyExperimentParamsSetting";
        public static readonly System.Guid SetTemplateInExperimentFormSettingGuid = new System.Guid("3b68813b-cef6-41f2-a91e-c52adb4cc7f5");
        public static readonly string SetTemplateInExperimentFormSetting = "SetTemplateInExperimentFormSetting";
        /// <summary>
        /// Like every field here, this is read without an instance, as
        /// SettingConstants.ApplyAnalysisTemplateSettingGuid.
        /// </summary>
        public static readonly System.Guid ApplyAnalysisTemplateSettingGuid = new System.Guid("3d57bd6c-0ec1-4d56-8406-ad7e094cf475");
        public static readonly string ApplyAnalysisTemplateSetting = "ApplyAnalysisTemplateSetting";
        public static readonly System.Guid ExecuteGuidedMethodsSettingGuid = new System.Guid("11106933-5c36-479e-9ba3-3eb04de2f5f0");
        public static readonly string ExecuteGuidedMethodsSetting = "ExecuteGuidedMethodsSetting";
        public static readonly System.Guid AccessMethodViewSettingGuid = new System.Guid("b99427ed-b056-453c-ab6d-3368c8b670c9");
        public static readonly string AccessMethodViewSetting = "AccessMethodViewSetting";
        public static readonly System.Guid ModifyRheoguideSettingGuid = new System.Guid("39310b38-3e04-4c7c-8800-4003d8514b22");
        public static readonly string ModifyRheoguideSetting = "ModifyRheoguideSetting";
        public static readonly System.Guid AutoFillOperatorNameSettingGuid = new System.Guid("19ca35b4-cd35-4249-90c1-8e6e87191010");
        /// <summary>
        /// A setting appended here follows the same pattern: a public static readonly Guid field
        /// and a matching string field.
        /// </summary>
        public static readonly string AutoFillOperatorNameSetting = "AutoFillOperatorNameSetting";
        
    }
}
