namespace CalroVex.CommonComponents.TartUI.Properties {
using System.CodeDom.Compiler;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
internal class Resources {
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources() {
    }
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalroVex.Rheology.ARES.TartUI.Properties.Resources", typeof(Resources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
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
    
    internal static string ActiveOptPanel_Tick_Accy__ {
        get {
            return ResourceManager.GetString("ActiveOptPanel_Tick_Accy__", resourceCulture);
        }
    }
    
    internal static string Acq_OFF {
        get {
            return ResourceManager.GetString("Acq_OFF", resourceCulture);
        }
    }
    
    internal static string Acq {
        get {
            return ResourceManager.GetString("Acq", resourceCulture);
        }
    }
    
    internal static string I_O {
        get {
            return ResourceManager.GetString("I_O", resourceCulture);
        }
    }
    
    internal static string ER {
        get {
            return ResourceManager.GetString("ER", resourceCulture);
        }
    }
    
    internal static string UV {
        get {
            return ResourceManager.GetString("UV", resourceCulture);
        }
    }
    
    internal static string Cal {
        get {
            return ResourceManager.GetString("Cal", resourceCulture);
        }
    }
    
    internal static string PerentageSymbol {
        get {
            return ResourceManager.GetString("PerentageSymbol", resourceCulture);
        }
    }
    
    internal static string Processing {
        get {
            return ResourceManager.GetString("Processing", resourceCulture);
        }
    }
    
    internal static string Mot_OFF {
        get {
            return ResourceManager.GetString("Mot_OFF", resourceCulture);
        }
    }
    
    internal static string Mot {
        get {
            return ResourceManager.GetString("Mot", resourceCulture);
        }
    }
    
    internal static string TempOff {
        get {
            return ResourceManager.GetString("TempOff", resourceCulture);
        }
    }
    
    internal static string LN2Fill {
        get {
            return ResourceManager.GetString("LN2Fill", resourceCulture);
        }
    }
    
    internal static string TempLow {
        get {
            return ResourceManager.GetString("TempLow", resourceCulture);
        }
    }
    
    internal static string TempHi {
        get {
            return ResourceManager.GetString("TempHi", resourceCulture);
        }
    }
    
    internal static string OnTemp {
        get {
            return ResourceManager.GetString("OnTemp", resourceCulture);
        }
    }
    
    internal static string Spr {
        get {
            return ResourceManager.GetString("Spr", resourceCulture);
        }
    }
    
    internal static string FRT {
        get {
            return ResourceManager.GetString("FRT", resourceCulture);
        }
    }
    
    internal static string Ares3 {
        get {
            return ResourceManager.GetString("Ares3", resourceCulture);
        }
    }
    
    internal static string Auto {
        get {
            return ResourceManager.GetString("Auto", resourceCulture);
        }
    }
    
    internal static string Xducer {
        get {
            return ResourceManager.GetString("Xducer", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_CalibParams {
        get {
            return ResourceManager.GetString("TartDBPanel_CalibParams", resourceCulture);
        }
    }
    
    internal static string ADGainAresRSAForceMode {
        get {
            return ResourceManager.GetString("ADGainAresRSAForceMode", resourceCulture);
        }
    }
    
    internal static string ADGainAresRSAStnMode {
        get {
            return ResourceManager.GetString("ADGainAresRSAStnMode", resourceCulture);
        }
    }
    
    internal static string ADGainAresTqMode {
        get {
            return ResourceManager.GetString("ADGainAresTqMode", resourceCulture);
        }
    }
    
    internal static string ADGainCalSummaryString {
        get {
            return ResourceManager.GetString("ADGainCalSummaryString", resourceCulture);
        }
    }
    
    internal static string ADGainCalTemplate {
        get {
            return ResourceManager.GetString("ADGainCalTemplate", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap AdjustAnalysisParamSmallIncrease {
        get {
            object obj = ResourceManager.GetObject("AdjustAnalysisParamSmallIncrease", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap AdjustAnalysisParamSmalllDecrease {
        get {
            object obj = ResourceManager.GetObject("AdjustAnalysisParamSmalllDecrease", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string AresCalADGainDesc {
        get {
            return ResourceManager.GetString("AresCalADGainDesc", resourceCulture);
        }
    }
    
    internal static string AresCalADGainPromptAres {
        get {
            return ResourceManager.GetString("AresCalADGainPromptAres", resourceCulture);
        }
    }
    
    internal static string AresCalADGainPromptDMA {
        get {
            return ResourceManager.GetString("AresCalADGainPromptDMA", resourceCulture);
        }
    }
    
    internal static string AresCalADGainPromptRSA {
        get {
            return ResourceManager.GetString("AresCalADGainPromptRSA", resourceCulture);
        }
    }
    
    internal static string AresCalADGainShortTitle {
        get {
            return ResourceManager.GetString("AresCalADGainShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalADGainTitle {
        get {
            return ResourceManager.GetString("AresCalADGainTitle", resourceCulture);
        }
    }
    
    internal static string AresCalBathFrictionDesc {
        get {
            return ResourceManager.GetString("AresCalBathFrictionDesc", resourceCulture);
        }
    }
    
    internal static string AresCalBathFrictionPrompt {
        get {
            return ResourceManager.GetString("AresCalBathFrictionPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalBathFrictionShortTitle {
        get {
            return ResourceManager.GetString("AresCalBathFrictionShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalBathFrictionTitle {
        get {
            return ResourceManager.GetString("AresCalBathFrictionTitle", resourceCulture);
        }
    }
    
    internal static string AresCalDSPDesc {
        get {
            return ResourceManager.GetString("AresCalDSPDesc", resourceCulture);
        }
    }
    
    internal static string AresCalDSPPrompt {
        get {
            return ResourceManager.GetString("AresCalDSPPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalDSPShortTitle {
        get {
            return ResourceManager.GetString("AresCalDSPShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalDSPTitle {
        get {
            return ResourceManager.GetString("AresCalDSPTitle", resourceCulture);
        }
    }
    
    internal static string AresCalFactory_LoadAresCalFile_Load_Ares_Calibration {
        get {
            return ResourceManager.GetString("AresCalFactory_LoadAresCalFile_Load_Ares_Calibration", resourceCulture);
        }
    }
    
    internal static string AresCalFactory_SaveAresCalFile_Save_Ares_Calibration {
        get {
            return ResourceManager.GetString("AresCalFactory_SaveAresCalFile_Save_Ares_Calibration", resourceCulture);
        }
    }
    
    internal static string AresCalFilterDesc {
        get {
            return ResourceManager.GetString("AresCalFilterDesc", resourceCulture);
        }
    }
    
    internal static string AresCalFilterOSPDesc {
        get {
            return ResourceManager.GetString("AresCalFilterOSPDesc", resourceCulture);
        }
    }
    
    internal static string AresCalFilterOSPPrompt {
        get {
            return ResourceManager.GetString("AresCalFilterOSPPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalFilterOSPShortTitle {
        get {
            return ResourceManager.GetString("AresCalFilterOSPShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalFilterOSPTitle {
        get {
            return ResourceManager.GetString("AresCalFilterOSPTitle", resourceCulture);
        }
    }
    
    internal static string AresCalFilterPrompt {
        get {
            return ResourceManager.GetString("AresCalFilterPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalFilterShortTitle {
        get {
            return ResourceManager.GetString("AresCalFilterShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalFilterTitle {
        get {
            return ResourceManager.GetString("AresCalFilterTitle", resourceCulture);
        }
    }
    
    internal static string AresCalImpairmentsDesc {
        get {
            return ResourceManager.GetString("AresCalImpairmentsDesc", resourceCulture);
        }
    }
    
    internal static string AresCalImpairmentsPrompt {
        get {
            return ResourceManager.GetString("AresCalImpairmentsPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalImpairmentsShortTitle {
        get {
            return ResourceManager.GetString("AresCalImpairmentsShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalImpairmentsTitle {
        get {
            return ResourceManager.GetString("AresCalImpairmentsTitle", resourceCulture);
        }
    }
    
    internal static string AresCalMissingDesc {
        get {
            return ResourceManager.GetString("AresCalMissingDesc", resourceCulture);
        }
    }
    
    internal static string AresCalMotorMapDesc {
        get {
            return ResourceManager.GetString("AresCalMotorMapDesc", resourceCulture);
        }
    }
    
    internal static string AresCalMotorMapPrompt {
        get {
            return ResourceManager.GetString("AresCalMotorMapPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalMotorMapShortTitle {
        get {
            return ResourceManager.GetString("AresCalMotorMapShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalMotorMapTitle {
        get {
            return ResourceManager.GetString("AresCalMotorMapTitle", resourceCulture);
        }
    }
    
    internal static string AresCalMotorTqDec {
        get {
            return ResourceManager.GetString("AresCalMotorTqDec", resourceCulture);
        }
    }
    
    internal static string AresCalMotorTqPrompt {
        get {
            return ResourceManager.GetString("AresCalMotorTqPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalMotorTqShortTitle {
        get {
            return ResourceManager.GetString("AresCalMotorTqShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalMotorTqTitle {
        get {
            return ResourceManager.GetString("AresCalMotorTqTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoForcePosDesc {
        get {
            return ResourceManager.GetString("AresCalOrthoForcePosDesc", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoForcePosPrompt {
        get {
            return ResourceManager.GetString("AresCalOrthoForcePosPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoForcePosShortTitle {
        get {
            return ResourceManager.GetString("AresCalOrthoForcePosShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoForcePosTitle {
        get {
            return ResourceManager.GetString("AresCalOrthoForcePosTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoInertiaDesc {
        get {
            return ResourceManager.GetString("AresCalOrthoInertiaDesc", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoInertiaPrompt {
        get {
            return ResourceManager.GetString("AresCalOrthoInertiaPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoInertiaShortTitle {
        get {
            return ResourceManager.GetString("AresCalOrthoInertiaShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoInertiaTitle {
        get {
            return ResourceManager.GetString("AresCalOrthoInertiaTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoPhaseBadGeomAres {
        get {
            return ResourceManager.GetString("AresCalOrthoPhaseBadGeomAres", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoPhaseDesc {
        get {
            return ResourceManager.GetString("AresCalOrthoPhaseDesc", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoPhasePrompt {
        get {
            return ResourceManager.GetString("AresCalOrthoPhasePrompt", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoPhaseShortTitle {
        get {
            return ResourceManager.GetString("AresCalOrthoPhaseShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOrthoPhaseTitle {
        get {
            return ResourceManager.GetString("AresCalOrthoPhaseTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOSPNormalPositionDesc {
        get {
            return ResourceManager.GetString("AresCalOSPNormalPositionDesc", resourceCulture);
        }
    }
    
    internal static string AresCalOSPNormalPositionPrompt {
        get {
            return ResourceManager.GetString("AresCalOSPNormalPositionPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalOSPNormalPositionShortTitle {
        get {
            return ResourceManager.GetString("AresCalOSPNormalPositionShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOSPNormalPositionTitle {
        get {
            return ResourceManager.GetString("AresCalOSPNormalPositionTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOSPNormalSetPtDesc {
        get {
            return ResourceManager.GetString("AresCalOSPNormalSetPtDesc", resourceCulture);
        }
    }
    
    internal static string AresCalOSPNormalSetPtPrompt {
        get {
            return ResourceManager.GetString("AresCalOSPNormalSetPtPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalOSPNormalSetPtShortTitle {
        get {
            return ResourceManager.GetString("AresCalOSPNormalSetPtShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalOSPNormalSetPtTitle {
        get {
            return ResourceManager.GetString("AresCalOSPNormalSetPtTitle", resourceCulture);
        }
    }
    
    internal static string AresCalPhaseBadGeomAres {
        get {
            return ResourceManager.GetString("AresCalPhaseBadGeomAres", resourceCulture);
        }
    }
    
    internal static string AresCalPhaseBadGeomDMA {
        get {
            return ResourceManager.GetString("AresCalPhaseBadGeomDMA", resourceCulture);
        }
    }
    
    internal static string AresCalPhaseBadGeomRSA {
        get {
            return ResourceManager.GetString("AresCalPhaseBadGeomRSA", resourceCulture);
        }
    }
    
    internal static string AresCalPhaseDesc {
        get {
            return ResourceManager.GetString("AresCalPhaseDesc", resourceCulture);
        }
    }
    
    internal static string AresCalPhasePrompt {
        get {
            return ResourceManager.GetString("AresCalPhasePrompt", resourceCulture);
        }
    }
    
    internal static string AresCalPhaseShortTitle {
        get {
            return ResourceManager.GetString("AresCalPhaseShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalPhaseTitle {
        get {
            return ResourceManager.GetString("AresCalPhaseTitle", resourceCulture);
        }
    }
    
    internal static string AresCalRestoreDesc {
        get {
            return ResourceManager.GetString("AresCalRestoreDesc", resourceCulture);
        }
    }
    
    internal static string AresCalRestorePrompt {
        get {
            return ResourceManager.GetString("AresCalRestorePrompt", resourceCulture);
        }
    }
    
    internal static string AresCalRestoreShortTitle {
        get {
            return ResourceManager.GetString("AresCalRestoreShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalRestoreTitle {
        get {
            return ResourceManager.GetString("AresCalRestoreTitle", resourceCulture);
        }
    }
    
    internal static string AresCalXdCompDesc {
        get {
            return ResourceManager.GetString("AresCalXdCompDesc", resourceCulture);
        }
    }
    
    internal static string AresCalXdCompHeader {
        get {
            return ResourceManager.GetString("AresCalXdCompHeader", resourceCulture);
        }
    }
    
    internal static string AresCalXdCompPrompt {
        get {
            return ResourceManager.GetString("AresCalXdCompPrompt", resourceCulture);
        }
    }
    
    internal static string AresCalXdCompShortTitle {
        get {
            return ResourceManager.GetString("AresCalXdCompShortTitle", resourceCulture);
        }
    }
    
    internal static string AresCalXdCompTitle {
        get {
            return ResourceManager.GetString("AresCalXdCompTitle", resourceCulture);
        }
    }
    
    internal static string AresCodeSyncher_DoKernelUpdate_Embedded_code_update_failed___See_notification_log_for_additional_information {
        get {
            return ResourceManager.GetString("AresCodeSyncher_DoKernelUpdate_Embedded_code_update_failed___See_notification_log" +
                    "_for_additional_information", resourceCulture);
        }
    }
    
    internal static string AresDatabaseDefaults {
        get {
            return ResourceManager.GetString("AresDatabaseDefaults", resourceCulture);
        }
    }
    
    internal static string AresExperimentDetails_AresExperimentDetails_Parameters {
        get {
            return ResourceManager.GetString("AresExperimentDetails_AresExperimentDetails_Parameters", resourceCulture);
        }
    }
    
    internal static string ARESG2CalOptions {
        get {
            return ResourceManager.GetString("ARESG2CalOptions", resourceCulture);
        }
    }
    
    internal static string ARESG2CalOptionstitle {
        get {
            return ResourceManager.GetString("ARESG2CalOptionstitle", resourceCulture);
        }
    }
    
    internal static string AresG2Client {
        get {
            return ResourceManager.GetString("AresG2Client", resourceCulture);
        }
    }
    
    internal static string AresG2ConfigPanelTitle {
        get {
            return ResourceManager.GetString("AresG2ConfigPanelTitle", resourceCulture);
        }
    }
    
    internal static string ARESG2EOTOptions {
        get {
            return ResourceManager.GetString("ARESG2EOTOptions", resourceCulture);
        }
    }
    
    internal static string ARESG2EOTOptionsTitle {
        get {
            return ResourceManager.GetString("ARESG2EOTOptionsTitle", resourceCulture);
        }
    }
    
    internal static string ARESG2HWOptions {
        get {
            return ResourceManager.GetString("ARESG2HWOptions", resourceCulture);
        }
    }
    
    internal static string ARESG2HWOptionsTitle {
        get {
            return ResourceManager.GetString("ARESG2HWOptionsTitle", resourceCulture);
        }
    }
    
    internal static string AresG2InfoOptions {
        get {
            return ResourceManager.GetString("AresG2InfoOptions", resourceCulture);
        }
    }
    
    internal static string AresG2InfoOptionsTitle {
        get {
            return ResourceManager.GetString("AresG2InfoOptionsTitle", resourceCulture);
        }
    }
    
    internal static string ARESG2MainOptions {
        get {
            return ResourceManager.GetString("ARESG2MainOptions", resourceCulture);
        }
    }
    
    internal static string ARESG2MainOptionsTitle {
        get {
            return ResourceManager.GetString("ARESG2MainOptionsTitle", resourceCulture);
        }
    }
    
    internal static string AresG2System {
        get {
            return ResourceManager.GetString("AresG2System", resourceCulture);
        }
    }
    
    internal static string AresLoadingClean {
        get {
            return ResourceManager.GetString("AresLoadingClean", resourceCulture);
        }
    }
    
    internal static string AresLoadingLoad {
        get {
            return ResourceManager.GetString("AresLoadingLoad", resourceCulture);
        }
    }
    
    internal static string AresLoadingTrim {
        get {
            return ResourceManager.GetString("AresLoadingTrim", resourceCulture);
        }
    }
    
    internal static string AresGeomCalTabTitle {
        get {
            return ResourceManager.GetString("AresGeomCalTabTitle", resourceCulture);
        }
    }
    
    internal static string AresGeomCalTabTooltip {
        get {
            return ResourceManager.GetString("AresGeomCalTabTooltip", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_DMAEncoderCalDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_DMAEncoderCalDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_DMAInertiaMassDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_DMAInertiaMassDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_DMAInertiaPhaseDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_DMAInertiaPhaseDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_DMALcdCmdFail {
        get {
            return ResourceManager.GetString("AresInfoMsg_DMALcdCmdFail", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_DMALcdMeasure {
        get {
            return ResourceManager.GetString("AresInfoMsg_DMALcdMeasure", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_DMALcdPreload {
        get {
            return ResourceManager.GetString("AresInfoMsg_DMALcdPreload", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_DMALcdStart {
        get {
            return ResourceManager.GetString("AresInfoMsg_DMALcdStart", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_DMALcdStop {
        get {
            return ResourceManager.GetString("AresInfoMsg_DMALcdStop", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_ImpairmentsDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_ImpairmentsDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_JamParam {
        get {
            return ResourceManager.GetString("AresInfoMsg_JamParam", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_MaxPtsAbort {
        get {
            return ResourceManager.GetString("AresInfoMsg_MaxPtsAbort", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_MotorMapDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_MotorMapDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_MotorTorqueCorrDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_MotorTorqueCorrDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_OSPForcePosDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_OSPForcePosDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_OSPInertiaDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_OSPInertiaDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_OSPPhaseCalDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_OSPPhaseCalDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_ParamUpdate {
        get {
            return ResourceManager.GetString("AresInfoMsg_ParamUpdate", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_PhaseCalDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_PhaseCalDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_ProcTweak {
        get {
            return ResourceManager.GetString("AresInfoMsg_ProcTweak", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_RunState {
        get {
            return ResourceManager.GetString("AresInfoMsg_RunState", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendAbort {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendAbort", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendAcqEnd {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendAcqEnd", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendClearErrors {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendClearErrors", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendGotoNext {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendGotoNext", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendOverride {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendOverride", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendPause {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendPause", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendReset {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendReset", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendResume {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendResume", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendStart {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendStart", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_SendStop {
        get {
            return ResourceManager.GetString("AresInfoMsg_SendStop", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_TempOffsetUpdate {
        get {
            return ResourceManager.GetString("AresInfoMsg_TempOffsetUpdate", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_TestDone {
        get {
            return ResourceManager.GetString("AresInfoMsg_TestDone", resourceCulture);
        }
    }
    
    internal static string AresInfoMsg_Unknown {
        get {
            return ResourceManager.GetString("AresInfoMsg_Unknown", resourceCulture);
        }
    }
    
    internal static string AresMotorTorqueCalDoc_Description {
        get {
            return ResourceManager.GetString("AresMotorTorqueCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string AresMotorTorqueCalDoc_Header {
        get {
            return ResourceManager.GetString("AresMotorTorqueCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string AresMotorTorqueCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("AresMotorTorqueCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string AresMotorTorqueCalDoc_Title {
        get {
            return ResourceManager.GetString("AresMotorTorqueCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string AresMotorTorquePanel_onCommit_ {
        get {
            return ResourceManager.GetString("AresMotorTorquePanel_onCommit_", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap AresNormalCalImage {
        get {
            object obj = ResourceManager.GetObject("AresNormalCalImage", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ARESRealTimePanel_ARESRealTimePanel_Real_time {
        get {
            return ResourceManager.GetString("ARESRealTimePanel_ARESRealTimePanel_Real_time", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap AresTorqueCalImage {
        get {
            object obj = ResourceManager.GetObject("AresTorqueCalImage", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string AresXducerCalDoc_Description {
        get {
            return ResourceManager.GetString("AresXducerCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string AresXducerCalDoc_Header {
        get {
            return ResourceManager.GetString("AresXducerCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string AresXducerCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("AresXducerCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string AresXducerCalDoc_Title {
        get {
            return ResourceManager.GetString("AresXducerCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState00 {
        get {
            return ResourceManager.GetString("AresXducerCalState00", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState01 {
        get {
            return ResourceManager.GetString("AresXducerCalState01", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState010 {
        get {
            return ResourceManager.GetString("AresXducerCalState010", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState011 {
        get {
            return ResourceManager.GetString("AresXducerCalState011", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState012 {
        get {
            return ResourceManager.GetString("AresXducerCalState012", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState013 {
        get {
            return ResourceManager.GetString("AresXducerCalState013", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState014 {
        get {
            return ResourceManager.GetString("AresXducerCalState014", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState015 {
        get {
            return ResourceManager.GetString("AresXducerCalState015", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState016 {
        get {
            return ResourceManager.GetString("AresXducerCalState016", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState017 {
        get {
            return ResourceManager.GetString("AresXducerCalState017", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState019 {
        get {
            return ResourceManager.GetString("AresXducerCalState019", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState02 {
        get {
            return ResourceManager.GetString("AresXducerCalState02", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState020 {
        get {
            return ResourceManager.GetString("AresXducerCalState020", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState03 {
        get {
            return ResourceManager.GetString("AresXducerCalState03", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState04 {
        get {
            return ResourceManager.GetString("AresXducerCalState04", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState05 {
        get {
            return ResourceManager.GetString("AresXducerCalState05", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState06 {
        get {
            return ResourceManager.GetString("AresXducerCalState06", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState07 {
        get {
            return ResourceManager.GetString("AresXducerCalState07", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState08 {
        get {
            return ResourceManager.GetString("AresXducerCalState08", resourceCulture);
        }
    }
    
    internal static string AresXducerCalState09 {
        get {
            return ResourceManager.GetString("AresXducerCalState09", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap arrow_right_green {
        get {
            object obj = ResourceManager.GetObject("arrow_right_green", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap AxialForceLarge {
        get {
            object obj = ResourceManager.GetObject("AxialForceLarge", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string AxialForcePaneTitle {
        get {
            return ResourceManager.GetString("AxialForcePaneTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap AxialSmall {
        get {
            object obj = ResourceManager.GetObject("AxialSmall", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap bullet_ball_yellow_error {
        get {
            object obj = ResourceManager.GetObject("bullet_ball_yellow_error", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap bullet_ball_yellow_ok {
        get {
            object obj = ResourceManager.GetObject("bullet_ball_yellow_ok", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string CalibrationCheckCompleted {
        get {
            return ResourceManager.GetString("CalibrationCheckCompleted", resourceCulture);
        }
    }
    
    internal static string CalibrationCompleted {
        get {
            return ResourceManager.GetString("CalibrationCompleted", resourceCulture);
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
    
    internal static string CameraPanelImageName {
        get {
            return ResourceManager.GetString("CameraPanelImageName", resourceCulture);
        }
    }
    
    internal static string CameraPanelImageName1 {
        get {
            return ResourceManager.GetString("CameraPanelImageName1", resourceCulture);
        }
    }
    
    internal static string CameraPanelImageTitle {
        get {
            return ResourceManager.GetString("CameraPanelImageTitle", resourceCulture);
        }
    }
    
    internal static string CameraPanelImageTitle1 {
        get {
            return ResourceManager.GetString("CameraPanelImageTitle1", resourceCulture);
        }
    }
    
    internal static string CECode {
        get {
            return ResourceManager.GetString("CECode", resourceCulture);
        }
    }
    
    internal static string CELoader {
        get {
            return ResourceManager.GetString("CELoader", resourceCulture);
        }
    }
    
    internal static string CEStrings {
        get {
            return ResourceManager.GetString("CEStrings", resourceCulture);
        }
    }
    
    internal static string CEUpdate {
        get {
            return ResourceManager.GetString("CEUpdate", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap chart {
        get {
            object obj = ResourceManager.GetObject("chart", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string CheckingCalibration {
        get {
            return ResourceManager.GetString("CheckingCalibration", resourceCulture);
        }
    }
    
    internal static string ClampMass_ClampMassCalTitle {
        get {
            return ResourceManager.GetString("ClampMass_ClampMassCalTitle", resourceCulture);
        }
    }
    
    internal static string ClampMass_OffsetMassCalTitle {
        get {
            return ResourceManager.GetString("ClampMass_OffsetMassCalTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap ClampMgr {
        get {
            object obj = ResourceManager.GetObject("ClampMgr", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap clear_normalforce_16 {
        get {
            object obj = ResourceManager.GetObject("clear_normalforce_16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ClientIDPanel_Tick_Client_0_ {
        get {
            return ResourceManager.GetString("ClientIDPanel_Tick_Client_0_", resourceCulture);
        }
    }
    
    internal static string ClientIDPanel_Tick_Master {
        get {
            return ResourceManager.GetString("ClientIDPanel_Tick_Master", resourceCulture);
        }
    }
    
    internal static string ClientIDPanel_Tick_Offline {
        get {
            return ResourceManager.GetString("ClientIDPanel_Tick_Offline", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_doNextPos_Calculate___ {
        get {
            return ResourceManager.GetString("CommutationCalPanel_doNextPos_Calculate___", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_doNextPos_Calibrate_Position_ {
        get {
            return ResourceManager.GetString("CommutationCalPanel_doNextPos_Calibrate_Position_", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_enableUI_Reset {
        get {
            return ResourceManager.GetString("CommutationCalPanel_enableUI_Reset", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_enableUI_Stop {
        get {
            return ResourceManager.GetString("CommutationCalPanel_enableUI_Stop", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_endCalMode_Commit_Comm_Angle_Calculation_ {
        get {
            return ResourceManager.GetString("CommutationCalPanel_endCalMode_Commit_Comm_Angle_Calculation_", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_endCalMode_New_Commutation_Angle___0_ {
        get {
            return ResourceManager.GetString("CommutationCalPanel_endCalMode_New_Commutation_Angle___0_", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_init_Commutation_Angle_Calibration {
        get {
            return ResourceManager.GetString("CommutationCalPanel_init_Commutation_Angle_Calibration", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_onApplyCal_Updated_Commutation_angle___0____Deviation___1__ {
        get {
            return ResourceManager.GetString("CommutationCalPanel_onApplyCal_Updated_Commutation_angle___0____Deviation___1__", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_onResetCal_Restored_Commutation_angle___0_ {
        get {
            return ResourceManager.GetString("CommutationCalPanel_onResetCal_Restored_Commutation_angle___0_", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_onStopBtn_Sending_Motor_Stop {
        get {
            return ResourceManager.GetString("CommutationCalPanel_onStopBtn_Sending_Motor_Stop", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_Tick_Abort_Cal__Motor_in_Error_state {
        get {
            return ResourceManager.GetString("CommutationCalPanel_Tick_Abort_Cal__Motor_in_Error_state", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_Tick_Comm_Angle___0__Deviation___1_ {
        get {
            return ResourceManager.GetString("CommutationCalPanel_Tick_Comm_Angle___0__Deviation___1_", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_Tick_Completed_State___0__Time___1_ {
        get {
            return ResourceManager.GetString("CommutationCalPanel_Tick_Completed_State___0__Time___1_", resourceCulture);
        }
    }
    
    internal static string CommutationCalPanel_Tick_Seeking_Position___0__Elapsed_Time___1__s {
        get {
            return ResourceManager.GetString("CommutationCalPanel_Tick_Seeking_Position___0__Elapsed_Time___1__s", resourceCulture);
        }
    }
    
    internal static string ComplianceTypicalValue {
        get {
            return ResourceManager.GetString("ComplianceTypicalValue", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap Computer {
        get {
            object obj = ResourceManager.GetObject("Computer", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap control_panel {
        get {
            object obj = ResourceManager.GetObject("control_panel", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap control_panel2 {
        get {
            object obj = ResourceManager.GetObject("control_panel2", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ControlScalarViewTitle {
        get {
            return ResourceManager.GetString("ControlScalarViewTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap CoolingIcon {
        get {
            object obj = ResourceManager.GetObject("CoolingIcon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string CreepPretestFormStr1 {
        get {
            return ResourceManager.GetString("CreepPretestFormStr1", resourceCulture);
        }
    }
    
    internal static string CreepPretestFormStr2 {
        get {
            return ResourceManager.GetString("CreepPretestFormStr2", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap data_disk {
        get {
            object obj = ResourceManager.GetObject("data_disk", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string DescriptionForAvailableUpdate {
        get {
            return ResourceManager.GetString("DescriptionForAvailableUpdate", resourceCulture);
        }
    }
    
    internal static string Dielectric {
        get {
            return ResourceManager.GetString("Dielectric", resourceCulture);
        }
    }
    
    internal static string DMA_TCCalDocDescription {
        get {
            return ResourceManager.GetString("DMA_TCCalDocDescription", resourceCulture);
        }
    }
    
    internal static string DMA_TCCalDocHeader {
        get {
            return ResourceManager.GetString("DMA_TCCalDocHeader", resourceCulture);
        }
    }
    
    internal static string DMA_TCCalDocShortTitle {
        get {
            return ResourceManager.GetString("DMA_TCCalDocShortTitle", resourceCulture);
        }
    }
    
    internal static string DMA_TCCalDocTitle {
        get {
            return ResourceManager.GetString("DMA_TCCalDocTitle", resourceCulture);
        }
    }
    
    internal static string DMABearingRampCalDoc_Description {
        get {
            return ResourceManager.GetString("DMABearingRampCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMABearingRampCalDoc_Header {
        get {
            return ResourceManager.GetString("DMABearingRampCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMABearingRampCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMABearingRampCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMABearingRampCalDoc_Title {
        get {
            return ResourceManager.GetString("DMABearingRampCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMACalADGainPrompt {
        get {
            return ResourceManager.GetString("DMACalADGainPrompt", resourceCulture);
        }
    }
    
    internal static string DMACalFilterPrompt {
        get {
            return ResourceManager.GetString("DMACalFilterPrompt", resourceCulture);
        }
    }
    
    internal static string DMACalibrationSummaryTitle {
        get {
            return ResourceManager.GetString("DMACalibrationSummaryTitle", resourceCulture);
        }
    }
    
    internal static string DMACalSummaryDoc_Description {
        get {
            return ResourceManager.GetString("DMACalSummaryDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMACalSummaryDoc_Header {
        get {
            return ResourceManager.GetString("DMACalSummaryDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMACalSummaryDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMACalSummaryDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAChillerAccessory0 {
        get {
            return ResourceManager.GetString("DMAChillerAccessory0", resourceCulture);
        }
    }
    
    internal static string DMAChillerAccessory1 {
        get {
            return ResourceManager.GetString("DMAChillerAccessory1", resourceCulture);
        }
    }
    
    internal static string DMAChillerAccessory2 {
        get {
            return ResourceManager.GetString("DMAChillerAccessory2", resourceCulture);
        }
    }
    
    internal static string DMAChillerAccessory3 {
        get {
            return ResourceManager.GetString("DMAChillerAccessory3", resourceCulture);
        }
    }
    
    internal static string DMAChillerAccessory4 {
        get {
            return ResourceManager.GetString("DMAChillerAccessory4", resourceCulture);
        }
    }
    
    internal static string DMAChillerAccessory5 {
        get {
            return ResourceManager.GetString("DMAChillerAccessory5", resourceCulture);
        }
    }
    
    internal static string DMAChillerAccessory6 {
        get {
            return ResourceManager.GetString("DMAChillerAccessory6", resourceCulture);
        }
    }
    
    internal static string DMAClampCal_CalDoc_Title {
        get {
            return ResourceManager.GetString("DMAClampCal_CalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMAClampCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAClampCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAClampCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAClampCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAClampCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAClampCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap DMAClampCalibration {
        get {
            object obj = ResourceManager.GetObject("DMAClampCalibration", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string DMAClampCompliance_Commit {
        get {
            return ResourceManager.GetString("DMAClampCompliance_Commit", resourceCulture);
        }
    }
    
    internal static string DMAClampName {
        get {
            return ResourceManager.GetString("DMAClampName", resourceCulture);
        }
    }
    
    internal static string DMAClampSummary_CalDoc_Title {
        get {
            return ResourceManager.GetString("DMAClampSummary_CalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMACntrlParameterAmplitude {
        get {
            return ResourceManager.GetString("DMACntrlParameterAmplitude", resourceCulture);
        }
    }
    
    internal static string DMACntrlParameterDisplacement {
        get {
            return ResourceManager.GetString("DMACntrlParameterDisplacement", resourceCulture);
        }
    }
    
    internal static string DMACntrlParameterForce {
        get {
            return ResourceManager.GetString("DMACntrlParameterForce", resourceCulture);
        }
    }
    
    internal static string DMACntrlParameterHenckyStrain {
        get {
            return ResourceManager.GetString("DMACntrlParameterHenckyStrain", resourceCulture);
        }
    }
    
    internal static string DMACntrlParameterStrain {
        get {
            return ResourceManager.GetString("DMACntrlParameterStrain", resourceCulture);
        }
    }
    
    internal static string DMACntrlParameterStress {
        get {
            return ResourceManager.GetString("DMACntrlParameterStress", resourceCulture);
        }
    }
    
    internal static string DMAControlPanelTitle {
        get {
            return ResourceManager.GetString("DMAControlPanelTitle", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCalDesc {
        get {
            return ResourceManager.GetString("DMAEncoderCalDesc", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCalPrompt {
        get {
            return ResourceManager.GetString("DMAEncoderCalPrompt", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCalShortTitle {
        get {
            return ResourceManager.GetString("DMAEncoderCalShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCalTitle {
        get {
            return ResourceManager.GetString("DMAEncoderCalTitle", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCorrCal_OnCommit {
        get {
            return ResourceManager.GetString("DMAEncoderCorrCal_OnCommit", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCorrCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAEncoderCorrCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCorrCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAEncoderCorrCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCorrCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAEncoderCorrCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCorrCalDoc_Title {
        get {
            return ResourceManager.GetString("DMAEncoderCorrCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMAEncoderCorrCalPrompt {
        get {
            return ResourceManager.GetString("DMAEncoderCorrCalPrompt", resourceCulture);
        }
    }
    
    internal static string DMAEngineeringPanelTitle {
        get {
            return ResourceManager.GetString("DMAEngineeringPanelTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap DMAForceCal {
        get {
            object obj = ResourceManager.GetObject("DMAForceCal", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap DMAForceCalEmpty {
        get {
            object obj = ResourceManager.GetObject("DMAForceCalEmpty", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string DMAForceCalibrationSummary {
        get {
            return ResourceManager.GetString("DMAForceCalibrationSummary", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap DMAForceCalTare {
        get {
            object obj = ResourceManager.GetObject("DMAForceCalTare", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string DMAForcePosCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAForcePosCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAForcePosCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAForcePosCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAForcePosCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAForcePosCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAForcePosCalDoc_Title {
        get {
            return ResourceManager.GetString("DMAForcePosCalDoc_Title", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap DMAForcePosnCal {
        get {
            object obj = ResourceManager.GetObject("DMAForcePosnCal", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string DMAInertiaMassCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAInertiaMassCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAInertiaMassCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAInertiaMassCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAInertiaMassCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAInertiaMassCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAInertiaMassCalDoc_Title {
        get {
            return ResourceManager.GetString("DMAInertiaMassCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMAInertiaMassCalPrompt {
        get {
            return ResourceManager.GetString("DMAInertiaMassCalPrompt", resourceCulture);
        }
    }
    
    internal static string DMAInertiaMassCommitString {
        get {
            return ResourceManager.GetString("DMAInertiaMassCommitString", resourceCulture);
        }
    }
    
    internal static string DMAInertiaPhaseCalDesc {
        get {
            return ResourceManager.GetString("DMAInertiaPhaseCalDesc", resourceCulture);
        }
    }
    
    internal static string DMAInertiaPhaseCalibrationSummary {
        get {
            return ResourceManager.GetString("DMAInertiaPhaseCalibrationSummary", resourceCulture);
        }
    }
    
    internal static string DMAInertiaPhaseCalPrompt {
        get {
            return ResourceManager.GetString("DMAInertiaPhaseCalPrompt", resourceCulture);
        }
    }
    
    internal static string DMAInertiaPhaseCalShortTitle {
        get {
            return ResourceManager.GetString("DMAInertiaPhaseCalShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAInertiaPhaseCalTitle {
        get {
            return ResourceManager.GetString("DMAInertiaPhaseCalTitle", resourceCulture);
        }
    }
    
    internal static string DMAInertiaPhaseCommitString {
        get {
            return ResourceManager.GetString("DMAInertiaPhaseCommitString", resourceCulture);
        }
    }
    
    internal static string DMAInstrCal_CalDoc_Title {
        get {
            return ResourceManager.GetString("DMAInstrCal_CalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMAInstrCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAInstrCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAInstrCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAInstrCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAInstrCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAInstrCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAInstrumentName {
        get {
            return ResourceManager.GetString("DMAInstrumentName", resourceCulture);
        }
    }
    
    internal static string DMALcdResistance_CalDoc_Header {
        get {
            return ResourceManager.GetString("DMALcdResistance_CalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMALcdResistance_CalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMALcdResistance_CalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMALcdResistance_CalDoc_Title {
        get {
            return ResourceManager.GetString("DMALcdResistance_CalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMALcdResistance_Description {
        get {
            return ResourceManager.GetString("DMALcdResistance_Description", resourceCulture);
        }
    }
    
    internal static string DMALcdResistanceMsg {
        get {
            return ResourceManager.GetString("DMALcdResistanceMsg", resourceCulture);
        }
    }
    
    internal static string DMALeveling_CalDoc_Header {
        get {
            return ResourceManager.GetString("DMALeveling_CalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMALeveling_CalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMALeveling_CalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMALeveling_CalDoc_Title {
        get {
            return ResourceManager.GetString("DMALeveling_CalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMALeveling_Description {
        get {
            return ResourceManager.GetString("DMALeveling_Description", resourceCulture);
        }
    }
    
    internal static string DMALevelingCalibrationSummary {
        get {
            return ResourceManager.GetString("DMALevelingCalibrationSummary", resourceCulture);
        }
    }
    
    internal static string DMALevelingCalPrompt {
        get {
            return ResourceManager.GetString("DMALevelingCalPrompt", resourceCulture);
        }
    }
    
    internal static string DMAMagCalPrompt1 {
        get {
            return ResourceManager.GetString("DMAMagCalPrompt1", resourceCulture);
        }
    }
    
    internal static string DMAMagCalPrompt2 {
        get {
            return ResourceManager.GetString("DMAMagCalPrompt2", resourceCulture);
        }
    }
    
    internal static string DMAMagCalTitle {
        get {
            return ResourceManager.GetString("DMAMagCalTitle", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_ACS2 {
        get {
            return ResourceManager.GetString("DMAPanelMain_ACS2", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_ACS3 {
        get {
            return ResourceManager.GetString("DMAPanelMain_ACS3", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_ACS4 {
        get {
            return ResourceManager.GetString("DMAPanelMain_ACS4", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_ACSAccy {
        get {
            return ResourceManager.GetString("DMAPanelMain_ACSAccy", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Active {
        get {
            return ResourceManager.GetString("DMAPanelMain_Active", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_CheckTempTitle {
        get {
            return ResourceManager.GetString("DMAPanelMain_CheckTempTitle", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Closed {
        get {
            return ResourceManager.GetString("DMAPanelMain_Closed", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_ClosedActive {
        get {
            return ResourceManager.GetString("DMAPanelMain_ClosedActive", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_ClosedStandby {
        get {
            return ResourceManager.GetString("DMAPanelMain_ClosedStandby", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Cool {
        get {
            return ResourceManager.GetString("DMAPanelMain_Cool", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_CoolingGas {
        get {
            return ResourceManager.GetString("DMAPanelMain_CoolingGas", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Fault {
        get {
            return ResourceManager.GetString("DMAPanelMain_Fault", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Fill {
        get {
            return ResourceManager.GetString("DMAPanelMain_Fill", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Furnace {
        get {
            return ResourceManager.GetString("DMAPanelMain_Furnace", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_GCA {
        get {
            return ResourceManager.GetString("DMAPanelMain_GCA", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_GCAAccy {
        get {
            return ResourceManager.GetString("DMAPanelMain_GCAAccy", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_GCADisable {
        get {
            return ResourceManager.GetString("DMAPanelMain_GCADisable", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_GCAEnable {
        get {
            return ResourceManager.GetString("DMAPanelMain_GCAEnable", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_GCAFill {
        get {
            return ResourceManager.GetString("DMAPanelMain_GCAFill", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_NitrogenRecommended {
        get {
            return ResourceManager.GetString("DMAPanelMain_NitrogenRecommended", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_None {
        get {
            return ResourceManager.GetString("DMAPanelMain_None", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_NPC {
        get {
            return ResourceManager.GetString("DMAPanelMain_NPC", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_NPCAccy {
        get {
            return ResourceManager.GetString("DMAPanelMain_NPCAccy", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_OnTemp {
        get {
            return ResourceManager.GetString("DMAPanelMain_OnTemp", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Open {
        get {
            return ResourceManager.GetString("DMAPanelMain_Open", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Purge {
        get {
            return ResourceManager.GetString("DMAPanelMain_Purge", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_RH {
        get {
            return ResourceManager.GetString("DMAPanelMain_RH", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_RHAccy {
        get {
            return ResourceManager.GetString("DMAPanelMain_RHAccy", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_Standby {
        get {
            return ResourceManager.GetString("DMAPanelMain_Standby", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_TempHi {
        get {
            return ResourceManager.GetString("DMAPanelMain_TempHi", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_TempLow {
        get {
            return ResourceManager.GetString("DMAPanelMain_TempLow", resourceCulture);
        }
    }
    
    internal static string DMAPanelMain_TempStat {
        get {
            return ResourceManager.GetString("DMAPanelMain_TempStat", resourceCulture);
        }
    }
    
    internal static string DMAPhaseCalibrationSummary {
        get {
            return ResourceManager.GetString("DMAPhaseCalibrationSummary", resourceCulture);
        }
    }
    
    internal static string DMAPowerAmpOffset_onCommit {
        get {
            return ResourceManager.GetString("DMAPowerAmpOffset_onCommit", resourceCulture);
        }
    }
    
    internal static string DMAPowerAmpOffsetCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAPowerAmpOffsetCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAPowerAmpOffsetCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAPowerAmpOffsetCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAPowerAmpOffsetCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAPowerAmpOffsetCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAPowerAmpOffsetCalDoc_Title {
        get {
            return ResourceManager.GetString("DMAPowerAmpOffsetCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCal_OnCommit {
        get {
            return ResourceManager.GetString("DMAShaftMassCal_OnCommit", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCalCurrentError {
        get {
            return ResourceManager.GetString("DMAShaftMassCalCurrentError", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAShaftMassCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAShaftMassCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAShaftMassCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCalDoc_Title {
        get {
            return ResourceManager.GetString("DMAShaftMassCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCalFormatError {
        get {
            return ResourceManager.GetString("DMAShaftMassCalFormatError", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCalPrompt {
        get {
            return ResourceManager.GetString("DMAShaftMassCalPrompt", resourceCulture);
        }
    }
    
    internal static string DMAShaftMassCalVoltRangeError {
        get {
            return ResourceManager.GetString("DMAShaftMassCalVoltRangeError", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_Mot {
        get {
            return ResourceManager.GetString("DMAStaBar_Mot", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_MotCreep {
        get {
            return ResourceManager.GetString("DMAStaBar_MotCreep", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_MotFloat {
        get {
            return ResourceManager.GetString("DMAStaBar_MotFloat", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_MotLock {
        get {
            return ResourceManager.GetString("DMAStaBar_MotLock", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_MotOff {
        get {
            return ResourceManager.GetString("DMAStaBar_MotOff", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_MotPreload {
        get {
            return ResourceManager.GetString("DMAStaBar_MotPreload", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_MotUnknown {
        get {
            return ResourceManager.GetString("DMAStaBar_MotUnknown", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_MotUnlock {
        get {
            return ResourceManager.GetString("DMAStaBar_MotUnlock", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_OSDirect {
        get {
            return ResourceManager.GetString("DMAStaBar_OSDirect", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_OSF {
        get {
            return ResourceManager.GetString("DMAStaBar_OSF", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_OSM {
        get {
            return ResourceManager.GetString("DMAStaBar_OSM", resourceCulture);
        }
    }
    
    internal static string DMAStaBar_OSS {
        get {
            return ResourceManager.GetString("DMAStaBar_OSS", resourceCulture);
        }
    }
    
    internal static string DMAStatbar_AirBearingError {
        get {
            return ResourceManager.GetString("DMAStatbar_AirBearingError", resourceCulture);
        }
    }
    
    internal static string DMAStatbar_AirBearingOK {
        get {
            return ResourceManager.GetString("DMAStatbar_AirBearingOK", resourceCulture);
        }
    }
    
    internal static string DMAStatBar_EquilTime {
        get {
            return ResourceManager.GetString("DMAStatBar_EquilTime", resourceCulture);
        }
    }
    
    internal static string DMAStatbar_FrameTempError {
        get {
            return ResourceManager.GetString("DMAStatbar_FrameTempError", resourceCulture);
        }
    }
    
    internal static string DMAStatbar_FrameTempOk {
        get {
            return ResourceManager.GetString("DMAStatbar_FrameTempOk", resourceCulture);
        }
    }
    
    internal static string DMAStdyRampCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAStdyRampCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAStdyRampCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAStdyRampCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAStdyRampCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAStdyRampCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAStdyRampCalDoc_Title {
        get {
            return ResourceManager.GetString("DMAStdyRampCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMASteadyRateCalPrompt {
        get {
            return ResourceManager.GetString("DMASteadyRateCalPrompt", resourceCulture);
        }
    }
    
    internal static string DMATempOffsetCalibrationSummary {
        get {
            return ResourceManager.GetString("DMATempOffsetCalibrationSummary", resourceCulture);
        }
    }
    
    internal static string DMATestOptions {
        get {
            return ResourceManager.GetString("DMATestOptions", resourceCulture);
        }
    }
    
    internal static string DMATestOptionsTitle {
        get {
            return ResourceManager.GetString("DMATestOptionsTitle", resourceCulture);
        }
    }
    
    internal static string DMAThermocoupleCommitMsg {
        get {
            return ResourceManager.GetString("DMAThermocoupleCommitMsg", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalDoc_Description {
        get {
            return ResourceManager.GetString("DMAXducerCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalDoc_Header {
        get {
            return ResourceManager.GetString("DMAXducerCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("DMAXducerCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalDoc_Title {
        get {
            return ResourceManager.GetString("DMAXducerCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState10 {
        get {
            return ResourceManager.GetString("DMAXducerCalState10", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState11 {
        get {
            return ResourceManager.GetString("DMAXducerCalState11", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState12 {
        get {
            return ResourceManager.GetString("DMAXducerCalState12", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState13 {
        get {
            return ResourceManager.GetString("DMAXducerCalState13", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState14 {
        get {
            return ResourceManager.GetString("DMAXducerCalState14", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState15 {
        get {
            return ResourceManager.GetString("DMAXducerCalState15", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState16 {
        get {
            return ResourceManager.GetString("DMAXducerCalState16", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState17 {
        get {
            return ResourceManager.GetString("DMAXducerCalState17", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState18 {
        get {
            return ResourceManager.GetString("DMAXducerCalState18", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState19 {
        get {
            return ResourceManager.GetString("DMAXducerCalState19", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState20 {
        get {
            return ResourceManager.GetString("DMAXducerCalState20", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState21 {
        get {
            return ResourceManager.GetString("DMAXducerCalState21", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState22 {
        get {
            return ResourceManager.GetString("DMAXducerCalState22", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState23 {
        get {
            return ResourceManager.GetString("DMAXducerCalState23", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState24 {
        get {
            return ResourceManager.GetString("DMAXducerCalState24", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState25 {
        get {
            return ResourceManager.GetString("DMAXducerCalState25", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState26 {
        get {
            return ResourceManager.GetString("DMAXducerCalState26", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState27 {
        get {
            return ResourceManager.GetString("DMAXducerCalState27", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState28 {
        get {
            return ResourceManager.GetString("DMAXducerCalState28", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState29 {
        get {
            return ResourceManager.GetString("DMAXducerCalState29", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState30 {
        get {
            return ResourceManager.GetString("DMAXducerCalState30", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState31 {
        get {
            return ResourceManager.GetString("DMAXducerCalState31", resourceCulture);
        }
    }
    
    internal static string DMAXducerCalState32 {
        get {
            return ResourceManager.GetString("DMAXducerCalState32", resourceCulture);
        }
    }
    
    internal static string DMDOscillationpanel {
        get {
            return ResourceManager.GetString("DMDOscillationpanel", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap document_chart {
        get {
            object obj = ResourceManager.GetObject("document_chart", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap document_gear {
        get {
            object obj = ResourceManager.GetObject("document_gear", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap document_plain {
        get {
            object obj = ResourceManager.GetObject("document_plain", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap DualCant_Clamp_200x200 {
        get {
            object obj = ResourceManager.GetObject("DualCant_Clamp_200x200", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap Enter {
        get {
            object obj = ResourceManager.GetObject("Enter", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap environmental_large {
        get {
            object obj = ResourceManager.GetObject("environmental_large", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap environmental_small {
        get {
            object obj = ResourceManager.GetObject("environmental_small", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string EnvironmentalPaneTitle {
        get {
            return ResourceManager.GetString("EnvironmentalPaneTitle", resourceCulture);
        }
    }
    
    internal static string ErrorString {
        get {
            return ResourceManager.GetString("ErrorString", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap experiment_edit {
        get {
            object obj = ResourceManager.GetObject("experiment_edit", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap experiment_edit16x16 {
        get {
            object obj = ResourceManager.GetObject("experiment_edit16x16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap ExpressDocument {
        get {
            object obj = ResourceManager.GetObject("ExpressDocument", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string FailCopyTestSettings {
        get {
            return ResourceManager.GetString("FailCopyTestSettings", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap fileicon {
        get {
            object obj = ResourceManager.GetObject("fileicon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string filterCalCommit {
        get {
            return ResourceManager.GetString("filterCalCommit", resourceCulture);
        }
    }
    
    internal static string filterCalCommitFailed {
        get {
            return ResourceManager.GetString("filterCalCommitFailed", resourceCulture);
        }
    }
    
    internal static string filterCalCommitHigh {
        get {
            return ResourceManager.GetString("filterCalCommitHigh", resourceCulture);
        }
    }
    
    internal static string filterCalCommitHighOsp {
        get {
            return ResourceManager.GetString("filterCalCommitHighOsp", resourceCulture);
        }
    }
    
    internal static string filterCalCommitLow {
        get {
            return ResourceManager.GetString("filterCalCommitLow", resourceCulture);
        }
    }
    
    internal static string filterCalCommitLowOsp {
        get {
            return ResourceManager.GetString("filterCalCommitLowOsp", resourceCulture);
        }
    }
    
    internal static string filterCalCommitMed {
        get {
            return ResourceManager.GetString("filterCalCommitMed", resourceCulture);
        }
    }
    
    internal static string filterCalCommitMedOsp {
        get {
            return ResourceManager.GetString("filterCalCommitMedOsp", resourceCulture);
        }
    }
    
    internal static string FilterCalDoc_Description {
        get {
            return ResourceManager.GetString("FilterCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string FilterCalDoc_Header {
        get {
            return ResourceManager.GetString("FilterCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string FilterCalDoc_Title {
        get {
            return ResourceManager.GetString("FilterCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string filterCalPanel1Text {
        get {
            return ResourceManager.GetString("filterCalPanel1Text", resourceCulture);
        }
    }
    
    internal static string filterCalPanel2Text {
        get {
            return ResourceManager.GetString("filterCalPanel2Text", resourceCulture);
        }
    }
    
    internal static string filterCalPanel3Text {
        get {
            return ResourceManager.GetString("filterCalPanel3Text", resourceCulture);
        }
    }
    
    internal static string filterCalPanel4Text {
        get {
            return ResourceManager.GetString("filterCalPanel4Text", resourceCulture);
        }
    }
    
    internal static string filterCalPanel5Text {
        get {
            return ResourceManager.GetString("filterCalPanel5Text", resourceCulture);
        }
    }
    
    internal static string filterCalPanel6Text {
        get {
            return ResourceManager.GetString("filterCalPanel6Text", resourceCulture);
        }
    }
    
    internal static string filterCalPanel6TextDMA {
        get {
            return ResourceManager.GetString("filterCalPanel6TextDMA", resourceCulture);
        }
    }
    
    internal static string filterCalReset {
        get {
            return ResourceManager.GetString("filterCalReset", resourceCulture);
        }
    }
    
    internal static string filterCalUpdateFailed {
        get {
            return ResourceManager.GetString("filterCalUpdateFailed", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap FloatIcon {
        get {
            object obj = ResourceManager.GetObject("FloatIcon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ForceIncrement {
        get {
            return ResourceManager.GetString("ForceIncrement", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap form_green {
        get {
            object obj = ResourceManager.GetObject("form_green", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap form_green1 {
        get {
            object obj = ResourceManager.GetObject("form_green1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap form_green2 {
        get {
            object obj = ResourceManager.GetObject("form_green2", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap form_green3 {
        get {
            object obj = ResourceManager.GetObject("form_green3", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gap_control_large {
        get {
            object obj = ResourceManager.GetObject("gap_control_large", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gap_control_small {
        get {
            object obj = ResourceManager.GetObject("gap_control_small", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string GapCloseCmdForce {
        get {
            return ResourceManager.GetString("GapCloseCmdForce", resourceCulture);
        }
    }
    
    internal static string GapCloseCmdGotoGap {
        get {
            return ResourceManager.GetString("GapCloseCmdGotoGap", resourceCulture);
        }
    }
    
    internal static string GapCloseCmdHencky {
        get {
            return ResourceManager.GetString("GapCloseCmdHencky", resourceCulture);
        }
    }
    
    internal static string GapCloseCmdRate {
        get {
            return ResourceManager.GetString("GapCloseCmdRate", resourceCulture);
        }
    }
    
    internal static string GapCloseCmdRunning {
        get {
            return ResourceManager.GetString("GapCloseCmdRunning", resourceCulture);
        }
    }
    
    internal static string GapCloseCmdSetGap {
        get {
            return ResourceManager.GetString("GapCloseCmdSetGap", resourceCulture);
        }
    }
    
    internal static string GapClosePrompt {
        get {
            return ResourceManager.GetString("GapClosePrompt", resourceCulture);
        }
    }
    
    internal static string GapControlPanelTitle {
        get {
            return ResourceManager.GetString("GapControlPanelTitle", resourceCulture);
        }
    }
    
    internal static string GapOptions {
        get {
            return ResourceManager.GetString("GapOptions", resourceCulture);
        }
    }
    
    internal static string GapPaneTitle {
        get {
            return ResourceManager.GetString("GapPaneTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap gear_lock {
        get {
            object obj = ResourceManager.GetObject("gear_lock", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gear_stop {
        get {
            object obj = ResourceManager.GetObject("gear_stop", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gear_stop16 {
        get {
            object obj = ResourceManager.GetObject("gear_stop16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gear_view {
        get {
            object obj = ResourceManager.GetObject("gear_view", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gear0 {
        get {
            object obj = ResourceManager.GetObject("gear0", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gear1 {
        get {
            object obj = ResourceManager.GetObject("gear1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gears {
        get {
            object obj = ResourceManager.GetObject("gears", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gears_large {
        get {
            object obj = ResourceManager.GetObject("gears_large", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gears1 {
        get {
            object obj = ResourceManager.GetObject("gears1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap GeometryManager {
        get {
            object obj = ResourceManager.GetObject("GeometryManager", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap GeometryNew1 {
        get {
            object obj = ResourceManager.GetObject("GeometryNew1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string GeomGapTempCalHeader {
        get {
            return ResourceManager.GetString("GeomGapTempCalHeader", resourceCulture);
        }
    }
    
    internal static string GeomMassCalHeader {
        get {
            return ResourceManager.GetString("GeomMassCalHeader", resourceCulture);
        }
    }
    
    internal static string GeomOrientationAngleHeader {
        get {
            return ResourceManager.GetString("GeomOrientationAngleHeader", resourceCulture);
        }
    }
    
    internal static string geomWizardCalDateTime {
        get {
            return ResourceManager.GetString("geomWizardCalDateTime", resourceCulture);
        }
    }
    
    internal static string geomWizardComplianceCalStr {
        get {
            return ResourceManager.GetString("geomWizardComplianceCalStr", resourceCulture);
        }
    }
    
    internal static string geomWizardMassCalStr {
        get {
            return ResourceManager.GetString("geomWizardMassCalStr", resourceCulture);
        }
    }
    
    internal static string geomWizardRefPostionCalStr {
        get {
            return ResourceManager.GetString("geomWizardRefPostionCalStr", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap GoToActive16 {
        get {
            object obj = ResourceManager.GetObject("GoToActive16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gotobackoff {
        get {
            object obj = ResourceManager.GetObject("gotobackoff", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gotogap {
        get {
            object obj = ResourceManager.GetObject("gotogap", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gotoOrientationAngle {
        get {
            object obj = ResourceManager.GetObject("gotoOrientationAngle", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap gototrimgap {
        get {
            object obj = ResourceManager.GetObject("gototrimgap", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string GPIBDetected {
        get {
            return ResourceManager.GetString("GPIBDetected", resourceCulture);
        }
    }
    
    internal static string GPIBNotDetected {
        get {
            return ResourceManager.GetString("GPIBNotDetected", resourceCulture);
        }
    }
    
    internal static string High {
        get {
            return ResourceManager.GetString("High", resourceCulture);
        }
    }
    
    internal static string HOLD {
        get {
            return ResourceManager.GetString("HOLD", resourceCulture);
        }
    }
    
    internal static string IdleString {
        get {
            return ResourceManager.GetString("IdleString", resourceCulture);
        }
    }
    
    internal static string InfoDate00 {
        get {
            return ResourceManager.GetString("InfoDate00", resourceCulture);
        }
    }
    
    internal static string InfoDate01 {
        get {
            return ResourceManager.GetString("InfoDate01", resourceCulture);
        }
    }
    
    internal static string InfoDate02 {
        get {
            return ResourceManager.GetString("InfoDate02", resourceCulture);
        }
    }
    
    internal static string InfoDate03 {
        get {
            return ResourceManager.GetString("InfoDate03", resourceCulture);
        }
    }
    
    internal static string InfoDate04 {
        get {
            return ResourceManager.GetString("InfoDate04", resourceCulture);
        }
    }
    
    internal static string InfoDate05 {
        get {
            return ResourceManager.GetString("InfoDate05", resourceCulture);
        }
    }
    
    internal static string InfoDate06 {
        get {
            return ResourceManager.GetString("InfoDate06", resourceCulture);
        }
    }
    
    internal static string InfoDate07 {
        get {
            return ResourceManager.GetString("InfoDate07", resourceCulture);
        }
    }
    
    internal static string InfoDate08 {
        get {
            return ResourceManager.GetString("InfoDate08", resourceCulture);
        }
    }
    
    internal static string InfoDate09 {
        get {
            return ResourceManager.GetString("InfoDate09", resourceCulture);
        }
    }
    
    internal static string InfoDate10 {
        get {
            return ResourceManager.GetString("InfoDate10", resourceCulture);
        }
    }
    
    internal static string InfoDate11 {
        get {
            return ResourceManager.GetString("InfoDate11", resourceCulture);
        }
    }
    
    internal static string InfoDate12 {
        get {
            return ResourceManager.GetString("InfoDate12", resourceCulture);
        }
    }
    
    internal static string InfoDate13 {
        get {
            return ResourceManager.GetString("InfoDate13", resourceCulture);
        }
    }
    
    internal static string InfoDate14 {
        get {
            return ResourceManager.GetString("InfoDate14", resourceCulture);
        }
    }
    
    internal static string InfoDate15 {
        get {
            return ResourceManager.GetString("InfoDate15", resourceCulture);
        }
    }
    
    internal static string InfoDate16 {
        get {
            return ResourceManager.GetString("InfoDate16", resourceCulture);
        }
    }
    
    internal static string InfoDate17 {
        get {
            return ResourceManager.GetString("InfoDate17", resourceCulture);
        }
    }
    
    internal static string InfoDate18 {
        get {
            return ResourceManager.GetString("InfoDate18", resourceCulture);
        }
    }
    
    internal static string InfoDate19 {
        get {
            return ResourceManager.GetString("InfoDate19", resourceCulture);
        }
    }
    
    internal static string InfoDate20 {
        get {
            return ResourceManager.GetString("InfoDate20", resourceCulture);
        }
    }
    
    internal static string InfoDate21 {
        get {
            return ResourceManager.GetString("InfoDate21", resourceCulture);
        }
    }
    
    internal static string InfoDate22 {
        get {
            return ResourceManager.GetString("InfoDate22", resourceCulture);
        }
    }
    
    internal static string InfoDate23 {
        get {
            return ResourceManager.GetString("InfoDate23", resourceCulture);
        }
    }
    
    internal static string InfoDate24 {
        get {
            return ResourceManager.GetString("InfoDate24", resourceCulture);
        }
    }
    
    internal static string InfoDate25 {
        get {
            return ResourceManager.GetString("InfoDate25", resourceCulture);
        }
    }
    
    internal static string InfoDate26 {
        get {
            return ResourceManager.GetString("InfoDate26", resourceCulture);
        }
    }
    
    internal static string InfoDateCalibration {
        get {
            return ResourceManager.GetString("InfoDateCalibration", resourceCulture);
        }
    }
    
    internal static string InstrStatPanel_Tick_RunTime___0_ {
        get {
            return ResourceManager.GetString("InstrStatPanel_Tick_RunTime___0_", resourceCulture);
        }
    }
    
    internal static string InstrumentInformationAresG2CalTemplate {
        get {
            return ResourceManager.GetString("InstrumentInformationAresG2CalTemplate", resourceCulture);
        }
    }
    
    internal static string InstrumentInformationAresG2SWTemplate {
        get {
            return ResourceManager.GetString("InstrumentInformationAresG2SWTemplate", resourceCulture);
        }
    }
    
    internal static string InstrumentInformationAresG2Template {
        get {
            return ResourceManager.GetString("InstrumentInformationAresG2Template", resourceCulture);
        }
    }
    
    internal static string InstrumentInformationInvalid {
        get {
            return ResourceManager.GetString("InstrumentInformationInvalid", resourceCulture);
        }
    }
    
    internal static string InstrumentInformationUnknown {
        get {
            return ResourceManager.GetString("InstrumentInformationUnknown", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap instrumentsetup {
        get {
            object obj = ResourceManager.GetObject("instrumentsetup", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap instrumentTransducer_Large {
        get {
            object obj = ResourceManager.GetObject("instrumentTransducer_Large", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap instrumentTransducer1 {
        get {
            object obj = ResourceManager.GetObject("instrumentTransducer1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string IseStr000 {
        get {
            return ResourceManager.GetString("IseStr000", resourceCulture);
        }
    }
    
    internal static string IseStr105 {
        get {
            return ResourceManager.GetString("IseStr105", resourceCulture);
        }
    }
    
    internal static string IseStr200 {
        get {
            return ResourceManager.GetString("IseStr200", resourceCulture);
        }
    }
    
    internal static string IseStr201 {
        get {
            return ResourceManager.GetString("IseStr201", resourceCulture);
        }
    }
    
    internal static string IseStr202 {
        get {
            return ResourceManager.GetString("IseStr202", resourceCulture);
        }
    }
    
    internal static string IseStr203 {
        get {
            return ResourceManager.GetString("IseStr203", resourceCulture);
        }
    }
    
    internal static string IseStr300 {
        get {
            return ResourceManager.GetString("IseStr300", resourceCulture);
        }
    }
    
    internal static string IseStr301 {
        get {
            return ResourceManager.GetString("IseStr301", resourceCulture);
        }
    }
    
    internal static string IseStr302 {
        get {
            return ResourceManager.GetString("IseStr302", resourceCulture);
        }
    }
    
    internal static string IseStr303 {
        get {
            return ResourceManager.GetString("IseStr303", resourceCulture);
        }
    }
    
    internal static string IseStr304 {
        get {
            return ResourceManager.GetString("IseStr304", resourceCulture);
        }
    }
    
    internal static string IseStr305 {
        get {
            return ResourceManager.GetString("IseStr305", resourceCulture);
        }
    }
    
    internal static string IseStr306 {
        get {
            return ResourceManager.GetString("IseStr306", resourceCulture);
        }
    }
    
    internal static string IseStr307 {
        get {
            return ResourceManager.GetString("IseStr307", resourceCulture);
        }
    }
    
    internal static string IseStr308 {
        get {
            return ResourceManager.GetString("IseStr308", resourceCulture);
        }
    }
    
    internal static string IseStr309 {
        get {
            return ResourceManager.GetString("IseStr309", resourceCulture);
        }
    }
    
    internal static string IseStr310 {
        get {
            return ResourceManager.GetString("IseStr310", resourceCulture);
        }
    }
    
    internal static string IseStr311 {
        get {
            return ResourceManager.GetString("IseStr311", resourceCulture);
        }
    }
    
    internal static string IseStr312 {
        get {
            return ResourceManager.GetString("IseStr312", resourceCulture);
        }
    }
    
    internal static string IseStr313 {
        get {
            return ResourceManager.GetString("IseStr313", resourceCulture);
        }
    }
    
    internal static string IseStr314 {
        get {
            return ResourceManager.GetString("IseStr314", resourceCulture);
        }
    }
    
    internal static string IseStr400 {
        get {
            return ResourceManager.GetString("IseStr400", resourceCulture);
        }
    }
    
    internal static string IseStr401 {
        get {
            return ResourceManager.GetString("IseStr401", resourceCulture);
        }
    }
    
    internal static string IseStr402 {
        get {
            return ResourceManager.GetString("IseStr402", resourceCulture);
        }
    }
    
    internal static string IseStr403 {
        get {
            return ResourceManager.GetString("IseStr403", resourceCulture);
        }
    }
    
    internal static string IseStr404 {
        get {
            return ResourceManager.GetString("IseStr404", resourceCulture);
        }
    }
    
    internal static string IseStr405 {
        get {
            return ResourceManager.GetString("IseStr405", resourceCulture);
        }
    }
    
    internal static string IseStr406 {
        get {
            return ResourceManager.GetString("IseStr406", resourceCulture);
        }
    }
    
    internal static string IseStr407 {
        get {
            return ResourceManager.GetString("IseStr407", resourceCulture);
        }
    }
    
    internal static string IseStr408 {
        get {
            return ResourceManager.GetString("IseStr408", resourceCulture);
        }
    }
    
    internal static string IseStr409 {
        get {
            return ResourceManager.GetString("IseStr409", resourceCulture);
        }
    }
    
    internal static string IseStr410 {
        get {
            return ResourceManager.GetString("IseStr410", resourceCulture);
        }
    }
    
    internal static string IseStr411 {
        get {
            return ResourceManager.GetString("IseStr411", resourceCulture);
        }
    }
    
    internal static string IseStr412 {
        get {
            return ResourceManager.GetString("IseStr412", resourceCulture);
        }
    }
    
    internal static string IseStr500 {
        get {
            return ResourceManager.GetString("IseStr500", resourceCulture);
        }
    }
    
    internal static string IseStr501 {
        get {
            return ResourceManager.GetString("IseStr501", resourceCulture);
        }
    }
    
    internal static string IseStr502 {
        get {
            return ResourceManager.GetString("IseStr502", resourceCulture);
        }
    }
    
    internal static string IseStr503 {
        get {
            return ResourceManager.GetString("IseStr503", resourceCulture);
        }
    }
    
    internal static string IseStr504 {
        get {
            return ResourceManager.GetString("IseStr504", resourceCulture);
        }
    }
    
    internal static string IseStr505 {
        get {
            return ResourceManager.GetString("IseStr505", resourceCulture);
        }
    }
    
    internal static string IseStr506 {
        get {
            return ResourceManager.GetString("IseStr506", resourceCulture);
        }
    }
    
    internal static string IseStr507 {
        get {
            return ResourceManager.GetString("IseStr507", resourceCulture);
        }
    }
    
    internal static string IseStr508 {
        get {
            return ResourceManager.GetString("IseStr508", resourceCulture);
        }
    }
    
    internal static string IseStr509 {
        get {
            return ResourceManager.GetString("IseStr509", resourceCulture);
        }
    }
    
    internal static string IseStrInvalid {
        get {
            return ResourceManager.GetString("IseStrInvalid", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap lightbulb_off {
        get {
            object obj = ResourceManager.GetObject("lightbulb_off", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap lightbulb_on {
        get {
            object obj = ResourceManager.GetObject("lightbulb_on", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string LightOffOven {
        get {
            return ResourceManager.GetString("LightOffOven", resourceCulture);
        }
    }
    
    internal static string LightOnOven {
        get {
            return ResourceManager.GetString("LightOnOven", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap lock_open {
        get {
            object obj = ResourceManager.GetObject("lock_open", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap LockIcon {
        get {
            object obj = ResourceManager.GetObject("LockIcon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string LockMotorButtonText {
        get {
            return ResourceManager.GetString("LockMotorButtonText", resourceCulture);
        }
    }
    
    internal static string Low {
        get {
            return ResourceManager.GetString("Low", resourceCulture);
        }
    }
    
    internal static string MainOptionsToolTipString {
        get {
            return ResourceManager.GetString("MainOptionsToolTipString", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap ManualOscillationInputLarge {
        get {
            object obj = ResourceManager.GetObject("ManualOscillationInputLarge", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap ManualOscillationInputSmall {
        get {
            object obj = ResourceManager.GetObject("ManualOscillationInputSmall", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ManualOscillationPaneTitle {
        get {
            return ResourceManager.GetString("ManualOscillationPaneTitle", resourceCulture);
        }
    }
    
    internal static string MaterialProperties {
        get {
            return ResourceManager.GetString("MaterialProperties", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap Measure3Icon {
        get {
            object obj = ResourceManager.GetObject("Measure3Icon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string MeasureSampleLength {
        get {
            return ResourceManager.GetString("MeasureSampleLength", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap media_end {
        get {
            object obj = ResourceManager.GetObject("media_end", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap media_end1 {
        get {
            object obj = ResourceManager.GetObject("media_end1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap media_pause {
        get {
            object obj = ResourceManager.GetObject("media_pause", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string Mid {
        get {
            return ResourceManager.GetString("Mid", resourceCulture);
        }
    }
    
    internal static string MotorControlPanelResetMotor {
        get {
            return ResourceManager.GetString("MotorControlPanelResetMotor", resourceCulture);
        }
    }
    
    internal static string MotorControlPanelTitle {
        get {
            return ResourceManager.GetString("MotorControlPanelTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap motorGotoHome {
        get {
            object obj = ResourceManager.GetObject("motorGotoHome", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap motorPanelImage {
        get {
            object obj = ResourceManager.GetObject("motorPanelImage", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string MotorPaneTitle {
        get {
            return ResourceManager.GetString("MotorPaneTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap nav_down {
        get {
            object obj = ResourceManager.GetObject("nav_down", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap nav_right_green {
        get {
            object obj = ResourceManager.GetObject("nav_right_green", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap nav_right_green1 {
        get {
            object obj = ResourceManager.GetObject("nav_right_green1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap nav_right_green32 {
        get {
            object obj = ResourceManager.GetObject("nav_right_green32", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap navigate_down {
        get {
            object obj = ResourceManager.GetObject("navigate_down", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap navigate_down2 {
        get {
            object obj = ResourceManager.GetObject("navigate_down2", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap navigate_start {
        get {
            object obj = ResourceManager.GetObject("navigate_start", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap navigate_up {
        get {
            object obj = ResourceManager.GetObject("navigate_up", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap navigate_up2 {
        get {
            object obj = ResourceManager.GetObject("navigate_up2", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap Network2Icon {
        get {
            object obj = ResourceManager.GetObject("Network2Icon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap NewGeometryLarge {
        get {
            object obj = ResourceManager.GetObject("NewGeometryLarge", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap NGDMA {
        get {
            object obj = ResourceManager.GetObject("NGDMA", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string NoGeometryDefined {
        get {
            return ResourceManager.GetString("NoGeometryDefined", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap NormalForceCalibWeight {
        get {
            object obj = ResourceManager.GetObject("NormalForceCalibWeight", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap notebook {
        get {
            object obj = ResourceManager.GetObject("notebook", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string NotifyFileCopyToInstrumentFailed {
        get {
            return ResourceManager.GetString("NotifyFileCopyToInstrumentFailed", resourceCulture);
        }
    }
    
    internal static string NotifyFileCopyToInstrumentSuccess {
        get {
            return ResourceManager.GetString("NotifyFileCopyToInstrumentSuccess", resourceCulture);
        }
    }
    
    internal static string Off {
        get {
            return ResourceManager.GetString("Off", resourceCulture);
        }
    }
    
    internal static string OffsetTable_initLLV_ {
        get {
            return ResourceManager.GetString("OffsetTable_initLLV_", resourceCulture);
        }
    }
    
    internal static string OspInertiaCalHandler_Commit {
        get {
            return ResourceManager.GetString("OspInertiaCalHandler_Commit", resourceCulture);
        }
    }
    
    internal static string OspInertiaCalHandler_PushFloat {
        get {
            return ResourceManager.GetString("OspInertiaCalHandler_PushFloat", resourceCulture);
        }
    }
    
    internal static string OthogonalOscAlignmentPosition {
        get {
            return ResourceManager.GetString("OthogonalOscAlignmentPosition", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap override_16 {
        get {
            object obj = ResourceManager.GetObject("override_16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap ParallelPlate2 {
        get {
            object obj = ResourceManager.GetObject("ParallelPlate2", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap ParallelPlate21 {
        get {
            object obj = ResourceManager.GetObject("ParallelPlate21", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string PhaseCalDoc_Description {
        get {
            return ResourceManager.GetString("PhaseCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string PhaseCalDoc_Header {
        get {
            return ResourceManager.GetString("PhaseCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string PhaseCalDoc_Invalid {
        get {
            return ResourceManager.GetString("PhaseCalDoc_Invalid", resourceCulture);
        }
    }
    
    internal static string PhaseCalDoc_Title {
        get {
            return ResourceManager.GetString("PhaseCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string PicCodeA {
        get {
            return ResourceManager.GetString("PicCodeA", resourceCulture);
        }
    }
    
    internal static string PicCodeB {
        get {
            return ResourceManager.GetString("PicCodeB", resourceCulture);
        }
    }
    
    internal static string PicCodeC {
        get {
            return ResourceManager.GetString("PicCodeC", resourceCulture);
        }
    }
    
    internal static string PicCodeD {
        get {
            return ResourceManager.GetString("PicCodeD", resourceCulture);
        }
    }
    
    internal static string PicCodeE {
        get {
            return ResourceManager.GetString("PicCodeE", resourceCulture);
        }
    }
    
    internal static string PicCodeF {
        get {
            return ResourceManager.GetString("PicCodeF", resourceCulture);
        }
    }
    
    internal static string PicCodeG {
        get {
            return ResourceManager.GetString("PicCodeG", resourceCulture);
        }
    }
    
    internal static string PicCodeH {
        get {
            return ResourceManager.GetString("PicCodeH", resourceCulture);
        }
    }
    
    internal static string PicCodeI {
        get {
            return ResourceManager.GetString("PicCodeI", resourceCulture);
        }
    }
    
    internal static string PicCodeJ {
        get {
            return ResourceManager.GetString("PicCodeJ", resourceCulture);
        }
    }
    
    internal static string PicCodeK {
        get {
            return ResourceManager.GetString("PicCodeK", resourceCulture);
        }
    }
    
    internal static string PicCodeL {
        get {
            return ResourceManager.GetString("PicCodeL", resourceCulture);
        }
    }
    
    internal static string PicCodeM {
        get {
            return ResourceManager.GetString("PicCodeM", resourceCulture);
        }
    }
    
    internal static string PicCodeN {
        get {
            return ResourceManager.GetString("PicCodeN", resourceCulture);
        }
    }
    
    internal static string PicCodeO {
        get {
            return ResourceManager.GetString("PicCodeO", resourceCulture);
        }
    }
    
    internal static string PicCodeP {
        get {
            return ResourceManager.GetString("PicCodeP", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap Plate2 {
        get {
            object obj = ResourceManager.GetObject("Plate2", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap plugreset {
        get {
            object obj = ResourceManager.GetObject("plugreset", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string PointCountPanel_pts {
        get {
            return ResourceManager.GetString("PointCountPanel_pts", resourceCulture);
        }
    }
    
    internal static string PointCountPanel_Tick_Pts___0_ {
        get {
            return ResourceManager.GetString("PointCountPanel_Tick_Pts___0_", resourceCulture);
        }
    }
    
    internal static string PointImage_NoData {
        get {
            return ResourceManager.GetString("PointImage_NoData", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap PositionIcon {
        get {
            object obj = ResourceManager.GetObject("PositionIcon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string PostTestConditions {
        get {
            return ResourceManager.GetString("PostTestConditions", resourceCulture);
        }
    }
    
    internal static string PreloadForce {
        get {
            return ResourceManager.GetString("PreloadForce", resourceCulture);
        }
    }
    
    internal static string PreloadStress {
        get {
            return ResourceManager.GetString("PreloadStress", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap PreTension {
        get {
            object obj = ResourceManager.GetObject("PreTension", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string PutAresCalBox_PutAresCalBox_Downloading_Instrument_Configuration {
        get {
            return ResourceManager.GetString("PutAresCalBox_PutAresCalBox_Downloading_Instrument_Configuration", resourceCulture);
        }
    }
    
    internal static string PutAresCalBox_PutAresCalBox_Saving_Instrument_Calibration_File {
        get {
            return ResourceManager.GetString("PutAresCalBox_PutAresCalBox_Saving_Instrument_Calibration_File", resourceCulture);
        }
    }
    
    internal static string PutAresCalBox_PutAresCalBox_Saving_Trios_Calibration_File {
        get {
            return ResourceManager.GetString("PutAresCalBox_PutAresCalBox_Saving_Trios_Calibration_File", resourceCulture);
        }
    }
    
    internal static string PutAresCalBox_PutAresCalBox_Uploading_Instrument_Configuration {
        get {
            return ResourceManager.GetString("PutAresCalBox_PutAresCalBox_Uploading_Instrument_Configuration", resourceCulture);
        }
    }
    
    internal static string ReadAlignmentPosition {
        get {
            return ResourceManager.GetString("ReadAlignmentPosition", resourceCulture);
        }
    }
    
    internal static string RealTimeVariableHeader {
        get {
            return ResourceManager.GetString("RealTimeVariableHeader", resourceCulture);
        }
    }
    
    internal static string RealTimeVariablePanel_selectAVariableToToolStripMenuItem_Click_Show_Variable_selection_list {
        get {
            return ResourceManager.GetString("RealTimeVariablePanel_selectAVariableToToolStripMenuItem_Click_Show_Variable_select" +
                    "ion_list", resourceCulture);
        }
    }
    
    internal static string RealTimeVariablePanel_selectAVariableToToolStripMenuItem_Click_Variable_Selection {
        get {
            return ResourceManager.GetString("RealTimeVariablePanel_selectAVariableToToolStripMenuItem_Click_Variable_Selection", resourceCulture);
        }
    }
    
    internal static string RealTimeVariablePanelTitle {
        get {
            return ResourceManager.GetString("RealTimeVariablePanelTitle", resourceCulture);
        }
    }
    
    internal static string ReaTimeVariablePointDataHeader {
        get {
            return ResourceManager.GetString("ReaTimeVariablePointDataHeader", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap refresh {
        get {
            object obj = ResourceManager.GetObject("refresh", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string RibbonFileToolTipDescription {
        get {
            return ResourceManager.GetString("RibbonFileToolTipDescription", resourceCulture);
        }
    }
    
    internal static string RibbonFileToolTipFeature {
        get {
            return ResourceManager.GetString("RibbonFileToolTipFeature", resourceCulture);
        }
    }
    
    internal static string RSACalADGainPrompt {
        get {
            return ResourceManager.GetString("RSACalADGainPrompt", resourceCulture);
        }
    }
    
    internal static string RSACalFilterPrompt {
        get {
            return ResourceManager.GetString("RSACalFilterPrompt", resourceCulture);
        }
    }
    
    internal static string RsaCompliance_calcFactor__Start {
        get {
            return ResourceManager.GetString("RsaCompliance_calcFactor__Start", resourceCulture);
        }
    }
    
    internal static string RsaCompliance_startMeas__Stop {
        get {
            return ResourceManager.GetString("RsaCompliance_startMeas__Stop", resourceCulture);
        }
    }
    
    internal static string rsaDeflectionCalDesc {
        get {
            return ResourceManager.GetString("rsaDeflectionCalDesc", resourceCulture);
        }
    }
    
    internal static string rsaDeflectionCalPrompt {
        get {
            return ResourceManager.GetString("rsaDeflectionCalPrompt", resourceCulture);
        }
    }
    
    internal static string rsaDeflectionCalShortTitle {
        get {
            return ResourceManager.GetString("rsaDeflectionCalShortTitle", resourceCulture);
        }
    }
    
    internal static string rsaDeflectionCalTitle {
        get {
            return ResourceManager.GetString("rsaDeflectionCalTitle", resourceCulture);
        }
    }
    
    internal static string RsaDeflectionResults_onCommit_COMMIT_Transducer_Scaling___0___Motor_Scaling___1__ {
        get {
            return ResourceManager.GetString("RsaDeflectionResults_onCommit_COMMIT_Transducer_Scaling___0___Motor_Scaling___1__", resourceCulture);
        }
    }
    
    internal static string RsaDeflectionResults_onRestore_RESTORE_Transducer_Scaling___0___Motor_Scaling___1__ {
        get {
            return ResourceManager.GetString("RsaDeflectionResults_onRestore_RESTORE_Transducer_Scaling___0___Motor_Scaling___1__" +
                    "", resourceCulture);
        }
    }
    
    internal static string RSAMagCalDesc {
        get {
            return ResourceManager.GetString("RSAMagCalDesc", resourceCulture);
        }
    }
    
    internal static string RSAMagCalDescription {
        get {
            return ResourceManager.GetString("RSAMagCalDescription", resourceCulture);
        }
    }
    
    internal static string RSAMagCalPrompt1 {
        get {
            return ResourceManager.GetString("RSAMagCalPrompt1", resourceCulture);
        }
    }
    
    internal static string RSAMagCalPrompt2 {
        get {
            return ResourceManager.GetString("RSAMagCalPrompt2", resourceCulture);
        }
    }
    
    internal static string RSAMagCalResults {
        get {
            return ResourceManager.GetString("RSAMagCalResults", resourceCulture);
        }
    }
    
    internal static string RSAMagCalShortTitle {
        get {
            return ResourceManager.GetString("RSAMagCalShortTitle", resourceCulture);
        }
    }
    
    internal static string RSAMagCalTitle {
        get {
            return ResourceManager.GetString("RSAMagCalTitle", resourceCulture);
        }
    }
    
    internal static string RsaMagTempForm_ClearMagTempForm_ {
        get {
            return ResourceManager.GetString("RsaMagTempForm_ClearMagTempForm_", resourceCulture);
        }
    }
    
    internal static string RsaMagTempForm_commit_Commit_Magnet_temperature_gain_factor___0_ {
        get {
            return ResourceManager.GetString("RsaMagTempForm_commit_Commit_Magnet_temperature_gain_factor___0_", resourceCulture);
        }
    }
    
    internal static string RSAMotorForceCalDoc_Description {
        get {
            return ResourceManager.GetString("RSAMotorForceCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string RSAMotorForceCalDoc_Header {
        get {
            return ResourceManager.GetString("RSAMotorForceCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string RSAMotorForceCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("RSAMotorForceCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string RSAMotorForceCalDoc_Title {
        get {
            return ResourceManager.GetString("RSAMotorForceCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string RSAMotorForcePanel_onCommit_ {
        get {
            return ResourceManager.GetString("RSAMotorForcePanel_onCommit_", resourceCulture);
        }
    }
    
    internal static string RSAXducerCalDoc_Description {
        get {
            return ResourceManager.GetString("RSAXducerCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string RSAXducerCalDoc_Header {
        get {
            return ResourceManager.GetString("RSAXducerCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string RSAXducerCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("RSAXducerCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string RSAXducerCalDoc_Title {
        get {
            return ResourceManager.GetString("RSAXducerCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string ScalarFormHelperEnterValueInRange {
        get {
            return ResourceManager.GetString("ScalarFormHelperEnterValueInRange", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap scalers16 {
        get {
            object obj = ResourceManager.GetObject("scalers16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap scientist1 {
        get {
            object obj = ResourceManager.GetObject("scientist1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ScriptErrStr610 {
        get {
            return ResourceManager.GetString("ScriptErrStr610", resourceCulture);
        }
    }
    
    internal static string ScriptErrStr611 {
        get {
            return ResourceManager.GetString("ScriptErrStr611", resourceCulture);
        }
    }
    
    internal static string ScriptErrUnknown {
        get {
            return ResourceManager.GetString("ScriptErrUnknown", resourceCulture);
        }
    }
    
    internal static string ScriptPanelStartFailed {
        get {
            return ResourceManager.GetString("ScriptPanelStartFailed", resourceCulture);
        }
    }
    
    internal static string ScriptPanelTransducerError {
        get {
            return ResourceManager.GetString("ScriptPanelTransducerError", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap sign_stop {
        get {
            object obj = ResourceManager.GetObject("sign_stop", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap sinewaveblack16 {
        get {
            object obj = ResourceManager.GetObject("sinewaveblack16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap sinewavecross16 {
        get {
            object obj = ResourceManager.GetObject("sinewavecross16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap smallcheck {
        get {
            object obj = ResourceManager.GetObject("smallcheck", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap StatusIdle {
        get {
            object obj = ResourceManager.GetObject("StatusIdle", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap StatusOffline {
        get {
            object obj = ResourceManager.GetObject("StatusOffline", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string StatusOfflineText {
        get {
            return ResourceManager.GetString("StatusOfflineText", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap StatusRunning {
        get {
            object obj = ResourceManager.GetObject("StatusRunning", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string StatusRunningText {
        get {
            return ResourceManager.GetString("StatusRunningText", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap step {
        get {
            object obj = ResourceManager.GetObject("step", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap stop_red16 {
        get {
            object obj = ResourceManager.GetObject("stop_red16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap stopgap {
        get {
            object obj = ResourceManager.GetObject("stopgap", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string StressIncrement {
        get {
            return ResourceManager.GetString("StressIncrement", resourceCulture);
        }
    }
    
    internal static string String1 {
        get {
            return ResourceManager.GetString("String1", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap SystemIcon {
        get {
            object obj = ResourceManager.GetObject("SystemIcon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string TartCommutationDoc_Description {
        get {
            return ResourceManager.GetString("TartCommutationDoc_Description", resourceCulture);
        }
    }
    
    internal static string TartCommutationDoc_Header {
        get {
            return ResourceManager.GetString("TartCommutationDoc_Header", resourceCulture);
        }
    }
    
    internal static string TartCommutationDoc_ShortTitle {
        get {
            return ResourceManager.GetString("TartCommutationDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string TartCommutationDoc_Title {
        get {
            return ResourceManager.GetString("TartCommutationDoc_Title", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Acq {
        get {
            return ResourceManager.GetString("TartDBPanel_Acq", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Desc {
        get {
            return ResourceManager.GetString("TartDBPanel_Desc", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Gap {
        get {
            return ResourceManager.GetString("TartDBPanel_Gap", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_ID {
        get {
            return ResourceManager.GetString("TartDBPanel_ID", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Info {
        get {
            return ResourceManager.GetString("TartDBPanel_Info", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Motor {
        get {
            return ResourceManager.GetString("TartDBPanel_Motor", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Options {
        get {
            return ResourceManager.GetString("TartDBPanel_Options", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Stat {
        get {
            return ResourceManager.GetString("TartDBPanel_Stat", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_StatBits {
        get {
            return ResourceManager.GetString("TartDBPanel_StatBits", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_SysParams {
        get {
            return ResourceManager.GetString("TartDBPanel_SysParams", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Temp {
        get {
            return ResourceManager.GetString("TartDBPanel_Temp", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Value {
        get {
            return ResourceManager.GetString("TartDBPanel_Value", resourceCulture);
        }
    }
    
    internal static string TartDBPanel_Ver {
        get {
            return ResourceManager.GetString("TartDBPanel_Ver", resourceCulture);
        }
    }
    
    internal static string TartDBPanelTitle {
        get {
            return ResourceManager.GetString("TartDBPanelTitle", resourceCulture);
        }
    }
    
    internal static string TartDictDoc_Description {
        get {
            return ResourceManager.GetString("TartDictDoc_Description", resourceCulture);
        }
    }
    
    internal static string TartDictDoc_Header {
        get {
            return ResourceManager.GetString("TartDictDoc_Header", resourceCulture);
        }
    }
    
    internal static string TartDictDoc_ShortTitle {
        get {
            return ResourceManager.GetString("TartDictDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string TartDictDoc_Title {
        get {
            return ResourceManager.GetString("TartDictDoc_Title", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_onDoUpdate_Embedded_update_completed_successfully {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_onDoUpdate_Embedded_update_completed_successfully", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_OnFormClosing {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_OnFormClosing", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_OnFormClosing_Embedded_code_update {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_OnFormClosing_Embedded_code_update", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_onUpdateProgressChng_Active_File__ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_onUpdateProgressChng_Active_File__", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateFileEx__Retry_Count__ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateFileEx__Retry_Count__", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateFileEx__Validation_failure___0__File___1_ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateFileEx__Validation_failure___0__File___1_", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateFileEx_File_validation_exception {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateFileEx_File_validation_exception", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateStatusMsg__Retry_Count__ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateStatusMsg__Retry_Count__", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateStatusMsg_Uploaded_completed_file__ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateStatusMsg_Uploaded_completed_file__", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateStatusMsg_Uploading_file__ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateStatusMsg_Uploading_file__", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateStatusMsg_Validated_File__ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateStatusMsg_Validated_File__", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateStatusMsg_Validating_file__ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateStatusMsg_Validating_file__", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_UpdateStatusMsg_Validation_FAILED_File__ {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_UpdateStatusMsg_Validation_FAILED_File__", resourceCulture);
        }
    }
    
    internal static string TartInstrError_ADGainCal {
        get {
            return ResourceManager.GetString("TartInstrError_ADGainCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_ArbyParse {
        get {
            return ResourceManager.GetString("TartInstrError_ArbyParse", resourceCulture);
        }
    }
    
    internal static string TartInstrError_AresGeomHandleCmdEx1 {
        get {
            return ResourceManager.GetString("TartInstrError_AresGeomHandleCmdEx1", resourceCulture);
        }
    }
    
    internal static string TartInstrError_AresGeomTweakMenuEx1 {
        get {
            return ResourceManager.GetString("TartInstrError_AresGeomTweakMenuEx1", resourceCulture);
        }
    }
    
    internal static string TartInstrError_AresHandleCmdEx {
        get {
            return ResourceManager.GetString("TartInstrError_AresHandleCmdEx", resourceCulture);
        }
    }
    
    internal static string TartInstrError_AresMotorTorque {
        get {
            return ResourceManager.GetString("TartInstrError_AresMotorTorque", resourceCulture);
        }
    }
    
    internal static string TartInstrError_AresTweakMenuEx {
        get {
            return ResourceManager.GetString("TartInstrError_AresTweakMenuEx", resourceCulture);
        }
    }
    
    internal static string TartInstrError_AresXducerComp {
        get {
            return ResourceManager.GetString("TartInstrError_AresXducerComp", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CalPushFailed {
        get {
            return ResourceManager.GetString("TartInstrError_CalPushFailed", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CalUpdateFailed {
        get {
            return ResourceManager.GetString("TartInstrError_CalUpdateFailed", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CalValidated {
        get {
            return ResourceManager.GetString("TartInstrError_CalValidated", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CalValidateFailed {
        get {
            return ResourceManager.GetString("TartInstrError_CalValidateFailed", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CodeSize {
        get {
            return ResourceManager.GetString("TartInstrError_CodeSize", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CodeUpdateFail {
        get {
            return ResourceManager.GetString("TartInstrError_CodeUpdateFail", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CommAngleCal {
        get {
            return ResourceManager.GetString("TartInstrError_CommAngleCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CommAngleError {
        get {
            return ResourceManager.GetString("TartInstrError_CommAngleError", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CommAngleTimeOut {
        get {
            return ResourceManager.GetString("TartInstrError_CommAngleTimeOut", resourceCulture);
        }
    }
    
    internal static string TartInstrError_CreepPIDFailed {
        get {
            return ResourceManager.GetString("TartInstrError_CreepPIDFailed", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMAClampCompl {
        get {
            return ResourceManager.GetString("TartInstrError_DMAClampCompl", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMAEOTUpdate {
        get {
            return ResourceManager.GetString("TartInstrError_DMAEOTUpdate", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMALcdResistance {
        get {
            return ResourceManager.GetString("TartInstrError_DMALcdResistance", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMALevelingCal {
        get {
            return ResourceManager.GetString("TartInstrError_DMALevelingCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMAPhaseCalc {
        get {
            return ResourceManager.GetString("TartInstrError_DMAPhaseCalc", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMAPhaseCommit {
        get {
            return ResourceManager.GetString("TartInstrError_DMAPhaseCommit", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMAPowerAmpOffCal {
        get {
            return ResourceManager.GetString("TartInstrError_DMAPowerAmpOffCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMAShaftMassCal {
        get {
            return ResourceManager.GetString("TartInstrError_DMAShaftMassCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMATempOffsetCal {
        get {
            return ResourceManager.GetString("TartInstrError_DMATempOffsetCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_DMAThermoCoupleCal {
        get {
            return ResourceManager.GetString("TartInstrError_DMAThermoCoupleCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_FileCopy {
        get {
            return ResourceManager.GetString("TartInstrError_FileCopy", resourceCulture);
        }
    }
    
    internal static string TartInstrError_FileUpdateItem {
        get {
            return ResourceManager.GetString("TartInstrError_FileUpdateItem", resourceCulture);
        }
    }
    
    internal static string TartInstrError_FilterCal {
        get {
            return ResourceManager.GetString("TartInstrError_FilterCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_ForceOffline {
        get {
            return ResourceManager.GetString("TartInstrError_ForceOffline", resourceCulture);
        }
    }
    
    internal static string TartInstrError_FTPServerDisabled {
        get {
            return ResourceManager.GetString("TartInstrError_FTPServerDisabled", resourceCulture);
        }
    }
    
    internal static string TartInstrError_GeomInstrMismatch {
        get {
            return ResourceManager.GetString("TartInstrError_GeomInstrMismatch", resourceCulture);
        }
    }
    
    internal static string TartInstrError_IncompatibleGeom {
        get {
            return ResourceManager.GetString("TartInstrError_IncompatibleGeom", resourceCulture);
        }
    }
    
    internal static string TartInstrError_InfoMsg {
        get {
            return ResourceManager.GetString("TartInstrError_InfoMsg", resourceCulture);
        }
    }
    
    internal static string TartInstrError_InitFail {
        get {
            return ResourceManager.GetString("TartInstrError_InitFail", resourceCulture);
        }
    }
    
    internal static string TartInstrError_InvalidGeom {
        get {
            return ResourceManager.GetString("TartInstrError_InvalidGeom", resourceCulture);
        }
    }
    
    internal static string TartInstrError_ISEError {
        get {
            return ResourceManager.GetString("TartInstrError_ISEError", resourceCulture);
        }
    }
    
    internal static string TartInstrError_MagnetTempCal {
        get {
            return ResourceManager.GetString("TartInstrError_MagnetTempCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_Misc {
        get {
            return ResourceManager.GetString("TartInstrError_Misc", resourceCulture);
        }
    }
    
    internal static string TartInstrError_MotorPower {
        get {
            return ResourceManager.GetString("TartInstrError_MotorPower", resourceCulture);
        }
    }
    
    internal static string TartInstrError_None {
        get {
            return ResourceManager.GetString("TartInstrError_None", resourceCulture);
        }
    }
    
    internal static string TartInstrError_OrcheMWDEx {
        get {
            return ResourceManager.GetString("TartInstrError_OrcheMWDEx", resourceCulture);
        }
    }
    
    internal static string TartInstrError_RSADeflectionCal {
        get {
            return ResourceManager.GetString("TartInstrError_RSADeflectionCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_RSAMotorForce {
        get {
            return ResourceManager.GetString("TartInstrError_RSAMotorForce", resourceCulture);
        }
    }
    
    internal static string TartInstrError_RunState {
        get {
            return ResourceManager.GetString("TartInstrError_RunState", resourceCulture);
        }
    }
    
    internal static string TartInstrError_ScalarFileLoad {
        get {
            return ResourceManager.GetString("TartInstrError_ScalarFileLoad", resourceCulture);
        }
    }
    
    internal static string TartInstrError_ScriptCompile {
        get {
            return ResourceManager.GetString("TartInstrError_ScriptCompile", resourceCulture);
        }
    }
    
    internal static string TartInstrError_SemaphoreException {
        get {
            return ResourceManager.GetString("TartInstrError_SemaphoreException", resourceCulture);
        }
    }
    
    internal static string TartInstrError_SendGeometry {
        get {
            return ResourceManager.GetString("TartInstrError_SendGeometry", resourceCulture);
        }
    }
    
    internal static string TartInstrError_ShearRateSignMismatch {
        get {
            return ResourceManager.GetString("TartInstrError_ShearRateSignMismatch", resourceCulture);
        }
    }
    
    internal static string TartInstrError_TartError {
        get {
            return ResourceManager.GetString("TartInstrError_TartError", resourceCulture);
        }
    }
    
    internal static string TartInstrError_TimeOutClear {
        get {
            return ResourceManager.GetString("TartInstrError_TimeOutClear", resourceCulture);
        }
    }
    
    internal static string TartInstrError_TimeOutSet {
        get {
            return ResourceManager.GetString("TartInstrError_TimeOutSet", resourceCulture);
        }
    }
    
    internal static string TartInstrError_ToolExpan {
        get {
            return ResourceManager.GetString("TartInstrError_ToolExpan", resourceCulture);
        }
    }
    
    internal static string TartInstrError_Unknown {
        get {
            return ResourceManager.GetString("TartInstrError_Unknown", resourceCulture);
        }
    }
    
    internal static string TartInstrError_WaitTx {
        get {
            return ResourceManager.GetString("TartInstrError_WaitTx", resourceCulture);
        }
    }
    
    internal static string TartInstrError_XducerCal {
        get {
            return ResourceManager.GetString("TartInstrError_XducerCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_XducerNormCal {
        get {
            return ResourceManager.GetString("TartInstrError_XducerNormCal", resourceCulture);
        }
    }
    
    internal static string TartInstrError_XducerPower {
        get {
            return ResourceManager.GetString("TartInstrError_XducerPower", resourceCulture);
        }
    }
    
    internal static string TartInstrErrorMsg {
        get {
            return ResourceManager.GetString("TartInstrErrorMsg", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap TartMan {
        get {
            object obj = ResourceManager.GetObject("TartMan", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap TartManSmall {
        get {
            object obj = ResourceManager.GetObject("TartManSmall", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string TartPanel_TartPushFailed {
        get {
            return ResourceManager.GetString("TartPanel_TartPushFailed", resourceCulture);
        }
    }
    
    internal static string TartParameterDoc_Description {
        get {
            return ResourceManager.GetString("TartParameterDoc_Description", resourceCulture);
        }
    }
    
    internal static string TartParameterDoc_Header {
        get {
            return ResourceManager.GetString("TartParameterDoc_Header", resourceCulture);
        }
    }
    
    internal static string TartParameterDoc_ShortTitle {
        get {
            return ResourceManager.GetString("TartParameterDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string TartParameterDoc_Title {
        get {
            return ResourceManager.GetString("TartParameterDoc_Title", resourceCulture);
        }
    }
    
    internal static string TartTempDoc_Description {
        get {
            return ResourceManager.GetString("TartTempDoc_Description", resourceCulture);
        }
    }
    
    internal static string TartTempDoc_Header {
        get {
            return ResourceManager.GetString("TartTempDoc_Header", resourceCulture);
        }
    }
    
    internal static string TartTempDoc_ShortTitle {
        get {
            return ResourceManager.GetString("TartTempDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string TartTempDoc_Title {
        get {
            return ResourceManager.GetString("TartTempDoc_Title", resourceCulture);
        }
    }
    
    internal static string TartUIWrapper_DMATempPrompt {
        get {
            return ResourceManager.GetString("TartUIWrapper_DMATempPrompt", resourceCulture);
        }
    }
    
    internal static string TartUIWrapper_DMATempPromptTitle {
        get {
            return ResourceManager.GetString("TartUIWrapper_DMATempPromptTitle", resourceCulture);
        }
    }
    
    internal static string TartUIWrapper_HandleUISemaphore_Calibration_Completed {
        get {
            return ResourceManager.GetString("TartUIWrapper_HandleUISemaphore_Calibration_Completed", resourceCulture);
        }
    }
    
    internal static string TartUIWrapper_HandleUISemaphore_OSP_Filter_Calibration_Completed {
        get {
            return ResourceManager.GetString("TartUIWrapper_HandleUISemaphore_OSP_Filter_Calibration_Completed", resourceCulture);
        }
    }
    
    internal static string TartUIWrapper_HandleUISemaphore_Please_change_rear_panel_BNC_connections_to_normal_OSP_configuration {
        get {
            return ResourceManager.GetString("TartUIWrapper_HandleUISemaphore_Please_change_rear_panel_BNC_connections_to_normal" +
                    "_OSP_configuration", resourceCulture);
        }
    }
    
    internal static string TartUIWrapper_HandleUISemaphore_The_OSP_Force_versus_position_calibration_has_completed {
        get {
            return ResourceManager.GetString("TartUIWrapper_HandleUISemaphore_The_OSP_Force_versus_position_calibration_has_comple" +
                    "ted", resourceCulture);
        }
    }
    
    internal static string TartUIWrapper_StatusBarAdditions_Ready_ {
        get {
            return ResourceManager.GetString("TartUIWrapper_StatusBarAdditions_Ready_", resourceCulture);
        }
    }
    
    internal static string TartUpdatePICPrompt {
        get {
            return ResourceManager.GetString("TartUpdatePICPrompt", resourceCulture);
        }
    }
    
    internal static string TartUpdatePICReset {
        get {
            return ResourceManager.GetString("TartUpdatePICReset", resourceCulture);
        }
    }
    
    internal static string TartUpdatePICTitle {
        get {
            return ResourceManager.GetString("TartUpdatePICTitle", resourceCulture);
        }
    }
    
    internal static string TartUpdatePICUpdate {
        get {
            return ResourceManager.GetString("TartUpdatePICUpdate", resourceCulture);
        }
    }
    
    internal static string TartUpdateResetRequired {
        get {
            return ResourceManager.GetString("TartUpdateResetRequired", resourceCulture);
        }
    }
    
    internal static string TartUpdateStatus {
        get {
            return ResourceManager.GetString("TartUpdateStatus", resourceCulture);
        }
    }
    
    internal static string TartUpdateStatusDisabled {
        get {
            return ResourceManager.GetString("TartUpdateStatusDisabled", resourceCulture);
        }
    }
    
    internal static string TartUpdateStatusKernel {
        get {
            return ResourceManager.GetString("TartUpdateStatusKernel", resourceCulture);
        }
    }
    
    internal static string TartUpdateStatusNone {
        get {
            return ResourceManager.GetString("TartUpdateStatusNone", resourceCulture);
        }
    }
    
    internal static string TartUpdateStatusPIC {
        get {
            return ResourceManager.GetString("TartUpdateStatusPIC", resourceCulture);
        }
    }
    
    internal static string TartUpdateStatusSupport {
        get {
            return ResourceManager.GetString("TartUpdateStatusSupport", resourceCulture);
        }
    }
    
    internal static string TartUpdateStatusUnknown {
        get {
            return ResourceManager.GetString("TartUpdateStatusUnknown", resourceCulture);
        }
    }
    
    internal static string TdbSave_Calibration {
        get {
            return ResourceManager.GetString("TdbSave_Calibration", resourceCulture);
        }
    }
    
    internal static string TdbSave_CmdLog {
        get {
            return ResourceManager.GetString("TdbSave_CmdLog", resourceCulture);
        }
    }
    
    internal static string TdbSave_Description {
        get {
            return ResourceManager.GetString("TdbSave_Description", resourceCulture);
        }
    }
    
    internal static string TdbSave_Environmental {
        get {
            return ResourceManager.GetString("TdbSave_Environmental", resourceCulture);
        }
    }
    
    internal static string TdbSave_Info {
        get {
            return ResourceManager.GetString("TdbSave_Info", resourceCulture);
        }
    }
    
    internal static string TdbSave_Misc {
        get {
            return ResourceManager.GetString("TdbSave_Misc", resourceCulture);
        }
    }
    
    internal static string TdbSave_Stage {
        get {
            return ResourceManager.GetString("TdbSave_Stage", resourceCulture);
        }
    }
    
    internal static string TdbSave_Status {
        get {
            return ResourceManager.GetString("TdbSave_Status", resourceCulture);
        }
    }
    
    internal static string TdbSave_TempOffset {
        get {
            return ResourceManager.GetString("TdbSave_TempOffset", resourceCulture);
        }
    }
    
    internal static string TdbSave_Value {
        get {
            return ResourceManager.GetString("TdbSave_Value", resourceCulture);
        }
    }
    
    internal static string TdbSave_Version {
        get {
            return ResourceManager.GetString("TdbSave_Version", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap temp_disable {
        get {
            object obj = ResourceManager.GetObject("temp_disable", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap temp_enable {
        get {
            object obj = ResourceManager.GetObject("temp_enable", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string TempControlStatStr {
        get {
            return ResourceManager.GetString("TempControlStatStr", resourceCulture);
        }
    }
    
    internal static string TempDeviceBath {
        get {
            return ResourceManager.GetString("TempDeviceBath", resourceCulture);
        }
    }
    
    internal static string TempDeviceFCO {
        get {
            return ResourceManager.GetString("TempDeviceFCO", resourceCulture);
        }
    }
    
    internal static string TempDevicePeltier {
        get {
            return ResourceManager.GetString("TempDevicePeltier", resourceCulture);
        }
    }
    
    internal static string TempDeviceTypeActiveStr {
        get {
            return ResourceManager.GetString("TempDeviceTypeActiveStr", resourceCulture);
        }
    }
    
    internal static string TempDeviceTypeStr {
        get {
            return ResourceManager.GetString("TempDeviceTypeStr", resourceCulture);
        }
    }
    
    internal static string TempDeviceUnk {
        get {
            return ResourceManager.GetString("TempDeviceUnk", resourceCulture);
        }
    }
    
    internal static string TemperatureControlPanelOvenOff {
        get {
            return ResourceManager.GetString("TemperatureControlPanelOvenOff", resourceCulture);
        }
    }
    
    internal static string TemperatureControlPanelOvenOn {
        get {
            return ResourceManager.GetString("TemperatureControlPanelOvenOn", resourceCulture);
        }
    }
    
    internal static string TemperatureControlPanelTitle {
        get {
            return ResourceManager.GetString("TemperatureControlPanelTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap TempIcon {
        get {
            object obj = ResourceManager.GetObject("TempIcon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string TempOffset_Tbl01 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl01", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl02 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl02", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl03 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl03", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl04 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl04", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl05 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl05", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl06 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl06", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl07 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl07", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl08 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl08", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl09 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl09", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl10 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl10", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl11 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl11", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl12 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl12", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl13 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl13", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl14 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl14", resourceCulture);
        }
    }
    
    internal static string TempOffset_Tbl15 {
        get {
            return ResourceManager.GetString("TempOffset_Tbl15", resourceCulture);
        }
    }
    
    internal static string tempOffsetDeviceType {
        get {
            return ResourceManager.GetString("tempOffsetDeviceType", resourceCulture);
        }
    }
    
    internal static string TempOffsetHelper_WarnTempSwitch_More_content_here {
        get {
            return ResourceManager.GetString("TempOffsetHelper_WarnTempSwitch_More_content_here", resourceCulture);
        }
    }
    
    internal static string TempOffsetHelper_WarnTempSwitch_Switching_Temperature_Offset_Mode {
        get {
            return ResourceManager.GetString("TempOffsetHelper_WarnTempSwitch_Switching_Temperature_Offset_Mode", resourceCulture);
        }
    }
    
    internal static string TempOffsetHelper_WarnTempSwitch_Switching_to_enhanced_temperture_offset_table_will_cause_existing_information_to_be_lost {
        get {
            return ResourceManager.GetString("TempOffsetHelper_WarnTempSwitch_Switching_to_enhanced_temperture_offset_table_will" +
                    "_cause_existing_information_to_be_lost", resourceCulture);
        }
    }
    
    internal static string TempOffsetTable_initLLV_ {
        get {
            return ResourceManager.GetString("TempOffsetTable_initLLV_", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap tempPanelImage {
        get {
            object obj = ResourceManager.GetObject("tempPanelImage", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string TestCountPanel_Tick_Test___0_ {
        get {
            return ResourceManager.GetString("TestCountPanel_Tick_Test___0_", resourceCulture);
        }
    }
    
    internal static string TestSettings {
        get {
            return ResourceManager.GetString("TestSettings", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap text_binary {
        get {
            object obj = ResourceManager.GetObject("text_binary", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ThumbnailString_Current {
        get {
            return ResourceManager.GetString("ThumbnailString_Current", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_DataOff {
        get {
            return ResourceManager.GetString("ThumbnailString_DataOff", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_DataOn {
        get {
            return ResourceManager.GetString("ThumbnailString_DataOn", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_Displacement {
        get {
            return ResourceManager.GetString("ThumbnailString_Displacement", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_EventOff {
        get {
            return ResourceManager.GetString("ThumbnailString_EventOff", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_EventOn {
        get {
            return ResourceManager.GetString("ThumbnailString_EventOn", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_EventTimed {
        get {
            return ResourceManager.GetString("ThumbnailString_EventTimed", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_GCADisabled {
        get {
            return ResourceManager.GetString("ThumbnailString_GCADisabled", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_GCASummary {
        get {
            return ResourceManager.GetString("ThumbnailString_GCASummary", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_Humidity {
        get {
            return ResourceManager.GetString("ThumbnailString_Humidity", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_Invalid {
        get {
            return ResourceManager.GetString("ThumbnailString_Invalid", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_MotorLock {
        get {
            return ResourceManager.GetString("ThumbnailString_MotorLock", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_MotorOff {
        get {
            return ResourceManager.GetString("ThumbnailString_MotorOff", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_MotorOn {
        get {
            return ResourceManager.GetString("ThumbnailString_MotorOn", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_PIDOverride {
        get {
            return ResourceManager.GetString("ThumbnailString_PIDOverride", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_RepeatCount {
        get {
            return ResourceManager.GetString("ThumbnailString_RepeatCount", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_RepeatTemp {
        get {
            return ResourceManager.GetString("ThumbnailString_RepeatTemp", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_Strain {
        get {
            return ResourceManager.GetString("ThumbnailString_Strain", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_Stress {
        get {
            return ResourceManager.GetString("ThumbnailString_Stress", resourceCulture);
        }
    }
    
    internal static string ThumbnailString_Unknown {
        get {
            return ResourceManager.GetString("ThumbnailString_Unknown", resourceCulture);
        }
    }
    
    internal static string TocDefFmt_Empty {
        get {
            return ResourceManager.GetString("TocDefFmt_Empty", resourceCulture);
        }
    }
    
    internal static string TocDefFmt_InvalidDate {
        get {
            return ResourceManager.GetString("TocDefFmt_InvalidDate", resourceCulture);
        }
    }
    
    internal static string TocDefFmt_Null {
        get {
            return ResourceManager.GetString("TocDefFmt_Null", resourceCulture);
        }
    }
    
    internal static string TocDefFmt_UnknownDate {
        get {
            return ResourceManager.GetString("TocDefFmt_UnknownDate", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap toolbox {
        get {
            object obj = ResourceManager.GetObject("toolbox", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ToolExpanCalStr {
        get {
            return ResourceManager.GetString("ToolExpanCalStr", resourceCulture);
        }
    }
    
    internal static string ToolExpansionCalDoc_Description {
        get {
            return ResourceManager.GetString("ToolExpansionCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string ToolExpansionCalDoc_Header {
        get {
            return ResourceManager.GetString("ToolExpansionCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string ToolExpansionCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("ToolExpansionCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string ToolExpansionCalDoc_Title {
        get {
            return ResourceManager.GetString("ToolExpansionCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string ToolMassCalDoc_Description {
        get {
            return ResourceManager.GetString("ToolMassCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string ToolMassCalDoc_Header {
        get {
            return ResourceManager.GetString("ToolMassCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string ToolMassCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("ToolMassCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string ToolMassCalDoc_Title {
        get {
            return ResourceManager.GetString("ToolMassCalDoc_Title", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap TorqueCal_HangingWeight {
        get {
            object obj = ResourceManager.GetObject("TorqueCal_HangingWeight", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap TorqueNormal {
        get {
            object obj = ResourceManager.GetObject("TorqueNormal", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap TorqueNormal1 {
        get {
            object obj = ResourceManager.GetObject("TorqueNormal1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string TransducerCalibrationCommitWarningPrompt {
        get {
            return ResourceManager.GetString("TransducerCalibrationCommitWarningPrompt", resourceCulture);
        }
    }
    
    internal static string TransducerCalibrationCommitWarningTitle {
        get {
            return ResourceManager.GetString("TransducerCalibrationCommitWarningTitle", resourceCulture);
        }
    }
    
    internal static string TransducerCalibrationNormalForceText {
        get {
            return ResourceManager.GetString("TransducerCalibrationNormalForceText", resourceCulture);
        }
    }
    
    internal static string TransducerCalibrationTorqueText {
        get {
            return ResourceManager.GetString("TransducerCalibrationTorqueText", resourceCulture);
        }
    }
    
    internal static string TransducerControlPanelTitle {
        get {
            return ResourceManager.GetString("TransducerControlPanelTitle", resourceCulture);
        }
    }
    
    internal static string TransducerPaneTitle {
        get {
            return ResourceManager.GetString("TransducerPaneTitle", resourceCulture);
        }
    }
    
    internal static string TweakTestPaneTitle {
        get {
            return ResourceManager.GetString("TweakTestPaneTitle", resourceCulture);
        }
    }
    
    internal static string UnknownAsLowerCaseString {
        get {
            return ResourceManager.GetString("UnknownAsLowerCaseString", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap UnlockIcon {
        get {
            object obj = ResourceManager.GetObject("UnlockIcon", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string UnlockMotorButtonText {
        get {
            return ResourceManager.GetString("UnlockMotorButtonText", resourceCulture);
        }
    }
    
    internal static string UpdateCheckboxDescription {
        get {
            return ResourceManager.GetString("UpdateCheckboxDescription", resourceCulture);
        }
    }
    
    internal static string UpdateClassItem_getName_Support_file {
        get {
            return ResourceManager.GetString("UpdateClassItem_getName_Support_file", resourceCulture);
        }
    }
    
    internal static string UploadFailedDueToProxySettingsError {
        get {
            return ResourceManager.GetString("UploadFailedDueToProxySettingsError", resourceCulture);
        }
    }
    
    internal static string UploadFileDueToProxyTitle {
        get {
            return ResourceManager.GetString("UploadFileDueToProxyTitle", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap weight {
        get {
            object obj = ResourceManager.GetObject("weight", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap weight_N_161 {
        get {
            object obj = ResourceManager.GetObject("weight_N_161", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap weight_N_large1 {
        get {
            object obj = ResourceManager.GetObject("weight_N_large1", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string WorkString {
        get {
            return ResourceManager.GetString("WorkString", resourceCulture);
        }
    }
    
    internal static string XdCompliancePanelNotifyStr {
        get {
            return ResourceManager.GetString("XdCompliancePanelNotifyStr", resourceCulture);
        }
    }
    
    internal static string ZERO {
        get {
            return ResourceManager.GetString("ZERO", resourceCulture);
        }
    }
    
    internal static global::System.Drawing.Bitmap zerodisplacement {
        get {
            object obj = ResourceManager.GetObject("zerodisplacement", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap zerogap_16 {
        get {
            object obj = ResourceManager.GetObject("zerogap_16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap zerogap_offsite_16 {
        get {
            object obj = ResourceManager.GetObject("zerogap_offsite_16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap zeronormalforce_16 {
        get {
            object obj = ResourceManager.GetObject("zeronormalforce_16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static global::System.Drawing.Bitmap zeroTransducer {
        get {
            object obj = ResourceManager.GetObject("zeroTransducer", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }
    
    internal static string ZoneCountPanel_Tick_Step___0_ {
        get {
            return ResourceManager.GetString("ZoneCountPanel_Tick_Step___0_", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_RebootMsg {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_RebootMsg", resourceCulture);
        }
    }
    
    internal static string TartEmbeddedUpdateForm_RebootTitle {
        get {
            return ResourceManager.GetString("TartEmbeddedUpdateForm_RebootTitle", resourceCulture);
        }
    }
    
    internal static string ToStringFormat_to {
        get {
            return ResourceManager.GetString("ToStringFormat_to", resourceCulture);
        }
    }
    
    internal static string ToStringFormat_to_2 {
        get {
            return ResourceManager.GetString("ToStringFormat_to_2", resourceCulture);
        }
    }
    
    internal static string ToStringListFormat_1 {
        get {
            return ResourceManager.GetString("ToStringListFormat_1", resourceCulture);
        }
    }
    
    internal static string ToStringListFormat_2 {
        get {
            return ResourceManager.GetString("ToStringListFormat_2", resourceCulture);
        }
    }
    
    internal static string ToStringListFormat_3 {
        get {
            return ResourceManager.GetString("ToStringListFormat_3", resourceCulture);
        }
    }
    
    internal static string ToStringListFormat_4 {
        get {
            return ResourceManager.GetString("ToStringListFormat_4", resourceCulture);
        }
    }
    
    internal static string ToStringListFormat_5 {
        get {
            return ResourceManager.GetString("ToStringListFormat_5", resourceCulture);
        }
    }
    
    internal static string NormalPositionSpringOffsetCalDoc_Description {
        get {
            return ResourceManager.GetString("NormalPositionSpringOffsetCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string NormalPositionSpringOffsetCalDoc_Header {
        get {
            return ResourceManager.GetString("NormalPositionSpringOffsetCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string NormalPositionSpringOffsetCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("NormalPositionSpringOffsetCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string NormalPositionSpringOffsetCalDoc_Title {
        get {
            return ResourceManager.GetString("NormalPositionSpringOffsetCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string EncoderMappingCalDoc_Description {
        get {
            return ResourceManager.GetString("EncoderMappingCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string EncoderMappingCalDoc_Header {
        get {
            return ResourceManager.GetString("EncoderMappingCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string EncoderMappingCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("EncoderMappingCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string EncoderMappingCalDoc_Title {
        get {
            return ResourceManager.GetString("EncoderMappingCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string NormalGainBandwidthCalDoc_Description {
        get {
            return ResourceManager.GetString("NormalGainBandwidthCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string NormalGainBandwidthCalDoc_Header {
        get {
            return ResourceManager.GetString("NormalGainBandwidthCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string NormalGainBandwidthCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("NormalGainBandwidthCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string NormalGainBandwidthCalDoc_Title {
        get {
            return ResourceManager.GetString("NormalGainBandwidthCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string ResidualMotorTorqueCalDoc_Description {
        get {
            return ResourceManager.GetString("ResidualMotorTorqueCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string ResidualMotorTorqueCalDoc_Header {
        get {
            return ResourceManager.GetString("ResidualMotorTorqueCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string ResidualMotorTorqueCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("ResidualMotorTorqueCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string ResidualMotorTorqueCalDoc_Title {
        get {
            return ResourceManager.GetString("ResidualMotorTorqueCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string ShaftMassCompensationCalDoc_Description {
        get {
            return ResourceManager.GetString("ShaftMassCompensationCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string ShaftMassCompensationCalDoc_Header {
        get {
            return ResourceManager.GetString("ShaftMassCompensationCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string ShaftMassCompensationCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("ShaftMassCompensationCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string ShaftMassCompensationCalDoc_Title {
        get {
            return ResourceManager.GetString("ShaftMassCompensationCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string TorqueGainBandwidthCalDoc_Description {
        get {
            return ResourceManager.GetString("TorqueGainBandwidthCalDoc_Description", resourceCulture);
        }
    }
    
    internal static string TorqueGainBandwidthCalDoc_Header {
        get {
            return ResourceManager.GetString("TorqueGainBandwidthCalDoc_Header", resourceCulture);
        }
    }
    
    internal static string TorqueGainBandwidthCalDoc_ShortTitle {
        get {
            return ResourceManager.GetString("TorqueGainBandwidthCalDoc_ShortTitle", resourceCulture);
        }
    }
    
    internal static string TorqueGainBandwidthCalDoc_Title {
        get {
            return ResourceManager.GetString("TorqueGainBandwidthCalDoc_Title", resourceCulture);
        }
    }
    
    internal static string TorqueTransducerMotorTorqueConstant_Description {
        get {
            return ResourceManager.GetString("TorqueTransducerMotorTorqueConstant_Description", resourceCulture);
        }
    }
    
    internal static string TorqueTransducerMotorTorqueConstant_Header {
        get {
            return ResourceManager.GetString("TorqueTransducerMotorTorqueConstant_Header", resourceCulture);
        }
    }
    
    internal static string TorqueTransducerMotorTorqueConstant_ShortTitle {
        get {
            return ResourceManager.GetString("TorqueTransducerMotorTorqueConstant_ShortTitle", resourceCulture);
        }
    }
    
    internal static string TorqueTransducerMotorTorqueConstant_Title {
        get {
            return ResourceManager.GetString("TorqueTransducerMotorTorqueConstant_Title", resourceCulture);
        }
    }
    
    internal static string OrthogonalNormalPosition_Description {
        get {
            return ResourceManager.GetString("OrthogonalNormalPosition_Description", resourceCulture);
        }
    }
    
    internal static string OrthogonalNormalPosition_Header {
        get {
            return ResourceManager.GetString("OrthogonalNormalPosition_Header", resourceCulture);
        }
    }
    
    internal static string OrthogonalNormalPosition_ShortTitle {
        get {
            return ResourceManager.GetString("OrthogonalNormalPosition_ShortTitle", resourceCulture);
        }
    }
    
    internal static string OrthogonalNormalPosition_Title {
        get {
            return ResourceManager.GetString("OrthogonalNormalPosition_Title", resourceCulture);
        }
    }
    
    internal static string LoopBackTest_Description {
        get {
            return ResourceManager.GetString("LoopBackTest_Description", resourceCulture);
        }
    }
    
    internal static string LoopBackTest_Header {
        get {
            return ResourceManager.GetString("LoopBackTest_Header", resourceCulture);
        }
    }
    
    internal static string LoopBackTest_ShortTitle {
        get {
            return ResourceManager.GetString("LoopBackTest_ShortTitle", resourceCulture);
        }
    }
    
    internal static string LoopBackTest_Title {
        get {
            return ResourceManager.GetString("LoopBackTest_Title", resourceCulture);
        }
    }
    
    internal static string NormalTransducerMotorTorqueConstant_Description {
        get {
            return ResourceManager.GetString("NormalTransducerMotorTorqueConstant_Description", resourceCulture);
        }
    }
    
    internal static string NormalTransducerMotorTorqueConstant_Header {
        get {
            return ResourceManager.GetString("NormalTransducerMotorTorqueConstant_Header", resourceCulture);
        }
    }
    
    internal static string NormalTransducerMotorTorqueConstant_ShortTitle {
        get {
            return ResourceManager.GetString("NormalTransducerMotorTorqueConstant_ShortTitle", resourceCulture);
        }
    }
    
    internal static string NormalTransducerMotorTorqueConstant_Title {
        get {
            return ResourceManager.GetString("NormalTransducerMotorTorqueConstant_Title", resourceCulture);
        }
    }
}
}
