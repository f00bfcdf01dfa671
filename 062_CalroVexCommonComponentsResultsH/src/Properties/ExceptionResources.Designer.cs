namespace CalroVex.CommonComponents.ResultsHandler.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ExceptionResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExceptionResources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalroVex.Common.ResultsHandler.Properties.ExceptionResources", typeof(ExceptionResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AttemptToAccessWrongFilter {
            get {
                return ResourceManager.GetString("AttemptToAccessWrongFilter", resourceCulture);
            }
        }
        
        internal static string AttemptToAddToResultsValue {
            get {
                return ResourceManager.GetString("AttemptToAddToResultsValue", resourceCulture);
            }
        }
        
        internal static string BadGetUndefinedValue {
            get {
                return ResourceManager.GetString("BadGetUndefinedValue", resourceCulture);
            }
        }
        
        internal static string BadResultsMatrixSubsetFlagsBehaviour {
            get {
                return ResourceManager.GetString("BadResultsMatrixSubsetFlagsBehaviour", resourceCulture);
            }
        }
        
        internal static string BadSortOrder {
            get {
                return ResourceManager.GetString("BadSortOrder", resourceCulture);
            }
        }
        
        internal static string BadStorageType {
            get {
                return ResourceManager.GetString("BadStorageType", resourceCulture);
            }
        }
        
        internal static string CalculatorNotPresent {
            get {
                return ResourceManager.GetString("CalculatorNotPresent", resourceCulture);
            }
        }
        
        internal static string DuplicatePointNumberError {
            get {
                return ResourceManager.GetString("DuplicatePointNumberError", resourceCulture);
            }
        }
        
        internal static string GeneralInstrument_Name_Unknown_Instrument {
            get {
                return ResourceManager.GetString("GeneralInstrument_Name_Unknown_Instrument", resourceCulture);
            }
        }
        
        internal static string LimitsPool_CheckLockConsistency_ {
            get {
                return ResourceManager.GetString("LimitsPool_CheckLockConsistency_", resourceCulture);
            }
        }
        
        internal static string LimitsPool_CheckLockConsistency_2 {
            get {
                return ResourceManager.GetString("LimitsPool_CheckLockConsistency_2", resourceCulture);
            }
        }
        
        internal static string LimitsPool_CheckValue_CheckValue__unsupported_ValueType {
            get {
                return ResourceManager.GetString("LimitsPool_CheckValue_CheckValue__unsupported_ValueType", resourceCulture);
            }
        }
        
        internal static string LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_ {
            get {
                return ResourceManager.GetString("LimitsPool_ObjectTypeId_The_method_or_operation_is_not_implemented_", resourceCulture);
            }
        }
        
        internal static string LimitsRecord_ObjectTypeId_The_method_or_operation_is_not_implemented_ {
            get {
                return ResourceManager.GetString("LimitsRecord_ObjectTypeId_The_method_or_operation_is_not_implemented_", resourceCulture);
            }
        }
        
        internal static string LockTimeOut {
            get {
                return ResourceManager.GetString("LockTimeOut", resourceCulture);
            }
        }
        
        internal static string MismatchedOwningResultsFile {
            get {
                return ResourceManager.GetString("MismatchedOwningResultsFile", resourceCulture);
            }
        }
        
        internal static string NoDecorator {
            get {
                return ResourceManager.GetString("NoDecorator", resourceCulture);
            }
        }
        
        internal static string NoOriginalDataToRestore {
            get {
                return ResourceManager.GetString("NoOriginalDataToRestore", resourceCulture);
            }
        }
        
        internal static string NotAppropriateForSpecificType {
            get {
                return ResourceManager.GetString("NotAppropriateForSpecificType", resourceCulture);
            }
        }
        
        internal static string Options_CheckLockConsistency_ {
            get {
                return ResourceManager.GetString("Options_CheckLockConsistency_", resourceCulture);
            }
        }
        
        internal static string Options_CheckLockConsistency_2 {
            get {
                return ResourceManager.GetString("Options_CheckLockConsistency_2", resourceCulture);
            }
        }
        
        internal static string OriginalDataAlreadySaved {
            get {
                return ResourceManager.GetString("OriginalDataAlreadySaved", resourceCulture);
            }
        }
        
        internal static string Procedure_ChangeStepDisabledState_Invalid_attempt_to_change_step__0__enable_state_ {
            get {
                return ResourceManager.GetString("Procedure_ChangeStepDisabledState_Invalid_attempt_to_change_step__0__enable_state_", resourceCulture);
            }
        }
        
        internal static string Procedure_CheckLockConsistency_ {
            get {
                return ResourceManager.GetString("Procedure_CheckLockConsistency_", resourceCulture);
            }
        }
        
        internal static string Procedure_CheckLockConsistency_2 {
            get {
                return ResourceManager.GetString("Procedure_CheckLockConsistency_2", resourceCulture);
            }
        }
        
        internal static string Procedure_MoveStepDown_Invalid_attempt_to_move_step__0__down_ {
            get {
                return ResourceManager.GetString("Procedure_MoveStepDown_Invalid_attempt_to_move_step__0__down_", resourceCulture);
            }
        }
        
        internal static string Procedure_MoveStepUp_Invalid_attempt_to_move_step__0__up_ {
            get {
                return ResourceManager.GetString("Procedure_MoveStepUp_Invalid_attempt_to_move_step__0__up_", resourceCulture);
            }
        }
        
        internal static string Procedure_Procedure_Procedure_notes {
            get {
                return ResourceManager.GetString("Procedure_Procedure_Procedure_notes", resourceCulture);
            }
        }
        
        internal static string ResultsFile_CheckLockConsistency_ {
            get {
                return ResourceManager.GetString("ResultsFile_CheckLockConsistency_", resourceCulture);
            }
        }
        
        internal static string ResultsFile_CheckLockConsistency_2 {
            get {
                return ResourceManager.GetString("ResultsFile_CheckLockConsistency_2", resourceCulture);
            }
        }
        
        internal static string ResultsLog_ToString_Results_log_with__0__items_ {
            get {
                return ResourceManager.GetString("ResultsLog_ToString_Results_log_with__0__items_", resourceCulture);
            }
        }
        
        internal static string ResultsLogItem_ToString_ {
            get {
                return ResourceManager.GetString("ResultsLogItem_ToString_", resourceCulture);
            }
        }
        
        internal static string ResultsMatrix_CheckLockConsistency_ {
            get {
                return ResourceManager.GetString("ResultsMatrix_CheckLockConsistency_", resourceCulture);
            }
        }
        
        internal static string ResultsMatrix_CheckLockConsistency_2 {
            get {
                return ResourceManager.GetString("ResultsMatrix_CheckLockConsistency_2", resourceCulture);
            }
        }
        
        internal static string ResultsZone_CheckLockConsistency_ {
            get {
                return ResourceManager.GetString("ResultsZone_CheckLockConsistency_", resourceCulture);
            }
        }
        
        internal static string ResultsZone_CheckLockConsistency_2 {
            get {
                return ResourceManager.GetString("ResultsZone_CheckLockConsistency_2", resourceCulture);
            }
        }
        
        internal static string Sample_CheckLockConsistency_ {
            get {
                return ResourceManager.GetString("Sample_CheckLockConsistency_", resourceCulture);
            }
        }
        
        internal static string Sample_CheckLockConsistency_2 {
            get {
                return ResourceManager.GetString("Sample_CheckLockConsistency_2", resourceCulture);
            }
        }
        
        internal static string TransactionAlreadyActive {
            get {
                return ResourceManager.GetString("TransactionAlreadyActive", resourceCulture);
            }
        }
        
        internal static string UnsupportedAttachmentType {
            get {
                return ResourceManager.GetString("UnsupportedAttachmentType", resourceCulture);
            }
        }
        
        internal static string VariableAlreadyPresent {
            get {
                return ResourceManager.GetString("VariableAlreadyPresent", resourceCulture);
            }
        }
        
        internal static string VariableNotPresent {
            get {
                return ResourceManager.GetString("VariableNotPresent", resourceCulture);
            }
        }
        
        internal static string XmlExportDatasetDataFromResults_DataTypeString_Differential_Scanning_Calorimetry {
            get {
                return ResourceManager.GetString("XmlExportDatasetDataFromResults_DataTypeString_Differential_Scanning_Calorimetry" +
                        "", resourceCulture);
            }
        }
        
        internal static string XmlExportDatasetDataFromResults_DataTypeString_Dynamic_Mechanical_Analysis {
            get {
                return ResourceManager.GetString("XmlExportDatasetDataFromResults_DataTypeString_Dynamic_Mechanical_Analysis", resourceCulture);
            }
        }
        
        internal static string XmlExportDatasetDataFromResults_DataTypeString_Rotational_Viscosimetry {
            get {
                return ResourceManager.GetString("XmlExportDatasetDataFromResults_DataTypeString_Rotational_Viscosimetry", resourceCulture);
            }
        }
        
        internal static string XmlExportDatasetDataFromResults_DataTypeString_Thermal_Gravimetric_Analysis {
            get {
                return ResourceManager.GetString("XmlExportDatasetDataFromResults_DataTypeString_Thermal_Gravimetric_Analysis", resourceCulture);
            }
        }
    }
}
