#pragma warning disable 1591

namespace CalroVex.Asphalt.Properties {
    /// <summary>
    ///   Создается по подобию класса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был создан автоматически с помощью StronglyTypedResourceBuilder
    // с помощью средства, например ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл.ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalroVex.Rheology.AR.FastTrack.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string AdditionalProcedureResult {
            get {
                return ResourceManager.GetString("AdditionalProcedureResult", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_About {
            get {
                object obj = ResourceManager.GetObject("Adornment_About", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_ApplicationSettings {
            get {
                object obj = ResourceManager.GetObject("Adornment_ApplicationSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_CalibrationSettings {
            get {
                object obj = ResourceManager.GetObject("Adornment_CalibrationSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_CannonStandard {
            get {
                object obj = ResourceManager.GetObject("Adornment_CannonStandard", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_CommonSettings {
            get {
                object obj = ResourceManager.GetObject("Adornment_CommonSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_ConfigureCalendar {
            get {
                object obj = ResourceManager.GetObject("Adornment_ConfigureCalendar", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_ConfigureTemp {
            get {
                object obj = ResourceManager.GetObject("Adornment_ConfigureTemp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_ConfigureTests {
            get {
                object obj = ResourceManager.GetObject("Adornment_ConfigureTests", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_DrainBath {
            get {
                object obj = ResourceManager.GetObject("Adornment_DrainBath", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_FillBath {
            get {
                object obj = ResourceManager.GetObject("Adornment_FillBath", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_GapTemperature {
            get {
                object obj = ResourceManager.GetObject("Adornment_GapTemperature", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_GeometryFriction {
            get {
                object obj = ResourceManager.GetObject("Adornment_GeometryFriction", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_GeometryInertia {
            get {
                object obj = ResourceManager.GetObject("Adornment_GeometryInertia", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_GeometrySettings {
            get {
                object obj = ResourceManager.GetObject("Adornment_GeometrySettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_Help {
            get {
                object obj = ResourceManager.GetObject("Adornment_Help", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_HighStress {
            get {
                object obj = ResourceManager.GetObject("Adornment_HighStress", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_HighStressRepeated {
            get {
                object obj = ResourceManager.GetObject("Adornment_HighStressRepeated", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_Inertia {
            get {
                object obj = ResourceManager.GetObject("Adornment_Inertia", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_LASTest {
            get {
                object obj = ResourceManager.GetObject("Adornment_LASTest", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_OriginalBinder {
            get {
                object obj = ResourceManager.GetObject("Adornment_OriginalBinder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_PAVResidue {
            get {
                object obj = ResourceManager.GetObject("Adornment_PAVResidue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_PrintFiles {
            get {
                object obj = ResourceManager.GetObject("Adornment_PrintFiles", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_ReportSettings {
            get {
                object obj = ResourceManager.GetObject("Adornment_ReportSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_RTFOResidue {
            get {
                object obj = ResourceManager.GetObject("Adornment_RTFOResidue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_SelectTemplates {
            get {
                object obj = ResourceManager.GetObject("Adornment_SelectTemplates", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_SetTemperature {
            get {
                object obj = ResourceManager.GetObject("Adornment_SetTemperature", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_Shutdown {
            get {
                object obj = ResourceManager.GetObject("Adornment_Shutdown", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_Startup {
            get {
                object obj = ResourceManager.GetObject("Adornment_Startup", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_TempRange1 {
            get {
                object obj = ResourceManager.GetObject("Adornment_TempRange1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_TempRange2 {
            get {
                object obj = ResourceManager.GetObject("Adornment_TempRange2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_UhpZero {
            get {
                object obj = ResourceManager.GetObject("Adornment_UhpZero", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Adornment_ZeroGap {
            get {
                object obj = ResourceManager.GetObject("Adornment_ZeroGap", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ApplicationSettings {
            get {
                object obj = ResourceManager.GetObject("ApplicationSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string AsphaltActivities_SaveTestsToShow_Exception {
            get {
                return ResourceManager.GetString("AsphaltActivities_SaveTestsToShow_Exception", resourceCulture);
            }
        }
        internal static string AsphaltActivities_SaveTestsToShow_The_file___0___may_have_been_corrupted_ {
            get {
                return ResourceManager.GetString("AsphaltActivities_SaveTestsToShow_The_file___0___may_have_been_corrupted_", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap asphaltApplicationScreen {
            get {
                object obj = ResourceManager.GetObject("asphaltApplicationScreen", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string AsphaltConfigure_SaveConfigurationSettings_Failed_to_Save_Settings {
            get {
                return ResourceManager.GetString("AsphaltConfigure_SaveConfigurationSettings_Failed_to_Save_Settings", resourceCulture);
            }
        }
        internal static string AsphaltGraph_SetGraphDefaults_The_graph_has_not_been_defined_yet {
            get {
                return ResourceManager.GetString("AsphaltGraph_SetGraphDefaults_The_graph_has_not_been_defined_yet", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap AsphaltImage {
            get {
                object obj = ResourceManager.GetObject("AsphaltImage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string AsphaltUtilities_OldFilePrintout_Old_file_printout {
            get {
                return ResourceManager.GetString("AsphaltUtilities_OldFilePrintout_Old_file_printout", resourceCulture);
            }
        }
        internal static string AsphaltUtilities_OldFilePrintout_The_file__0__does_not_appear_to_be_an_Asphalt_file_for_a_known_test__1_ {
            get {
                return ResourceManager.GetString("AsphaltUtilities_OldFilePrintout_The_file__0__does_not_appear_to_be_an_Asphalt_file_for_a_known_test__1_", resourceCulture);
            }
        }
        internal static string AsphaltUtilities_OldFilePrintout_The_file__0__does_not_appear_to_be_an_Asphalt_file_or_it_is_a_file_without_a_report_available {
            get {
                return ResourceManager.GetString("AsphaltUtilities_OldFilePrintout_The_file__0__does_not_appear_to_be_an_Asphalt_file_or" +
                        "_it_is_a_file_without_a_report_available", resourceCulture);
            }
        }
        internal static string AsphaltUtilities_ShutDown_AttachPlates {
            get {
                return ResourceManager.GetString("AsphaltUtilities_ShutDown_AttachPlates", resourceCulture);
            }
        }
        internal static string AsphaltUtilities_ShutDown_Complete {
            get {
                return ResourceManager.GetString("AsphaltUtilities_ShutDown_Complete", resourceCulture);
            }
        }
        internal static string AsphaltUtilities_ShutDown_Title {
            get {
                return ResourceManager.GetString("AsphaltUtilities_ShutDown_Title", resourceCulture);
            }
        }
        internal static string AsphaltUtilities_StartUp_EncoderIndexWarning {
            get {
                return ResourceManager.GetString("AsphaltUtilities_StartUp_EncoderIndexWarning", resourceCulture);
            }
        }
        internal static string AsphaltUtilities_StartUp_RheometerReady {
            get {
                return ResourceManager.GetString("AsphaltUtilities_StartUp_RheometerReady", resourceCulture);
            }
        }
        internal static string AsphaltUtilities_StartUp_Title {
            get {
                return ResourceManager.GetString("AsphaltUtilities_StartUp_Title", resourceCulture);
            }
        }
        internal static string AsphaltVariableSupport_MakeValueMessage_Unknown_scalar_ {
            get {
                return ResourceManager.GetString("AsphaltVariableSupport_MakeValueMessage_Unknown_scalar_", resourceCulture);
            }
        }
        internal static string AutoAsphaltCalibrationControl_ShowFitLine_Fit {
            get {
                return ResourceManager.GetString("AutoAsphaltCalibrationControl_ShowFitLine_Fit", resourceCulture);
            }
        }
        internal static string AutoAsphaltCalibrationKitRequired {
            get {
                return ResourceManager.GetString("AutoAsphaltCalibrationKitRequired", resourceCulture);
            }
        }
        internal static string AutoAsphaltCalibrationTitle {
            get {
                return ResourceManager.GetString("AutoAsphaltCalibrationTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Back {
            get {
                object obj = ResourceManager.GetObject("Back", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Background4 {
            get {
                object obj = ResourceManager.GetObject("Background4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap bug_yellow {
            get {
                object obj = ResourceManager.GetObject("bug_yellow", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonBackground {
            get {
                object obj = ResourceManager.GetObject("ButtonBackground", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonBase {
            get {
                object obj = ResourceManager.GetObject("ButtonBase", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonDownOff {
            get {
                object obj = ResourceManager.GetObject("ButtonDownOff", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonDownOver {
            get {
                object obj = ResourceManager.GetObject("ButtonDownOver", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonDownPressed {
            get {
                object obj = ResourceManager.GetObject("ButtonDownPressed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonUpOff {
            get {
                object obj = ResourceManager.GetObject("ButtonUpOff", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonUpOver {
            get {
                object obj = ResourceManager.GetObject("ButtonUpOver", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonUpPressed {
            get {
                object obj = ResourceManager.GetObject("ButtonUpPressed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap CalibrateButton {
            get {
                object obj = ResourceManager.GetObject("CalibrateButton", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string CalibratingGapTemperatureCompensation {
            get {
                return ResourceManager.GetString("CalibratingGapTemperatureCompensation", resourceCulture);
            }
        }
        internal static string CalibratingInstrumentInertia {
            get {
                return ResourceManager.GetString("CalibratingInstrumentInertia", resourceCulture);
            }
        }
        internal static string CalibratingParallelPlateFriction {
            get {
                return ResourceManager.GetString("CalibratingParallelPlateFriction", resourceCulture);
            }
        }
        internal static string CalibratingParallelPlateGapTemperatureCompensation {
            get {
                return ResourceManager.GetString("CalibratingParallelPlateGapTemperatureCompensation", resourceCulture);
            }
        }
        internal static string CalibratingParallelPlateInertia {
            get {
                return ResourceManager.GetString("CalibratingParallelPlateInertia", resourceCulture);
            }
        }
        internal static string CalibratingParallelPlateMapping {
            get {
                return ResourceManager.GetString("CalibratingParallelPlateMapping", resourceCulture);
            }
        }
        internal static string CalibratingPoints {
            get {
                return ResourceManager.GetString("CalibratingPoints", resourceCulture);
            }
        }
        internal static string CalibratingTemperature {
            get {
                return ResourceManager.GetString("CalibratingTemperature", resourceCulture);
            }
        }
        internal static string CalibratingUhpZeroHeatFlow {
            get {
                return ResourceManager.GetString("CalibratingUhpZeroHeatFlow", resourceCulture);
            }
        }
        internal static string CalibrationCompleted {
            get {
                return ResourceManager.GetString("CalibrationCompleted", resourceCulture);
            }
        }
        internal static string CalibrationCompletedGenerateReport {
            get {
                return ResourceManager.GetString("CalibrationCompletedGenerateReport", resourceCulture);
            }
        }
        internal static string CalibrationCompletedReinstatingInstrument {
            get {
                return ResourceManager.GetString("CalibrationCompletedReinstatingInstrument", resourceCulture);
            }
        }
        internal static string CalibrationCompletedSendToInstrument {
            get {
                return ResourceManager.GetString("CalibrationCompletedSendToInstrument", resourceCulture);
            }
        }
        internal static string CalibrationFailed {
            get {
                return ResourceManager.GetString("CalibrationFailed", resourceCulture);
            }
        }
        internal static string CalibrationFollowInstructions {
            get {
                return ResourceManager.GetString("CalibrationFollowInstructions", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap CalibrationSettings {
            get {
                object obj = ResourceManager.GetObject("CalibrationSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cancel {
            get {
                object obj = ResourceManager.GetObject("Cancel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string CancelButtonText {
            get {
                return ResourceManager.GetString("CancelButtonText", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cannon {
            get {
                object obj = ResourceManager.GetObject("Cannon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap CannonStandard {
            get {
                object obj = ResourceManager.GetObject("CannonStandard", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string CannonThermistorRequired {
            get {
                return ResourceManager.GetString("CannonThermistorRequired", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap check32 {
            get {
                object obj = ResourceManager.GetObject("check32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string CheckCirculator {
            get {
                return ResourceManager.GetString("CheckCirculator", resourceCulture);
            }
        }
        internal static string CheckingCalibrations {
            get {
                return ResourceManager.GetString("CheckingCalibrations", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap CheckMark_200x178 {
            get {
                object obj = ResourceManager.GetObject("CheckMark_200x178", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string CirculatorCommunicationLost {
            get {
                return ResourceManager.GetString("CirculatorCommunicationLost", resourceCulture);
            }
        }
        internal static string CloseButtonText {
            get {
                return ResourceManager.GetString("CloseButtonText", resourceCulture);
            }
        }
        internal static string CloseOvenDoors {
            get {
                return ResourceManager.GetString("CloseOvenDoors", resourceCulture);
            }
        }
        internal static string CommandedTemperatureOutOfUPPContinuousOperationRangeWarning {
            get {
                return ResourceManager.GetString("CommandedTemperatureOutOfUPPContinuousOperationRangeWarning", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap CommonSettings {
            get {
                object obj = ResourceManager.GetObject("CommonSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string CompletingCalibration {
            get {
                return ResourceManager.GetString("CompletingCalibration", resourceCulture);
            }
        }
        internal static string CompletingCalibrationGeneratingReport {
            get {
                return ResourceManager.GetString("CompletingCalibrationGeneratingReport", resourceCulture);
            }
        }
        internal static string ConfigureTestPanel_InitializeForm_Failed_to_parse_the_test_form__0_____1_ {
            get {
                return ResourceManager.GetString("ConfigureTestPanel_InitializeForm_Failed_to_parse_the_test_form__0_____1_", resourceCulture);
            }
        }
        internal static string ConnectingToInstrument {
            get {
                return ResourceManager.GetString("ConnectingToInstrument", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Continue {
            get {
                object obj = ResourceManager.GetObject("Continue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ContinueButtonText {
            get {
                return ResourceManager.GetString("ContinueButtonText", resourceCulture);
            }
        }
        internal static string CorrelationCoefficient {
            get {
                return ResourceManager.GetString("CorrelationCoefficient", resourceCulture);
            }
        }
        internal static string DateRunSummary {
            get {
                return ResourceManager.GetString("DateRunSummary", resourceCulture);
            }
        }
        internal static string DefaultNonUIErrorMessage {
            get {
                return ResourceManager.GetString("DefaultNonUIErrorMessage", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap delete2 {
            get {
                object obj = ResourceManager.GetObject("delete2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap delete21 {
            get {
                object obj = ResourceManager.GetObject("delete21", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DrainBath {
            get {
                object obj = ResourceManager.GetObject("DrainBath", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ElectronicSignatureStoreCorrupted {
            get {
                return ResourceManager.GetString("ElectronicSignatureStoreCorrupted", resourceCulture);
            }
        }
        internal static string EnsureNoGeometryAttached {
            get {
                return ResourceManager.GetString("EnsureNoGeometryAttached", resourceCulture);
            }
        }
        internal static string EnterNumber {
            get {
                return ResourceManager.GetString("EnterNumber", resourceCulture);
            }
        }
        internal static string EnterNumberRange {
            get {
                return ResourceManager.GetString("EnterNumberRange", resourceCulture);
            }
        }
        internal static string EnterPositiveNumber {
            get {
                return ResourceManager.GetString("EnterPositiveNumber", resourceCulture);
            }
        }
        internal static string EquilibratingInitialTemperature {
            get {
                return ResourceManager.GetString("EquilibratingInitialTemperature", resourceCulture);
            }
        }
        internal static string EquilibratingToTemperature {
            get {
                return ResourceManager.GetString("EquilibratingToTemperature", resourceCulture);
            }
        }
        internal static string Error_Title {
            get {
                return ResourceManager.GetString("Error_Title", resourceCulture);
            }
        }
        internal static string EstimatedFailTemperature {
            get {
                return ResourceManager.GetString("EstimatedFailTemperature", resourceCulture);
            }
        }
        internal static string FailDeleteFileAfterSaveFailed {
            get {
                return ResourceManager.GetString("FailDeleteFileAfterSaveFailed", resourceCulture);
            }
        }
        internal static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        internal static string FailedCalibrationCheck {
            get {
                return ResourceManager.GetString("FailedCalibrationCheck", resourceCulture);
            }
        }
        internal static string FailedClearTemperatureCalibration {
            get {
                return ResourceManager.GetString("FailedClearTemperatureCalibration", resourceCulture);
            }
        }
        internal static string FailedClearUhpCalibration {
            get {
                return ResourceManager.GetString("FailedClearUhpCalibration", resourceCulture);
            }
        }
        internal static string FailedFinalTemperature {
            get {
                return ResourceManager.GetString("FailedFinalTemperature", resourceCulture);
            }
        }
        internal static string FailedFindReportPages {
            get {
                return ResourceManager.GetString("FailedFindReportPages", resourceCulture);
            }
        }
        internal static string FailedGenerateReport {
            get {
                return ResourceManager.GetString("FailedGenerateReport", resourceCulture);
            }
        }
        internal static string FailedGenerateReportPdf {
            get {
                return ResourceManager.GetString("FailedGenerateReportPdf", resourceCulture);
            }
        }
        internal static string FailedGenerateReportPdfCompletePrinting {
            get {
                return ResourceManager.GetString("FailedGenerateReportPdfCompletePrinting", resourceCulture);
            }
        }
        internal static string FailedGenerateReportPdfDeletePrinter {
            get {
                return ResourceManager.GetString("FailedGenerateReportPdfDeletePrinter", resourceCulture);
            }
        }
        internal static string FailedGenerateReportPdfInitializePrinter {
            get {
                return ResourceManager.GetString("FailedGenerateReportPdfInitializePrinter", resourceCulture);
            }
        }
        internal static string FailedGenerateReportPdfPrint {
            get {
                return ResourceManager.GetString("FailedGenerateReportPdfPrint", resourceCulture);
            }
        }
        internal static string FailedGenerateReportPrint {
            get {
                return ResourceManager.GetString("FailedGenerateReportPrint", resourceCulture);
            }
        }
        internal static string FailedLoadTemperatureCalibrationDate {
            get {
                return ResourceManager.GetString("FailedLoadTemperatureCalibrationDate", resourceCulture);
            }
        }
        internal static string FailedLoadTemperatureCalibrationRange {
            get {
                return ResourceManager.GetString("FailedLoadTemperatureCalibrationRange", resourceCulture);
            }
        }
        internal static string FailedLoadTemperatureSpanAndOffset {
            get {
                return ResourceManager.GetString("FailedLoadTemperatureSpanAndOffset", resourceCulture);
            }
        }
        internal static string FailedLoadUhpCalibrationDate {
            get {
                return ResourceManager.GetString("FailedLoadUhpCalibrationDate", resourceCulture);
            }
        }
        internal static string FailedLoadUhpSpanAndOffset {
            get {
                return ResourceManager.GetString("FailedLoadUhpSpanAndOffset", resourceCulture);
            }
        }
        internal static string FailedNthTemperature {
            get {
                return ResourceManager.GetString("FailedNthTemperature", resourceCulture);
            }
        }
        internal static string FailedRunStateChanged {
            get {
                return ResourceManager.GetString("FailedRunStateChanged", resourceCulture);
            }
        }
        internal static string FailedSaveTemperatureSpanAndOffset {
            get {
                return ResourceManager.GetString("FailedSaveTemperatureSpanAndOffset", resourceCulture);
            }
        }
        internal static string FailedSaveUhpSpanAndOffset {
            get {
                return ResourceManager.GetString("FailedSaveUhpSpanAndOffset", resourceCulture);
            }
        }
        internal static string FailedSendUhpSettings {
            get {
                return ResourceManager.GetString("FailedSendUhpSettings", resourceCulture);
            }
        }
        internal static string FailedSetTemperature {
            get {
                return ResourceManager.GetString("FailedSetTemperature", resourceCulture);
            }
        }
        internal static string FailedToCopyGeometryFile {
            get {
                return ResourceManager.GetString("FailedToCopyGeometryFile", resourceCulture);
            }
        }
        internal static string FailedToLoadFormDescription {
            get {
                return ResourceManager.GetString("FailedToLoadFormDescription", resourceCulture);
            }
        }
        internal static string FailedToLoadFormTitle {
            get {
                return ResourceManager.GetString("FailedToLoadFormTitle", resourceCulture);
            }
        }
        internal static string FailedToLoadUserVariables {
            get {
                return ResourceManager.GetString("FailedToLoadUserVariables", resourceCulture);
            }
        }
        internal static string FailedToStart {
            get {
                return ResourceManager.GetString("FailedToStart", resourceCulture);
            }
        }
        internal static string FailedZeroGap {
            get {
                return ResourceManager.GetString("FailedZeroGap", resourceCulture);
            }
        }
        internal static string FailFindGeometry {
            get {
                return ResourceManager.GetString("FailFindGeometry", resourceCulture);
            }
        }
        internal static string FailFindProcedure {
            get {
                return ResourceManager.GetString("FailFindProcedure", resourceCulture);
            }
        }
        internal static string FailLoadConfigurationSettings {
            get {
                return ResourceManager.GetString("FailLoadConfigurationSettings", resourceCulture);
            }
        }
        internal static string FailLoadProcedure {
            get {
                return ResourceManager.GetString("FailLoadProcedure", resourceCulture);
            }
        }
        internal static string FailLoadRunDefinitionSettings {
            get {
                return ResourceManager.GetString("FailLoadRunDefinitionSettings", resourceCulture);
            }
        }
        internal static string FailSaveConfigurationSettings {
            get {
                return ResourceManager.GetString("FailSaveConfigurationSettings", resourceCulture);
            }
        }
        internal static string FailSaveRunDefinitionSettings {
            get {
                return ResourceManager.GetString("FailSaveRunDefinitionSettings", resourceCulture);
            }
        }
        internal static string FailTextForm {
            get {
                return ResourceManager.GetString("FailTextForm", resourceCulture);
            }
        }
        internal static string FailTextReport {
            get {
                return ResourceManager.GetString("FailTextReport", resourceCulture);
            }
        }
        internal static string FailureValueDisplay {
            get {
                return ResourceManager.GetString("FailureValueDisplay", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon FastTrack {
            get {
                object obj = ResourceManager.GetObject("FastTrack", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        internal static string FileSaveTitle {
            get {
                return ResourceManager.GetString("FileSaveTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap FillBath {
            get {
                object obj = ResourceManager.GetObject("FillBath", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string FitPeltierCover {
            get {
                return ResourceManager.GetString("FitPeltierCover", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Gap {
            get {
                object obj = ResourceManager.GetObject("Gap", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string GapTemperatureCompensationCalibration {
            get {
                return ResourceManager.GetString("GapTemperatureCompensationCalibration", resourceCulture);
            }
        }
        internal static string GapTemperatureCompensationCalibrationTitle {
            get {
                return ResourceManager.GetString("GapTemperatureCompensationCalibrationTitle", resourceCulture);
            }
        }
        internal static string GapZeroInProgress {
            get {
                return ResourceManager.GetString("GapZeroInProgress", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap gears {
            get {
                object obj = ResourceManager.GetObject("gears", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string GeneratingReport {
            get {
                return ResourceManager.GetString("GeneratingReport", resourceCulture);
            }
        }
        internal static string GeometryDirectoryNotFound {
            get {
                return ResourceManager.GetString("GeometryDirectoryNotFound", resourceCulture);
            }
        }
        internal static string GeometryFilesMissing {
            get {
                return ResourceManager.GetString("GeometryFilesMissing", resourceCulture);
            }
        }
        internal static string GeometryInertiaCalibration {
            get {
                return ResourceManager.GetString("GeometryInertiaCalibration", resourceCulture);
            }
        }
        internal static string GeometryNameSummary {
            get {
                return ResourceManager.GetString("GeometryNameSummary", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GeometrySettings {
            get {
                object obj = ResourceManager.GetObject("GeometrySettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string GStarOverSinDelta {
            get {
                return ResourceManager.GetString("GStarOverSinDelta", resourceCulture);
            }
        }
        internal static string GStarSinDelta {
            get {
                return ResourceManager.GetString("GStarSinDelta", resourceCulture);
            }
        }
        internal static string GuardianFileCorruption {
            get {
                return ResourceManager.GetString("GuardianFileCorruption", resourceCulture);
            }
        }
        internal static string GuardianValidationErrorDialogText {
            get {
                return ResourceManager.GetString("GuardianValidationErrorDialogText", resourceCulture);
            }
        }
        internal static string GuardianValidationErrorDialogTitle {
            get {
                return ResourceManager.GetString("GuardianValidationErrorDialogTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap HeaderRule {
            get {
                object obj = ResourceManager.GetObject("HeaderRule", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string HeatingToTemperature {
            get {
                return ResourceManager.GetString("HeatingToTemperature", resourceCulture);
            }
        }
        internal static string HeatingToTemperatureAfterFail {
            get {
                return ResourceManager.GetString("HeatingToTemperatureAfterFail", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap help2 {
            get {
                object obj = ResourceManager.GetObject("help2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap HighStress {
            get {
                object obj = ResourceManager.GetObject("HighStress", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap HighStressRepeatedCreep {
            get {
                object obj = ResourceManager.GetObject("HighStressRepeatedCreep", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap idle {
            get {
                object obj = ResourceManager.GetObject("idle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IndividualTest {
            get {
                object obj = ResourceManager.GetObject("IndividualTest", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string InformCalibrationsNotDone {
            get {
                return ResourceManager.GetString("InformCalibrationsNotDone", resourceCulture);
            }
        }
        internal static string InitializeForm_Failed_to_initialize_form_0_1 {
            get {
                return ResourceManager.GetString("InitializeForm_Failed_to_initialize_form_0_1", resourceCulture);
            }
        }
        internal static string InitializeTemperatureSystem {
            get {
                return ResourceManager.GetString("InitializeTemperatureSystem", resourceCulture);
            }
        }
        internal static string InitializingGeometry {
            get {
                return ResourceManager.GetString("InitializingGeometry", resourceCulture);
            }
        }
        internal static string InstrumentInertiaCalibration {
            get {
                return ResourceManager.GetString("InstrumentInertiaCalibration", resourceCulture);
            }
        }
        internal static string InstrumentLoadFailed {
            get {
                return ResourceManager.GetString("InstrumentLoadFailed", resourceCulture);
            }
        }
        internal static string InstrumentLogFileFailed {
            get {
                return ResourceManager.GetString("InstrumentLogFileFailed", resourceCulture);
            }
        }
        internal static string InstrumentNotConnected {
            get {
                return ResourceManager.GetString("InstrumentNotConnected", resourceCulture);
            }
        }
        internal static string InstrumentTypeInvalid {
            get {
                return ResourceManager.GetString("InstrumentTypeInvalid", resourceCulture);
            }
        }
        internal static string InstrumentTypeNotSupported {
            get {
                return ResourceManager.GetString("InstrumentTypeNotSupported", resourceCulture);
            }
        }
        internal static string InstrumentViewTitle {
            get {
                return ResourceManager.GetString("InstrumentViewTitle", resourceCulture);
            }
        }
        internal static string InvalidPath {
            get {
                return ResourceManager.GetString("InvalidPath", resourceCulture);
            }
        }
        internal static string InvalidValuesPrompt {
            get {
                return ResourceManager.GetString("InvalidValuesPrompt", resourceCulture);
            }
        }
        internal static string LastResultTitle {
            get {
                return ResourceManager.GetString("LastResultTitle", resourceCulture);
            }
        }
        internal static string LightListView_EditComplete_Data_Input_Error {
            get {
                return ResourceManager.GetString("LightListView_EditComplete_Data_Input_Error", resourceCulture);
            }
        }
        internal static string LightListView_EditComplete_Data_was_not_valid__reverted_to_original_value {
            get {
                return ResourceManager.GetString("LightListView_EditComplete_Data_was_not_valid__reverted_to_original_value", resourceCulture);
            }
        }
        internal static string LinearityCheckDataFail {
            get {
                return ResourceManager.GetString("LinearityCheckDataFail", resourceCulture);
            }
        }
        internal static string LinearityCheckFail {
            get {
                return ResourceManager.GetString("LinearityCheckFail", resourceCulture);
            }
        }
        internal static string LinearityCheckPass {
            get {
                return ResourceManager.GetString("LinearityCheckPass", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap loading {
            get {
                object obj = ResourceManager.GetObject("loading", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string LoadXamlForm__File_was_not_found {
            get {
                return ResourceManager.GetString("LoadXamlForm__File_was_not_found", resourceCulture);
            }
        }
        internal static string LoadXamlForm_ErrorOccurred {
            get {
                return ResourceManager.GetString("LoadXamlForm_ErrorOccurred", resourceCulture);
            }
        }
        internal static string LoadXamlForm_Failed_to_load_form__0_____1_ {
            get {
                return ResourceManager.GetString("LoadXamlForm_Failed_to_load_form__0_____1_", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Logo {
            get {
                object obj = ResourceManager.GetObject("Logo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap lowPressure {
            get {
                object obj = ResourceManager.GetObject("lowPressure", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string MainAsphaltForm_OnHelp_Help_File_Missing {
            get {
                return ResourceManager.GetString("MainAsphaltForm_OnHelp_Help_File_Missing", resourceCulture);
            }
        }
        internal static string MainAsphaltForm_OnHelp_The_help_files_are_not_found__please_reinstall_to_use_help_ {
            get {
                return ResourceManager.GetString("MainAsphaltForm_OnHelp_The_help_files_are_not_found__please_reinstall_to_use_help_", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MarqueeBackgroundLeft {
            get {
                object obj = ResourceManager.GetObject("MarqueeBackgroundLeft", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MarqueeBackgroundRight {
            get {
                object obj = ResourceManager.GetObject("MarqueeBackgroundRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap media_play_green {
            get {
                object obj = ResourceManager.GetObject("media_play_green", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string MessageCalibrate {
            get {
                return ResourceManager.GetString("MessageCalibrate", resourceCulture);
            }
        }
        internal static string MessageConfigure {
            get {
                return ResourceManager.GetString("MessageConfigure", resourceCulture);
            }
        }
        internal static string MessageConfigureTestsToDisplay {
            get {
                return ResourceManager.GetString("MessageConfigureTestsToDisplay", resourceCulture);
            }
        }
        internal static string MessageTests {
            get {
                return ResourceManager.GetString("MessageTests", resourceCulture);
            }
        }
        internal static string MessageUtilities {
            get {
                return ResourceManager.GetString("MessageUtilities", resourceCulture);
            }
        }
        internal static string MissingInstrumentPortNumber {
            get {
                return ResourceManager.GetString("MissingInstrumentPortNumber", resourceCulture);
            }
        }
        internal static string MissingInstrumentPortNumberTitle {
            get {
                return ResourceManager.GetString("MissingInstrumentPortNumberTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MixCompact {
            get {
                object obj = ResourceManager.GetObject("MixCompact", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MSCR {
            get {
                object obj = ResourceManager.GetObject("MSCR", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string MSCRResultNotOk {
            get {
                return ResourceManager.GetString("MSCRResultNotOk", resourceCulture);
            }
        }
        internal static string MSCRResultOk {
            get {
                return ResourceManager.GetString("MSCRResultOk", resourceCulture);
            }
        }
        internal static string MultipleListener {
            get {
                return ResourceManager.GetString("MultipleListener", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap navigate_cross {
            get {
                object obj = ResourceManager.GetObject("navigate_cross", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap no {
            get {
                object obj = ResourceManager.GetObject("no", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string NoGeometryFilesFound {
            get {
                return ResourceManager.GetString("NoGeometryFilesFound", resourceCulture);
            }
        }
        internal static string NotificationErrorDiscriptionText {
            get {
                return ResourceManager.GetString("NotificationErrorDiscriptionText", resourceCulture);
            }
        }
        internal static string NotificationErrorFullDiscriptionText {
            get {
                return ResourceManager.GetString("NotificationErrorFullDiscriptionText", resourceCulture);
            }
        }
        internal static string NotificationErrorTitle {
            get {
                return ResourceManager.GetString("NotificationErrorTitle", resourceCulture);
            }
        }
        internal static string NotifyBuild {
            get {
                return ResourceManager.GetString("NotifyBuild", resourceCulture);
            }
        }
        internal static string NotifyFailedFileFormatString {
            get {
                return ResourceManager.GetString("NotifyFailedFileFormatString", resourceCulture);
            }
        }
        internal static string NotifyFailedFileFormatStringWithMessage {
            get {
                return ResourceManager.GetString("NotifyFailedFileFormatStringWithMessage", resourceCulture);
            }
        }
        internal static string NotifyInstrument {
            get {
                return ResourceManager.GetString("NotifyInstrument", resourceCulture);
            }
        }
        internal static string NotifySavedDirectoryCreated {
            get {
                return ResourceManager.GetString("NotifySavedDirectoryCreated", resourceCulture);
            }
        }
        internal static string NotifySavedDirectoryFailedCreate {
            get {
                return ResourceManager.GetString("NotifySavedDirectoryFailedCreate", resourceCulture);
            }
        }
        internal static string NotifySavedFileSuccessString {
            get {
                return ResourceManager.GetString("NotifySavedFileSuccessString", resourceCulture);
            }
        }
        internal static string NotifyUnhandledException {
            get {
                return ResourceManager.GetString("NotifyUnhandledException", resourceCulture);
            }
        }
        internal static string NotifyUserAdded {
            get {
                return ResourceManager.GetString("NotifyUserAdded", resourceCulture);
            }
        }
        internal static string NotifyUserChanged {
            get {
                return ResourceManager.GetString("NotifyUserChanged", resourceCulture);
            }
        }
        internal static string NotifyUserLoggedIn {
            get {
                return ResourceManager.GetString("NotifyUserLoggedIn", resourceCulture);
            }
        }
        internal static string NotifyUserLoggedIn1 {
            get {
                return ResourceManager.GetString("NotifyUserLoggedIn1", resourceCulture);
            }
        }
        internal static string NotifyUserRemoved {
            get {
                return ResourceManager.GetString("NotifyUserRemoved", resourceCulture);
            }
        }
        internal static string OpenLegacyFile {
            get {
                return ResourceManager.GetString("OpenLegacyFile", resourceCulture);
            }
        }
        internal static string OpenOvenDoors {
            get {
                return ResourceManager.GetString("OpenOvenDoors", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap OriginalBinder {
            get {
                object obj = ResourceManager.GetObject("OriginalBinder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Other {
            get {
                object obj = ResourceManager.GetObject("Other", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ParamCheckWarningTemplate {
            get {
                return ResourceManager.GetString("ParamCheckWarningTemplate", resourceCulture);
            }
        }
        internal static string Passed {
            get {
                return ResourceManager.GetString("Passed", resourceCulture);
            }
        }
        internal static string PassedFinalTemperature {
            get {
                return ResourceManager.GetString("PassedFinalTemperature", resourceCulture);
            }
        }
        internal static string PassedNthTemperature {
            get {
                return ResourceManager.GetString("PassedNthTemperature", resourceCulture);
            }
        }
        internal static string PassTextForm {
            get {
                return ResourceManager.GetString("PassTextForm", resourceCulture);
            }
        }
        internal static string PassTextReport {
            get {
                return ResourceManager.GetString("PassTextReport", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PAV {
            get {
                object obj = ResourceManager.GetObject("PAV", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PAVResidue {
            get {
                object obj = ResourceManager.GetObject("PAVResidue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string PDFFileSavedMsg {
            get {
                return ResourceManager.GetString("PDFFileSavedMsg", resourceCulture);
            }
        }
        internal static string PDFFileSavedTitle {
            get {
                return ResourceManager.GetString("PDFFileSavedTitle", resourceCulture);
            }
        }
        internal static string PleaseClick {
            get {
                return ResourceManager.GetString("PleaseClick", resourceCulture);
            }
        }
        internal static string PleaseContactTA {
            get {
                return ResourceManager.GetString("PleaseContactTA", resourceCulture);
            }
        }
        internal static string PleaseEnterHighTemperatureValue {
            get {
                return ResourceManager.GetString("PleaseEnterHighTemperatureValue", resourceCulture);
            }
        }
        internal static string PleaseEnterLowTemperatureValue {
            get {
                return ResourceManager.GetString("PleaseEnterLowTemperatureValue", resourceCulture);
            }
        }
        internal static string PleaseEnterTemperatureValue {
            get {
                return ResourceManager.GetString("PleaseEnterTemperatureValue", resourceCulture);
            }
        }
        internal static string PleaseFixDataErrorsForCalibration {
            get {
                return ResourceManager.GetString("PleaseFixDataErrorsForCalibration", resourceCulture);
            }
        }
        internal static string PleaseFixInvalidValues {
            get {
                return ResourceManager.GetString("PleaseFixInvalidValues", resourceCulture);
            }
        }
        internal static string PopulateForm {
            get {
                return ResourceManager.GetString("PopulateForm", resourceCulture);
            }
        }
        internal static string PopulateFormConfigure {
            get {
                return ResourceManager.GetString("PopulateFormConfigure", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PrintFiles {
            get {
                object obj = ResourceManager.GetObject("PrintFiles", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string PrivateBuildText {
            get {
                return ResourceManager.GetString("PrivateBuildText", resourceCulture);
            }
        }
        internal static string PromptAcceptCalibration {
            get {
                return ResourceManager.GetString("PromptAcceptCalibration", resourceCulture);
            }
        }
        internal static string PromptAcceptValues {
            get {
                return ResourceManager.GetString("PromptAcceptValues", resourceCulture);
            }
        }
        internal static string PromptAdditionalTemperature {
            get {
                return ResourceManager.GetString("PromptAdditionalTemperature", resourceCulture);
            }
        }
        internal static string PromptAdditionalTemperatureRequired {
            get {
                return ResourceManager.GetString("PromptAdditionalTemperatureRequired", resourceCulture);
            }
        }
        internal static string PromptAttachGeometry {
            get {
                return ResourceManager.GetString("PromptAttachGeometry", resourceCulture);
            }
        }
        internal static string PromptAttachGeometryGeneral {
            get {
                return ResourceManager.GetString("PromptAttachGeometryGeneral", resourceCulture);
            }
        }
        internal static string PromptAttachGeometryManual {
            get {
                return ResourceManager.GetString("PromptAttachGeometryManual", resourceCulture);
            }
        }
        internal static string PromptCheckCirculatorRs232Connection {
            get {
                return ResourceManager.GetString("PromptCheckCirculatorRs232Connection", resourceCulture);
            }
        }
        internal static string PromptCirculatorOn {
            get {
                return ResourceManager.GetString("PromptCirculatorOn", resourceCulture);
            }
        }
        internal static string PromptCirculatorPt100Faulty {
            get {
                return ResourceManager.GetString("PromptCirculatorPt100Faulty", resourceCulture);
            }
        }
        internal static string PromptCirculatorTemperatureAvailable {
            get {
                return ResourceManager.GetString("PromptCirculatorTemperatureAvailable", resourceCulture);
            }
        }
        internal static string PromptCleanPlates {
            get {
                return ResourceManager.GetString("PromptCleanPlates", resourceCulture);
            }
        }
        internal static string PromptCleanPlatesDuringLoad {
            get {
                return ResourceManager.GetString("PromptCleanPlatesDuringLoad", resourceCulture);
            }
        }
        internal static string PromptCompleteCheck {
            get {
                return ResourceManager.GetString("PromptCompleteCheck", resourceCulture);
            }
        }
        internal static string PromptContinueWithCheck {
            get {
                return ResourceManager.GetString("PromptContinueWithCheck", resourceCulture);
            }
        }
        internal static string PromptExit {
            get {
                return ResourceManager.GetString("PromptExit", resourceCulture);
            }
        }
        internal static string PromptLoadSample {
            get {
                return ResourceManager.GetString("PromptLoadSample", resourceCulture);
            }
        }
        internal static string PromptLoadSampleJulabo {
            get {
                return ResourceManager.GetString("PromptLoadSampleJulabo", resourceCulture);
            }
        }
        internal static string PromptLowerHeadManual {
            get {
                return ResourceManager.GetString("PromptLowerHeadManual", resourceCulture);
            }
        }
        internal static string PromptMoveHeadForZeroGap {
            get {
                return ResourceManager.GetString("PromptMoveHeadForZeroGap", resourceCulture);
            }
        }
        internal static string PromptNoTestsSelected {
            get {
                return ResourceManager.GetString("PromptNoTestsSelected", resourceCulture);
            }
        }
        internal static string PromptOptionalProcedure {
            get {
                return ResourceManager.GetString("PromptOptionalProcedure", resourceCulture);
            }
        }
        internal static string PromptRaisingHead {
            get {
                return ResourceManager.GetString("PromptRaisingHead", resourceCulture);
            }
        }
        internal static string PromptSampleLoaded {
            get {
                return ResourceManager.GetString("PromptSampleLoaded", resourceCulture);
            }
        }
        internal static string PromptSwitchCirculatorOn {
            get {
                return ResourceManager.GetString("PromptSwitchCirculatorOn", resourceCulture);
            }
        }
        internal static string PromptTestComplete {
            get {
                return ResourceManager.GetString("PromptTestComplete", resourceCulture);
            }
        }
        internal static string PromptTestCompleteClickButton {
            get {
                return ResourceManager.GetString("PromptTestCompleteClickButton", resourceCulture);
            }
        }
        internal static string PromptTestCompleteNotFailed {
            get {
                return ResourceManager.GetString("PromptTestCompleteNotFailed", resourceCulture);
            }
        }
        internal static string PromptTrimSample {
            get {
                return ResourceManager.GetString("PromptTrimSample", resourceCulture);
            }
        }
        internal static string PromptUnscrewDrawRod {
            get {
                return ResourceManager.GetString("PromptUnscrewDrawRod", resourceCulture);
            }
        }
        internal static string RaisingHeadForSampleLoad {
            get {
                return ResourceManager.GetString("RaisingHeadForSampleLoad", resourceCulture);
            }
        }
        internal static string RemovePeltierCover {
            get {
                return ResourceManager.GetString("RemovePeltierCover", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Repeat {
            get {
                object obj = ResourceManager.GetObject("Repeat", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ReportHeadingAfterFirstPage {
            get {
                return ResourceManager.GetString("ReportHeadingAfterFirstPage", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap reports {
            get {
                object obj = ResourceManager.GetObject("reports", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ReportSettings {
            get {
                object obj = ResourceManager.GetObject("ReportSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ReportTestTemperature {
            get {
                return ResourceManager.GetString("ReportTestTemperature", resourceCulture);
            }
        }
        internal static string RequestedTestsComplete {
            get {
                return ResourceManager.GetString("RequestedTestsComplete", resourceCulture);
            }
        }
        internal static string RequestedTestsCompleteFailureTest {
            get {
                return ResourceManager.GetString("RequestedTestsCompleteFailureTest", resourceCulture);
            }
        }
        internal static string ResultsLogDisabledNotification {
            get {
                return ResourceManager.GetString("ResultsLogDisabledNotification", resourceCulture);
            }
        }
        internal static string ResultsLogEnabledNotification {
            get {
                return ResourceManager.GetString("ResultsLogEnabledNotification", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Rollars {
            get {
                object obj = ResourceManager.GetObject("Rollars", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string RotationalMapping {
            get {
                return ResourceManager.GetString("RotationalMapping", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap RTFO {
            get {
                object obj = ResourceManager.GetObject("RTFO", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap RTFOResidue {
            get {
                object obj = ResourceManager.GetObject("RTFOResidue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap RTFOResidue_Selected {
            get {
                object obj = ResourceManager.GetObject("RTFOResidue_Selected", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string RunCalibrationWarning {
            get {
                return ResourceManager.GetString("RunCalibrationWarning", resourceCulture);
            }
        }
        internal static string RunCleanUpTitle {
            get {
                return ResourceManager.GetString("RunCleanUpTitle", resourceCulture);
            }
        }
        internal static string RunDefineTitle {
            get {
                return ResourceManager.GetString("RunDefineTitle", resourceCulture);
            }
        }
        internal static string RunLoadTitle {
            get {
                return ResourceManager.GetString("RunLoadTitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap running {
            get {
                object obj = ResourceManager.GetObject("running", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string RunningAtTemperature {
            get {
                return ResourceManager.GetString("RunningAtTemperature", resourceCulture);
            }
        }
        internal static string RunningAtTemperatureAfterFail {
            get {
                return ResourceManager.GetString("RunningAtTemperatureAfterFail", resourceCulture);
            }
        }
        internal static string RunningTest {
            get {
                return ResourceManager.GetString("RunningTest", resourceCulture);
            }
        }
        internal static string RunningTestAtTemperature {
            get {
                return ResourceManager.GetString("RunningTestAtTemperature", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap RunStateIcon {
            get {
                object obj = ResourceManager.GetObject("RunStateIcon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string RunTestTitle {
            get {
                return ResourceManager.GetString("RunTestTitle", resourceCulture);
            }
        }
        internal static string SampleLoadCheck {
            get {
                return ResourceManager.GetString("SampleLoadCheck", resourceCulture);
            }
        }
        internal static string SaveButtonText {
            get {
                return ResourceManager.GetString("SaveButtonText", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SetTemperature {
            get {
                object obj = ResourceManager.GetObject("SetTemperature", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SetTemperature_Selected {
            get {
                object obj = ResourceManager.GetObject("SetTemperature_Selected", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string SettingGap {
            get {
                return ResourceManager.GetString("SettingGap", resourceCulture);
            }
        }
        internal static string SettingHighTemperature {
            get {
                return ResourceManager.GetString("SettingHighTemperature", resourceCulture);
            }
        }
        internal static string SettingLoadTemperature {
            get {
                return ResourceManager.GetString("SettingLoadTemperature", resourceCulture);
            }
        }
        internal static string SettingLowTemperature {
            get {
                return ResourceManager.GetString("SettingLowTemperature", resourceCulture);
            }
        }
        internal static string SettingTemperature {
            get {
                return ResourceManager.GetString("SettingTemperature", resourceCulture);
            }
        }
        internal static string ShortNameAngularFrequency {
            get {
                return ResourceManager.GetString("ShortNameAngularFrequency", resourceCulture);
            }
        }
        internal static string ShortNameDelta {
            get {
                return ResourceManager.GetString("ShortNameDelta", resourceCulture);
            }
        }
        internal static string ShortNameOscillatoryStrain {
            get {
                return ResourceManager.GetString("ShortNameOscillatoryStrain", resourceCulture);
            }
        }
        internal static string ShortNameOscillatoryStress {
            get {
                return ResourceManager.GetString("ShortNameOscillatoryStress", resourceCulture);
            }
        }
        internal static string ShortNameTemperature {
            get {
                return ResourceManager.GetString("ShortNameTemperature", resourceCulture);
            }
        }
        internal static string SpanAndOffset {
            get {
                return ResourceManager.GetString("SpanAndOffset", resourceCulture);
            }
        }
        internal static string SplashGeometry {
            get {
                return ResourceManager.GetString("SplashGeometry", resourceCulture);
            }
        }
        internal static string SplashInstrument {
            get {
                return ResourceManager.GetString("SplashInstrument", resourceCulture);
            }
        }
        internal static string SplashSettings {
            get {
                return ResourceManager.GetString("SplashSettings", resourceCulture);
            }
        }
        internal static string StartCleanUp {
            get {
                return ResourceManager.GetString("StartCleanUp", resourceCulture);
            }
        }
        internal static string StatusCleaningUpText {
            get {
                return ResourceManager.GetString("StatusCleaningUpText", resourceCulture);
            }
        }
        internal static string StatusIdleText {
            get {
                return ResourceManager.GetString("StatusIdleText", resourceCulture);
            }
        }
        internal static string StatusLoadingText {
            get {
                return ResourceManager.GetString("StatusLoadingText", resourceCulture);
            }
        }
        internal static string StatusOfflineText {
            get {
                return ResourceManager.GetString("StatusOfflineText", resourceCulture);
            }
        }
        internal static string StatusRunningText {
            get {
                return ResourceManager.GetString("StatusRunningText", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap stop {
            get {
                object obj = ResourceManager.GetObject("stop", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Stop1 {
            get {
                object obj = ResourceManager.GetObject("Stop1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Stop1_Selected {
            get {
                object obj = ResourceManager.GetObject("Stop1_Selected", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string StopButtonText {
            get {
                return ResourceManager.GetString("StopButtonText", resourceCulture);
            }
        }
        internal static string StrictEnforcementDisabled {
            get {
                return ResourceManager.GetString("StrictEnforcementDisabled", resourceCulture);
            }
        }
        internal static string StrictEnforcementEnabled {
            get {
                return ResourceManager.GetString("StrictEnforcementEnabled", resourceCulture);
            }
        }
        internal static string StrictNotificationChanged {
            get {
                return ResourceManager.GetString("StrictNotificationChanged", resourceCulture);
            }
        }
        internal static string TemperatureCalibrationInError {
            get {
                return ResourceManager.GetString("TemperatureCalibrationInError", resourceCulture);
            }
        }
        internal static string TemperatureCalibrationInvalidCalculatedTemperature {
            get {
                return ResourceManager.GetString("TemperatureCalibrationInvalidCalculatedTemperature", resourceCulture);
            }
        }
        internal static string TemperatureCalibrationNotificationAuto {
            get {
                return ResourceManager.GetString("TemperatureCalibrationNotificationAuto", resourceCulture);
            }
        }
        internal static string TemperatureCalibrationNotificationManual {
            get {
                return ResourceManager.GetString("TemperatureCalibrationNotificationManual", resourceCulture);
            }
        }
        internal static string TemperatureCalibrationReportHeading {
            get {
                return ResourceManager.GetString("TemperatureCalibrationReportHeading", resourceCulture);
            }
        }
        internal static string TemperatureCheck {
            get {
                return ResourceManager.GetString("TemperatureCheck", resourceCulture);
            }
        }
        internal static string TemperatureCheckNotificaton {
            get {
                return ResourceManager.GetString("TemperatureCheckNotificaton", resourceCulture);
            }
        }
        internal static string TemperatureCheckReportHeading {
            get {
                return ResourceManager.GetString("TemperatureCheckReportHeading", resourceCulture);
            }
        }
        internal static string TemperatureOffsetNotUpdated {
            get {
                return ResourceManager.GetString("TemperatureOffsetNotUpdated", resourceCulture);
            }
        }
        internal static string TemperatureOffsetPrompt {
            get {
                return ResourceManager.GetString("TemperatureOffsetPrompt", resourceCulture);
            }
        }
        internal static string TemperatureOffsetTooLarge {
            get {
                return ResourceManager.GetString("TemperatureOffsetTooLarge", resourceCulture);
            }
        }
        internal static string TemperatureOffsetUpdated {
            get {
                return ResourceManager.GetString("TemperatureOffsetUpdated", resourceCulture);
            }
        }
        internal static string TemperatureProbeRequired {
            get {
                return ResourceManager.GetString("TemperatureProbeRequired", resourceCulture);
            }
        }
        internal static string TemperatureRangeCalibration {
            get {
                return ResourceManager.GetString("TemperatureRangeCalibration", resourceCulture);
            }
        }
        internal static string TemperatureRangeNotCalibrated {
            get {
                return ResourceManager.GetString("TemperatureRangeNotCalibrated", resourceCulture);
            }
        }
        internal static string TemperatureRangeWithoutValues {
            get {
                return ResourceManager.GetString("TemperatureRangeWithoutValues", resourceCulture);
            }
        }
        internal static string TemperatureRangeWithValues {
            get {
                return ResourceManager.GetString("TemperatureRangeWithValues", resourceCulture);
            }
        }
        internal static string TemperatureVerifyReportHeading {
            get {
                return ResourceManager.GetString("TemperatureVerifyReportHeading", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TempRange1 {
            get {
                object obj = ResourceManager.GetObject("TempRange1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TempRange1_Selected {
            get {
                object obj = ResourceManager.GetObject("TempRange1_Selected", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TempRange2 {
            get {
                object obj = ResourceManager.GetObject("TempRange2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TempRange2_Selected {
            get {
                object obj = ResourceManager.GetObject("TempRange2_Selected", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string TestHelper_SaveConfigurationSettings_Failed_to_Save_Settings {
            get {
                return ResourceManager.GetString("TestHelper_SaveConfigurationSettings_Failed_to_Save_Settings", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Tests {
            get {
                object obj = ResourceManager.GetObject("Tests", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TestSettings {
            get {
                object obj = ResourceManager.GetObject("TestSettings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TestToDisplay {
            get {
                object obj = ResourceManager.GetObject("TestToDisplay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ThermButton {
            get {
                object obj = ResourceManager.GetObject("ThermButton", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ThermButton1 {
            get {
                object obj = ResourceManager.GetObject("ThermButton1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Title1 {
            get {
                object obj = ResourceManager.GetObject("Title1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string TitleTemplateText {
            get {
                return ResourceManager.GetString("TitleTemplateText", resourceCulture);
            }
        }
        internal static string TriosResultsFilter {
            get {
                return ResourceManager.GetString("TriosResultsFilter", resourceCulture);
            }
        }
        internal static string UHPARBeforeCalibrationPrompt1 {
            get {
                return ResourceManager.GetString("UHPARBeforeCalibrationPrompt1", resourceCulture);
            }
        }
        internal static string UHPARBeforeCalibrationPrompt2 {
            get {
                return ResourceManager.GetString("UHPARBeforeCalibrationPrompt2", resourceCulture);
            }
        }
        internal static string UHPDHRBeforeCalibrationPrompt1 {
            get {
                return ResourceManager.GetString("UHPDHRBeforeCalibrationPrompt1", resourceCulture);
            }
        }
        internal static string UHPInsertARProbePrompt {
            get {
                return ResourceManager.GetString("UHPInsertARProbePrompt", resourceCulture);
            }
        }
        internal static string UHPInsertDHRProbePrompt {
            get {
                return ResourceManager.GetString("UHPInsertDHRProbePrompt", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap UhpZeroHeatFlow {
            get {
                object obj = ResourceManager.GetObject("UhpZeroHeatFlow", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap UhpZeroHeatFlow_Selected {
            get {
                object obj = ResourceManager.GetObject("UhpZeroHeatFlow_Selected", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string UhpZeroHeatFlowCalibrationReportHeading {
            get {
                return ResourceManager.GetString("UhpZeroHeatFlowCalibrationReportHeading", resourceCulture);
            }
        }
        internal static string UhpZeroHeatFlowCalibrationTitle {
            get {
                return ResourceManager.GetString("UhpZeroHeatFlowCalibrationTitle", resourceCulture);
            }
        }
        internal static string UHPZeroHeatFlowName {
            get {
                return ResourceManager.GetString("UHPZeroHeatFlowName", resourceCulture);
            }
        }
        internal static string UnknownBuild {
            get {
                return ResourceManager.GetString("UnknownBuild", resourceCulture);
            }
        }
        internal static string UnknownDifference {
            get {
                return ResourceManager.GetString("UnknownDifference", resourceCulture);
            }
        }
        internal static string UnknownTemperatureRange {
            get {
                return ResourceManager.GetString("UnknownTemperatureRange", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap V135 {
            get {
                object obj = ResourceManager.GetObject("V135", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap V60 {
            get {
                object obj = ResourceManager.GetObject("V60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string VersionSummary {
            get {
                return ResourceManager.GetString("VersionSummary", resourceCulture);
            }
        }
        internal static string WaitingForCalibrationEnd {
            get {
                return ResourceManager.GetString("WaitingForCalibrationEnd", resourceCulture);
            }
        }
        internal static string WaitingForRunEnd {
            get {
                return ResourceManager.GetString("WaitingForRunEnd", resourceCulture);
            }
        }
        internal static string WaitingForTemperature {
            get {
                return ResourceManager.GetString("WaitingForTemperature", resourceCulture);
            }
        }
        internal static string WaitingForTemperatureNoValue {
            get {
                return ResourceManager.GetString("WaitingForTemperatureNoValue", resourceCulture);
            }
        }
        internal static string WarnCalibrationsNotDone {
            get {
                return ResourceManager.GetString("WarnCalibrationsNotDone", resourceCulture);
            }
        }
        internal static string WarnCalibrationsNotDoneOrOutOfDate {
            get {
                return ResourceManager.GetString("WarnCalibrationsNotDoneOrOutOfDate", resourceCulture);
            }
        }
        internal static string WarnCalibrationsOutOfDate {
            get {
                return ResourceManager.GetString("WarnCalibrationsOutOfDate", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap warning256 {
            get {
                object obj = ResourceManager.GetObject("warning256", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap warning32 {
            get {
                object obj = ResourceManager.GetObject("warning32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap warning99 {
            get {
                object obj = ResourceManager.GetObject("warning99", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap yes {
            get {
                object obj = ResourceManager.GetObject("yes", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ZeroGap {
            get {
                object obj = ResourceManager.GetObject("ZeroGap", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ZeroGapCannotRaiseHead {
            get {
                return ResourceManager.GetString("ZeroGapCannotRaiseHead", resourceCulture);
            }
        }
        internal static string ZeroGapPromptRaiseHead {
            get {
                return ResourceManager.GetString("ZeroGapPromptRaiseHead", resourceCulture);
            }
        }
        internal static string ZeroGapTitle {
            get {
                return ResourceManager.GetString("ZeroGapTitle", resourceCulture);
            }
        }
        internal static string ZeroingGap {
            get {
                return ResourceManager.GetString("ZeroingGap", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
