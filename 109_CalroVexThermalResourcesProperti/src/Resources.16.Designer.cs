namespace CalroVex.ThermalResources.Properties {
    using System;
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to The data format entered is incorrect and therefore the change cannot been sent to the instrument.
        ///.
        /// </summary>
        public static string TARpcDataLink_ValidateData_The_data_format_entered_is_incorrect_and_therefore_the_change_cannot_been_sent_to_the_instrument_ {
            get {
                return ResourceManager.GetString("TARpcDataLink_ValidateData_The_data_format_entered_is_incorrect_and_therefore_the_cha" +
                        "nge_cannot_been_sent_to_the_instrument_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No item was selected in the list view for drag and drop.
        ///.
        /// </summary>
        public static string TASegmentForm_IsDragItemFromSourceListView_No_item_was_selected_in_the_list_view_for_drag_and_drop {
            get {
                return ResourceManager.GetString("TASegmentForm_IsDragItemFromSourceListView_No_item_was_selected_in_the_list_view_for_" +
                        "drag_and_drop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sequences: {0}..
        ///.
        /// </summary>
        public static string TASequenceViewForm_CreateSequenceListItem_Sequences___0__ {
            get {
                return ResourceManager.GetString("TASequenceViewForm_CreateSequenceListItem_Sequences___0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to create a new sequence.
        ///.
        /// </summary>
        public static string TASequenceViewForm_fillDesignSequenceListView_Click_to_create_a_new_sequence {
            get {
                return ResourceManager.GetString("TASequenceViewForm_fillDesignSequenceListView_Click_to_create_a_new_sequence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The button &apos;{0}&apos; has not be handled..
        ///.
        /// </summary>
        public static string TASequenceViewForm_OnClickButton_The_button__0__has_not_be_handled {
            get {
                return ResourceManager.GetString("TASequenceViewForm_OnClickButton_The_button__0__has_not_be_handled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sequence name:
        ///Sequence ID:
        ///Sequence Comments:.
        /// </summary>
        public static string TASequenceViewForm_OnMouseHoverDot_ {
            get {
                return ResourceManager.GetString("TASequenceViewForm_OnMouseHoverDot_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unimplemented data type..
        ///.
        /// </summary>
        public static string TATableViewForm_fillACell_Unimplemented_data_type {
            get {
                return ResourceManager.GetString("TATableViewForm_fillACell_Unimplemented_data_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell data out of range.
        ///.
        /// </summary>
        public static string TATableViewForm_GetCellTipText_ {
            get {
                return ResourceManager.GetString("TATableViewForm_GetCellTipText_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comments.
        ///.
        /// </summary>
        public static string TATableViewForm_GetColumnText_Commnents {
            get {
                return ResourceManager.GetString("TATableViewForm_GetColumnText_Commnents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre Weight.
        ///.
        /// </summary>
        public static string TATableViewForm_GetColumnText_Pre_Weight {
            get {
                return ResourceManager.GetString("TATableViewForm_GetColumnText_Pre_Weight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Procedure Name.
        ///.
        /// </summary>
        public static string TATableViewForm_GetColumnText_Procedure_Name {
            get {
                return ResourceManager.GetString("TATableViewForm_GetColumnText_Procedure_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        ///.
        /// </summary>
        public static string TATableViewForm_GetColumnText_Project {
            get {
                return ResourceManager.GetString("TATableViewForm_GetColumnText_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The key &apos;{0}&apos; is not found in column lookup dictionary..
        ///.
        /// </summary>
        public static string TATableViewForm_GetColumnText_The_key___0___is_not_found_in_column_lookup_dictionary_ {
            get {
                return ResourceManager.GetString("TATableViewForm_GetColumnText_The_key___0___is_not_found_in_column_lookup_dictionary" +
                        "_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unrecognized instance name while getting value list items from instrument variable..
        ///.
        /// </summary>
        public static string TATableViewForm_GetNameInstanceFromColumnKey_Unrecognized_instance_name_while_getting_value_list_items_from_instrument_variable {
            get {
                return ResourceManager.GetString("TATableViewForm_GetNameInstanceFromColumnKey_Unrecognized_instance_name_while_getting_" +
                        "value_list_items_from_instrument_variable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unimplmented data type..
        ///.
        /// </summary>
        public static string TATableViewForm_OnClearDataInColumn_Unimplmented_data_type {
            get {
                return ResourceManager.GetString("TATableViewForm_OnClearDataInColumn_Unimplmented_data_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On Listview drag and drop threw exception: 
        ///.
        /// </summary>
        public static string TATableViewForm_OnDragDrop_OnDragDrop_threw_exception__ {
            get {
                return ResourceManager.GetString("TATableViewForm_OnDragDrop_OnDragDrop_threw_exception__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On Listview drag over threw exception: 
        ///.
        /// </summary>
        public static string TATableViewForm_OnDragOver_OnDragOver_threw_exception_ {
            get {
                return ResourceManager.GetString("TATableViewForm_OnDragOver_OnDragOver_threw_exception_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The data type has not been implemented.
        ///.
        /// </summary>
        public static string TATableViewForm_OnTableCellValueChanging_The_data_type_has_not_been_implemented {
            get {
                return ResourceManager.GetString("TATableViewForm_OnTableCellValueChanging_The_data_type_has_not_been_implemented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The field type for the column has not been implemented.
        ///.
        /// </summary>
        public static string TATableViewForm_SetColumnFormat_The_field_type_for_the_column_has_not_been_implemented_ {
            get {
                return ResourceManager.GetString("TATableViewForm_SetColumnFormat_The_field_type_for_the_column_has_not_been_implemented" +
                        "_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column {0} and {1} are invalid, please assign the desired values to these columns..
        ///.
        /// </summary>
        public static string TATableViewForm_SetRowErrors__0___and__1_ {
            get {
                return ResourceManager.GetString("TATableViewForm_SetRowErrors__0___and__1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column {0} and {1} are invalid, please assign desirable values to these columns..
        ///.
        /// </summary>
        public static string TATableViewForm_SetRowErrors__0__and__1_ {
            get {
                return ResourceManager.GetString("TATableViewForm_SetRowErrors__0__and__1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The type of returned object from a method call is not recognized.
        ///.
        /// </summary>
        public static string TATableViewForm_ValidateCellData_The_type_of_returned_object_from_a_method_call_is_not_recognized {
            get {
                return ResourceManager.GetString("TATableViewForm_ValidateCellData_The_type_of_returned_object_from_a_method_call_is_no" +
                        "t_recognized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot de-serialize the XML string to {0} typed object: 
        ///{1} .
        /// </summary>
        public static string TAXmlRpcSerializer_ExpDeSerialize_Cannot_de_serialize_the_XML_string_to__0__typed_object___1_ {
            get {
                return ResourceManager.GetString("TAXmlRpcSerializer_ExpDeSerialize_Cannot_de_serialize_the_XML_string_to__0__typed_obj" +
                        "ect___1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic Signals.
        ///.
        /// </summary>
        public static string TBasicSignalList {
            get {
                return ResourceManager.GetString("TBasicSignalList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temp.
        ///.
        /// </summary>
        public static string Temp {
            get {
                return ResourceManager.GetString("Temp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Calibration.
        ///.
        /// </summary>
        public static string TempCalibration {
            get {
                return ResourceManager.GetString("TempCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Heating rates for the temperature calibration set do not match..
        ///.
        /// </summary>
        public static string TempCalSet_HeatRateMismatch {
            get {
                return ResourceManager.GetString("TempCalSet_HeatRateMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument IDs for the temperature calibration set do not match..
        ///.
        /// </summary>
        public static string TempCalSet_InstrumentMismatch {
            get {
                return ResourceManager.GetString("TempCalSet_InstrumentMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One (or more) of the temperature calibration set is incomplete..
        ///.
        /// </summary>
        public static string TempCalSet_MissingRecords {
            get {
                return ResourceManager.GetString("TempCalSet_MissingRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No temperature calibration available in the results..
        ///.
        /// </summary>
        public static string TempCalSet_NovalidSet {
            get {
                return ResourceManager.GetString("TempCalSet_NovalidSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to T-zero temperatures for the temperature calibration set do not match..
        ///.
        /// </summary>
        public static string TempCalSet_TZeroMismatch {
            get {
                return ResourceManager.GetString("TempCalSet_TZeroMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        ///.
        /// </summary>
        public static string TempCalSetPanel_fillRowValues_Custom {
            get {
                return ResourceManager.GetString("TempCalSetPanel_fillRowValues_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go-To.
        ///.
        /// </summary>
        public static string TempCalSetPanel_fillRowValues_GoTo {
            get {
                return ResourceManager.GetString("TempCalSetPanel_fillRowValues_GoTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        ///.
        /// </summary>
        public static string TempCalSetPanelTGA_fillRowValues_Custom {
            get {
                return ResourceManager.GetString("TempCalSetPanelTGA_fillRowValues_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go-To.
        ///.
        /// </summary>
        public static string TempCalSetPanelTGA_fillRowValues_GoTo {
            get {
                return ResourceManager.GetString("TempCalSetPanelTGA_fillRowValues_GoTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temp_Cell_Constant.
        ///.
        /// </summary>
        public static string TempCellConstSetFactory_TempCellConstSetFactory_Temp_Cell_Constant {
            get {
                return ResourceManager.GetString("TempCellConstSetFactory_TempCellConstSetFactory_Temp_Cell_Constant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature.
        ///.
        /// </summary>
        public static string Temperature {
            get {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Amplitude.
        ///.
        /// </summary>
        public static string TemperatureAmplitude {
            get {
                return ResourceManager.GetString("TemperatureAmplitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3DCE9F0B-9B03-43b4-8E8B-7FACE558480A.
        ///.
        /// </summary>
        public static string TemperatureCalGUID {
            get {
                return ResourceManager.GetString("TemperatureCalGUID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Calibration.
        ///.
        /// </summary>
        public static string TemperatureCalibration {
            get {
                return ResourceManager.GetString("TemperatureCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Calibration.
        ///.
        /// </summary>
        public static string TemperatureCalibrationDescription {
            get {
                return ResourceManager.GetString("TemperatureCalibrationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature_Calibration.
        ///.
        /// </summary>
        public static string TemperatureCalibrationItemName {
            get {
                return ResourceManager.GetString("TemperatureCalibrationItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature calibration sent successfully..
        ///.
        /// </summary>
        public static string TemperatureCalibrationSentSuccessfully {
            get {
                return ResourceManager.GetString("TemperatureCalibrationSentSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Calibration Setup.
        ///.
        /// </summary>
        public static string TemperatureCalibrationSetup {
            get {
                return ResourceManager.GetString("TemperatureCalibrationSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Calibration Standards.
        ///.
        /// </summary>
        public static string TemperatureCalibrationStandards {
            get {
                return ResourceManager.GetString("TemperatureCalibrationStandards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Every table entry needs two values to be complete..
        ///.
        /// </summary>
        public static string TemperatureCalibrationTab_calibrateButton_Click_Every_table_entry_needs_two_values_to_be_complete {
            get {
                return ResourceManager.GetString("TemperatureCalibrationTab_calibrateButton_Click_Every_table_entry_needs_two_values_to_" +
                        "be_complete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This row in the table is not valid - there is only one value specified, you must have two.
        ///.
        /// </summary>
        public static string TemperatureCalibrationTab_calibrateButton_Click_This_row_in_the_table_is_not_valid__there_is_only_one_value_specified__you_must_have_two {
            get {
                return ResourceManager.GetString("TemperatureCalibrationTab_calibrateButton_Click_This_row_in_the_table_is_not_valid__t" +
                        "here_is_only_one_value_specified__you_must_have_two", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Calibration.
        ///.
        /// </summary>
        public static string TemperatureCalibrationTitle {
            get {
                return ResourceManager.GetString("TemperatureCalibrationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Calibration Transform.
        ///.
        /// </summary>
        public static string TemperatureCalibrationTransform {
            get {
                return ResourceManager.GetString("TemperatureCalibrationTransform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature_Calibration_Template.
        ///.
        /// </summary>
        public static string TemperatureCalTemplate {
            get {
                return ResourceManager.GetString("TemperatureCalTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature_Cell_Constant_Template.
        ///.
        /// </summary>
        public static string TemperatureCellConstantTemplate {
            get {
                return ResourceManager.GetString("TemperatureCellConstantTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature.
        ///.
        /// </summary>
        public static string TemperatureHeader {
            get {
                return ResourceManager.GetString("TemperatureHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Increment.
        ///.
        /// </summary>
        public static string TemperatureIncrement {
            get {
                return ResourceManager.GetString("TemperatureIncrement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Measurements.
        ///.
        /// </summary>
        public static string TemperatureMeasurements {
            get {
                return ResourceManager.GetString("TemperatureMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Over X.
        ///.
        /// </summary>
        public static string TemperatureOverX {
            get {
                return ResourceManager.GetString("TemperatureOverX", resourceCulture);
            }
        }

        public static string TemperaturePeriod {
            get {
                return ResourceManager.GetString("TemperaturePeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Ramp.
        ///.
        /// </summary>
        public static string TemperatureRamp {
            get {
                return ResourceManager.GetString("TemperatureRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isothermal/Ramp to Isothermal.
        ///.
        /// </summary>
        public static string IsothermalToRamp {
            get {
                return ResourceManager.GetString("IsothermalToRamp", resourceCulture);
            }
        }
        
        public static string IsothermalCoinCell {
            get {
                return ResourceManager.GetString("IsothermalCoinCell", resourceCulture);
            }
        }
        public static string RoomTemperature {
            get {
                return ResourceManager.GetString("RoomTemperature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event ON.
        ///.
        /// </summary>
        public static string EventOn {
            get {
                return ResourceManager.GetString("EventOn", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Temperature Range.
        ///.
        /// </summary>
        public static string TemperatureRange {
            get {
                return ResourceManager.GetString("TemperatureRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Table Entry.
        ///.
        /// </summary>
        public static string TemperatureTableEntry {
            get {
                return ResourceManager.GetString("TemperatureTableEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature - Table Entry.
        ///.
        /// </summary>
        public static string TemperatureTableHeader {
            get {
                return ResourceManager.GetString("TemperatureTableHeader", resourceCulture);
            }
        }

        public static string TemperatureVerification {
            get {
                return ResourceManager.GetString("TemperatureVerification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Change Force.
        ///.
        /// </summary>
        public static string TempForceRamp {
            get {
                return ResourceManager.GetString("TempForceRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature_KCell.
        ///.
        /// </summary>
        public static string TempKCell_CalName {
            get {
                return ResourceManager.GetString("TempKCell_CalName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum temperature will reduce because the maximum temperature for K-cell temperature calibration is out of support temperature range. Do you want to continue?.
        ///.
        /// </summary>
        public static string TempKCell_MaxExceedPrompt {
            get {
                return ResourceManager.GetString("TempKCell_MaxExceedPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to K-cell combination calibration.
        ///.
        /// </summary>
        public static string TempKCell_MaxExceedTitle {
            get {
                return ResourceManager.GetString("TempKCell_MaxExceedTitle", resourceCulture);
            }
        }

        public static string TempKCellCalFileNameTemplate {
            get {
                return ResourceManager.GetString("TempKCellCalFileNameTemplate", resourceCulture);
            }
        }

        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Files (*.txt)|*.txt|All files (*.*)|*.*.
        ///.
        /// </summary>
        public static string TemplateFileFilterString {
            get {
                return ResourceManager.GetString("TemplateFileFilterString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no &quot;{1}&quot; experiment file..
        ///.
        /// </summary>
        public static string TemplateFileNotFound {
            get {
                return ResourceManager.GetString("TemplateFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Smart Software cannot create your experiment because it does not find the template.\n\n Please re-install the software..
        ///.
        /// </summary>
        public static string TemplateNotAvailableError {
            get {
                return ResourceManager.GetString("TemplateNotAvailableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template not available.
        ///.
        /// </summary>
        public static string TemplateNotAvailableTitle {
            get {
                return ResourceManager.GetString("TemplateNotAvailableTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Templates.
        ///.
        /// </summary>
        public static string Templates {
            get {
                return ResourceManager.GetString("Templates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Less.
        ///.
        /// </summary>
        public static string TemplateShowLess {
            get {
                return ResourceManager.GetString("TemplateShowLess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show More.
        ///.
        /// </summary>
        public static string TemplateShowMore {
            get {
                return ResourceManager.GetString("TemplateShowMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data found for selected Temperature..
        ///.
        /// </summary>
        public static string TempMismatch {
            get {
                return ResourceManager.GetString("TempMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature_Offset.
        ///.
        /// </summary>
        public static string Tempoffset_CalName {
            get {
                return ResourceManager.GetString("Tempoffset_CalName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Done.
        ///.
        /// </summary>
        public static string Tempoffset_Commit {
            get {
                return ResourceManager.GetString("Tempoffset_Commit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Commit Temp_offset failed, .
        ///.
        /// </summary>
        public static string Tempoffset_CommitException {
            get {
                return ResourceManager.GetString("Tempoffset_CommitException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Commit Temp_offset failed, .
        ///.
        /// </summary>
        public static string Tempoffset_CommitFailed {
            get {
                return ResourceManager.GetString("Tempoffset_CommitFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Ramp.
        ///.
        /// </summary>
        public static string TempRamp {
            get {
                return ResourceManager.GetString("TempRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample temperature will increase at a specified rate from the beginning temperature to the ending temperature while data is captured.
        ///.
        /// </summary>
        public static string TempRampDescription {
            get {
                return ResourceManager.GetString("TempRampDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The sample temperature will increase at a specified rate from the starting temperature to the ending temperature while data is captured.
        ///.
        /// </summary>
        public static string TempRampRHDescription {
            get {
                return ResourceManager.GetString("TempRampRHDescription", resourceCulture);
            }
        }

        public static string TempStandards {
            get {
                return ResourceManager.GetString("TempStandards", resourceCulture);
            }
        }
 
        public static string TempStep {
            get {
                return ResourceManager.GetString("TempStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample temperature will increase at a specified rate from the beginning temperature to the ending temperature while data is captured..
        ///.
        /// </summary>
        public static string TempStepDescription {
            get {
                return ResourceManager.GetString("TempStepDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Strain Ramp.
        ///.
        /// </summary>
        public static string TempStrainRamp {
            get {
                return ResourceManager.GetString("TempStrainRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Stress Ramp.
        ///.
        /// </summary>
        public static string TempStressRamp {
            get {
                return ResourceManager.GetString("TempStressRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test.
        ///.
        /// </summary>
        public static string Test {
            get {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        ///.
        /// </summary>
        public static string testCustom {
            get {
                return ResourceManager.GetString("testCustom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Information.
        ///.
        /// </summary>
        public static string TestInfo {
            get {
                return ResourceManager.GetString("TestInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Name.
        ///.
        /// </summary>
        public static string TestName {
            get {
                return ResourceManager.GetString("TestName", resourceCulture);
            }
        }
        
        public static string TestTypeMismatch {
            get {
                return ResourceManager.GetString("TestTypeMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Xtype.
        ///.
        /// </summary>
        public static string TestType {
            get {
                return ResourceManager.GetString("TestType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The test type is not valid in dual sample mode.
        ///.
        /// </summary>
        public static string TestTypeNotValidInDualSampleMode {
            get {
                return ResourceManager.GetString("TestTypeNotValidInDualSampleMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        ///.
        /// </summary>
        public static System.Drawing.Bitmap text_binary {
            get {
                object obj = ResourceManager.GetObject("text_binary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        ///.
        /// </summary>
        public static System.Drawing.Bitmap text_code_colored {
            get {
                object obj = ResourceManager.GetObject("text_code_colored", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        ///.
        /// </summary>
        public static System.Drawing.Bitmap text_find {
            get {
                object obj = ResourceManager.GetObject("text_find", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        ///.
        /// </summary>
        public static System.Drawing.Bitmap text_ok {
            get {
                object obj = ResourceManager.GetObject("text_ok", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        ///.
        /// </summary>
        public static System.Drawing.Bitmap text_rich_colored {
            get {
                object obj = ResourceManager.GetObject("text_rich_colored", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Search.
        ///.
        /// </summary>
        public static string TextSearch {
            get {
                return ResourceManager.GetString("TextSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TGA.
        ///.
        /// </summary>
        public static string TGA {
            get {
                return ResourceManager.GetString("TGA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TGA Auto Weight Calibration.
        ///.
        /// </summary>
        public static string TGAAutoWeightCal {
            get {
                return ResourceManager.GetString("TGAAutoWeightCal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight Calibration.
        ///.
        /// </summary>
        public static string TGAAutoWeightCalDescription {
            get {
                return ResourceManager.GetString("TGAAutoWeightCalDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TGA_Auto_Weight_Calibration.
        ///.
        /// </summary>
        public static string TGAAutoWeightCalItemName {
            get {
                return ResourceManager.GetString("TGAAutoWeightCalItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight Calibration.
        ///.
        /// </summary>
        public static string TGAAutoWeightCalTitle {
            get {
                return ResourceManager.GetString("TGAAutoWeightCalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight Calibration Table - {0}.
        ///.
        /// </summary>
        public static string TGACalibrationTablePrinting {
            get {
                return ResourceManager.GetString("TGACalibrationTablePrinting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight Calibration Table - {0} [{1}].
        ///.
        /// </summary>
        public static string TGACalibrationTablePrintingNameSecondGas {
            get {
                return ResourceManager.GetString("TGACalibrationTablePrintingNameSecondGas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight Calibration ID: {0}
        ///Instrument ID: {1}.
        /// </summary>
        public static string TGACalInfoForm_fillContent__0____1__ {
            get {
                return ResourceManager.GetString("TGACalInfoForm_fillContent__0____1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight Calibration ID: {0} [{1}]
        ///Instrument ID: {2}.
        /// </summary>
        public static string TGACalInfoForm_fillContent__0____1___2__ {
            get {
                return ResourceManager.GetString("TGACalInfoForm_fillContent__0____1___2__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No such calibration object in initializePanels function..
        ///.
        /// </summary>
        public static string TGACalInfoForm_initializePanels_No_such_calibration_object_in_initializePanels_function_ {
            get {
                return ResourceManager.GetString("TGACalInfoForm_initializePanels_No_such_calibration_object_in_initializePanels_funct" +
                        "ion_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conversion Level.
        ///.
        /// </summary>
        public static string TGAConversionLevelTemplate {
            get {
                return ResourceManager.GetString("TGAConversionLevelTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conversion Range.
        ///.
        /// </summary>
        public static string TGAConversionRangeTemplate {
            get {
                return ResourceManager.GetString("TGAConversionRangeTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        ///.
        /// </summary>
        public static string TGAGeneral {
            get {
                return ResourceManager.GetString("TGAGeneral", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unimplemented data type..
        ///.
        /// </summary>
        public static string TGAGeneralForm_HookupStatusValueChangedEvent_Unimplemented_data_type {
            get {
                return ResourceManager.GetString("TGAGeneralForm_HookupStatusValueChangedEvent_Unimplemented_data_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        ///.
        /// </summary>
        public static string TGAInformationOptionsTitle {
            get {
                return ResourceManager.GetString("TGAInformationOptionsTitle", resourceCulture);
            }
        }

        public static string TGAInstrument_StatusBarAdditions_Ready_ {
            get {
                return ResourceManager.GetString("TGAInstrument_StatusBarAdditions_Ready_", resourceCulture);
            }
        }

        public static string TGAInstrument_CreateInstrumentObject_Failed_to_create_the_sequence_view {
            get {
                return ResourceManager.GetString("TGAInstrument_CreateInstrumentObject_Failed_to_create_the_sequence_view", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Instrument accessor could not be found..
        ///.
        /// </summary>
        public static string TGAInstrument_CreateInstrumentObject_Instrument_accessor_could_not_be_found_ {
            get {
                return ResourceManager.GetString("TGAInstrument_CreateInstrumentObject_Instrument_accessor_could_not_be_found_", resourceCulture);
            }
        }

        public static string TGAInstrument_GetObjectProperty_object_is_not_the_type_as_specified_ {
            get {
                return ResourceManager.GetString("TGAInstrument_GetObjectProperty_object_is_not_the_type_as_specified_", resourceCulture);
            }
        }

        public static string TGAInstrument_GetPanes_The_type_of_instance_is_not_for_a_thermal_instrument_ {
            get {
                return ResourceManager.GetString("TGAInstrument_GetPanes_The_type_of_instance_is_not_for_a_thermal_instrument_", resourceCulture);
            }
        }

        public static string TGAInstrument_HookupStatusValueChangedEvent_Unimplemented_data_type_encounted {
            get {
                return ResourceManager.GetString("TGAInstrument_HookupStatusValueChangedEvent_Unimplemented_data_type_encounted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manual Weight Calibration.
        ///.
        /// </summary>
        public static string TGAManualWeightCalTitle {
            get {
                return ResourceManager.GetString("TGAManualWeightCalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autosampler.
        ///.
        /// </summary>
        public static string TGAOptionAutoSampler {
            get {
                return ResourceManager.GetString("TGAOptionAutoSampler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autosampler moves a sealed sample pan loaded on a sample tray from a lid drop zone to the sample focus zone..
        ///.
        /// </summary>
        public static string TGAOptionAutoSamplerText {
            get {
                return ResourceManager.GetString("TGAOptionAutoSamplerText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standards.
        ///.
        /// </summary>
        public static string TGAOptionInformation {
            get {
                return ResourceManager.GetString("TGAOptionInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lists weight and temperature standards, as well as compensation file details..
        ///.
        /// </summary>
        public static string TGAOptionInformationText {
            get {
                return ResourceManager.GetString("TGAOptionInformationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MFC purge.
        ///.
        /// </summary>
        public static string TGAOptionMFCPurge {
            get {
                return ResourceManager.GetString("TGAOptionMFCPurge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temporary change of the process gas flow by the mass flow controller (MFC) to a purge gas flow. Usually done before the furnace is raised..
        ///.
        /// </summary>
        public static string TGAOptionMFCPurgeText {
            get {
                return ResourceManager.GetString("TGAOptionMFCPurgeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        ///.
        /// </summary>
        public static string TGAOptionsTitle {
            get {
                return ResourceManager.GetString("TGAOptionsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TGA.
        ///.
        /// </summary>
        public static string TGAOptionTGA {
            get {
                return ResourceManager.GetString("TGAOptionTGA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initializes sampler mass and furnace position before an experiment begins..
        ///.
        /// </summary>
        public static string TGAOptionTGAText {
            get {
                return ResourceManager.GetString("TGAOptionTGAText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preweight.
        ///.
        /// </summary>
        public static string TGAPreweighDescription {
            get {
                return ResourceManager.GetString("TGAPreweighDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TGA_Preweigh.
        ///.
        /// </summary>
        public static string TGAPreweighItemName {
            get {
                return ResourceManager.GetString("TGAPreweighItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preweigh.
        ///.
        /// </summary>
        public static string TGAPreweighTitle {
            get {
                return ResourceManager.GetString("TGAPreweighTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight calibration table {0}.
        ///.
        /// </summary>
        public static string TGAPrintInformationTemplate {
            get {
                return ResourceManager.GetString("TGAPrintInformationTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standards.
        ///.
        /// </summary>
        public static string TGAStandardsInformation {
            get {
                return ResourceManager.GetString("TGAStandardsInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standards.
        ///.
        /// </summary>
        public static string TGAStandardsTitle {
            get {
                return ResourceManager.GetString("TGAStandardsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight.
        ///.
        /// </summary>
        public static string TGATareDescription {
            get {
                return ResourceManager.GetString("TGATareDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TGA_Tare.
        ///.
        /// </summary>
        public static string TGATareItemName {
            get {
                return ResourceManager.GetString("TGATareItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tare.
        ///.
        /// </summary>
        public static string TGATareTitle {
            get {
                return ResourceManager.GetString("TGATareTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Goto the document link of the standards..
        ///.
        /// </summary>
        public static string TGATempCal_GotoDocument {
            get {
                return ResourceManager.GetString("TGATempCal_GotoDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Various.
        ///.
        /// </summary>
        public static string TGATempCalSetFactory_fillResults_Various {
            get {
                return ResourceManager.GetString("TGATempCalSetFactory_fillResults_Various", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        ///.
        /// </summary>
        public static System.Drawing.Bitmap TgaTray48x48 {
            get {
                object obj = ResourceManager.GetObject("TgaTray48x48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Location.
        ///.
        /// </summary>
        public static string TGAUnknownLocation {
            get {
                return ResourceManager.GetString("TGAUnknownLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TGA Version: {0} And Installation file creation date: {1}.
        ///.
        /// </summary>
        public static string TGAVersionTableEntry {
            get {
                return ResourceManager.GetString("TGAVersionTableEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample Mass.
        ///.
        /// </summary>
        public static string TGAWeight {
            get {
                return ResourceManager.GetString("TGAWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight calibration.
        ///.
        /// </summary>
        public static string TGAWeightCalDescription {
            get {
                return ResourceManager.GetString("TGAWeightCalDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight_Calibration.
        ///.
        /// </summary>
        public static string TGAWeightCalItemName {
            get {
                return ResourceManager.GetString("TGAWeightCalItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight Calibration.
        ///.
        /// </summary>
        public static string TGAWeightCalTitle {
            get {
                return ResourceManager.GetString("TGAWeightCalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The backup log file is not found in the instrument.
        ///.
        /// </summary>
        public static string TheBackupLogFileNotFound {
            get {
                return ResourceManager.GetString("TheBackupLogFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an error sending the license to the instrument..
        ///.
        /// </summary>
        public static string ThereWasAnErrorSendingTheLicenseToTheInstrument {
            get {
                return ResourceManager.GetString("ThereWasAnErrorSendingTheLicenseToTheInstrument", resourceCulture);
            }
        }

        public static string ThermalExperimentDoc_ThermalExperimentDoc_LoadProgressChanged_The_method_or_operation_is_not_implemented_ {
            get {
                return ResourceManager.GetString("ThermalExperimentDoc_ThermalExperimentDoc_LoadProgressChanged_The_method_or_operation" +
                        "_is_not_implemented_", resourceCulture);
            }
        }

        public static string ThermalInstrument_CanbeTransformedFromFilesInHistoryView_The_transformation_type_is_not_implemented_ {
            get {
                return ResourceManager.GetString("ThermalInstrument_CanbeTransformedFromFilesInHistoryView_The_transformation_type_is_no" +
                        "t_implemented_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t Know!?.
        ///.
        /// </summary>
        public static string ThermalInstrument_Location_Unknown_Location {
            get {
                return ResourceManager.GetString("ThermalInstrument_Location_Unknown_Location", resourceCulture);
            }
        }

        public static string ThermalProperties_SoftwareVersions_Bootscript {
            get {
                return ResourceManager.GetString("ThermalProperties_SoftwareVersions_Bootscript", resourceCulture);
            }
        }

        public static string ThermalProperties_SoftwareVersions_Common_Cabinet {
            get {
                return ResourceManager.GetString("ThermalProperties_SoftwareVersions_Common_Cabinet", resourceCulture);
            }
        }

        public static string ThermalProperties_SoftwareVersions_Error_getting_Versions__ {
            get {
                return ResourceManager.GetString("ThermalProperties_SoftwareVersions_Error_getting_Versions__", resourceCulture);
            }
        }

        public static string ThermalProperties_SoftwareVersions_Instrument {
            get {
                return ResourceManager.GetString("ThermalProperties_SoftwareVersions_Instrument", resourceCulture);
            }
        }

        public static string ThermalProperties_SoftwareVersions_USB_server {
            get {
                return ResourceManager.GetString("ThermalProperties_SoftwareVersions_USB_server", resourceCulture);
            }
        }

        public static string SyteRobleTab_SyteRobleTab_The_view_type__0__has_not_been_implemented_ {
            get {
                return ResourceManager.GetString("SyteRobleTab_SyteRobleTab_The_view_type__0__has_not_been_implemented_", resourceCulture);
            }
        }

        public static string ThermalUndoRedoCommand_Execute_The_method_or_operation_is_not_implemented_ {
            get {
                return ResourceManager.GetString("ThermalUndoRedoCommand_Execute_The_method_or_operation_is_not_implemented_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unobtainium.
        ///.
        /// </summary>
        public static string ThermalViewSettingsBase_FillCalDetails_Unobtainium {
            get {
                return ResourceManager.GetString("ThermalViewSettingsBase_FillCalDetails_Unobtainium", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thermocouple Serial Number.
        ///.
        /// </summary>
        public static string ThermocoupleSerialNumber {
            get {
                return ResourceManager.GetString("ThermocoupleSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thermocouple Type.
        ///.
        /// </summary>
        public static string ThermocoupleType {
            get {
                return ResourceManager.GetString("ThermocoupleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thermocouple Type Changed.
        ///.
        /// </summary>
        public static string ThermocoupleTypeChanged {
            get {
                return ResourceManager.GetString("ThermocoupleTypeChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thickness.
        ///.
        /// </summary>
        public static string Thickness {
            get {
                return ResourceManager.GetString("Thickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Month .
        ///.
        /// </summary>
        public static string ThisMonth {
            get {
                return ResourceManager.GetString("ThisMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Week .
        ///.
        /// </summary>
        public static string ThisWeek {
            get {
                return ResourceManager.GetString("ThisWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        ///.
        /// </summary>
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to times.
        ///.
        /// </summary>
        public static string times {
            get {
                return ResourceManager.GetString("times", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        ///.
        /// </summary>
        public static System.Drawing.Bitmap TimeSlot {
            get {
                object obj = ResourceManager.GetObject("TimeSlot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tin.
        ///.
        /// </summary>
        public static string Tin {
            get {
                return ResourceManager.GetString("Tin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument Mode.
        ///.
        /// </summary>
        public static string TInstrumentMode {
            get {
                return ResourceManager.GetString("TInstrumentMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TMA Compliance Calibration process failed, however a new compliance has been determined: 
        ///{0}.
        /// </summary>
        public static string TMAComplianceCalFailed {
            get {
                return ResourceManager.GetString("TMAComplianceCalFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result: {0}
        ///RMS: {1}
        ///Probe Temp: {2}
        ///Sample Temp: {3}.
        /// </summary>
        public static string TMAComplianceCalSuccess {
            get {
                return ResourceManager.GetString("TMAComplianceCalSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This instrument has never be calibrated for compliance, so will not be used during measurement..
        ///.
        /// </summary>
        public static string TMAComplianceCalWithoutForceCal {
            get {
                return ResourceManager.GetString("TMAComplianceCalWithoutForceCal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The TMA compliance cal requires that Probe calibration is valid, so the compliance cal can not be performed..
        ///.
        /// </summary>
        public static string TMAComplianceCalWithoutProbeCal {
            get {
                return ResourceManager.GetString("TMAComplianceCalWithoutProbeCal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TMA.
        ///Temperature Range = {0} to {1} 
        ///.
        /// </summary>
        public static string TmaDynamicTempRamp {
            get {
                return ResourceManager.GetString("TmaDynamicTempRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your TMA Force Calibration (Optional) was successful. The TMA will use these results and perform a compliance adjusted measurement. 
        ///.
        /// </summary>
        public static string TMAForceCalSuccess {
            get {
                return ResourceManager.GetString("TMAForceCalSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The TMA 1st order measurement failed to acquire data due to failure of the probe to expand/contract according to the shift expected from the compensation file. The issue, likely due to a bad link/standard compensation file, must be corrected (this may result in a new try of the link or verification of the glass transition temperature) to acquire and analyze data..
        ///.
        /// </summary>
        public static string TMAMeasureFailWithoutProbeZero {
            get {
                return ResourceManager.GetString("TMAMeasureFailWithoutProbeZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TMAModulate.
        ///Temperature Range = {0} to {1} 
        ///.
        /// </summary>
        public static string TmaModulateTempRamp {
            get {
                return ResourceManager.GetString("TmaModulateTempRamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The TMA Phase Calibration process failed, however a new phase has been determined: .
        ///.
        /// </summary>
        public static string TMAPhaseCalFailed {
            get {
                return ResourceManager.GetString("TMAPhaseCalFailed", resourceCulture);
            }
        }
    }
}
