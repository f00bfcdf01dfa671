/*
 * Answers the program's modal dialogs and prompts without showing any window: each method returns
 * the DialogResult, bool? or bool that a dialog would have produced, along with any values the
 * dialog would have filled in. One sealed class implements every per-area provider interface for
 * analysis, graphing, thermal, rheology, scripting, printing and documents. Get<T> casts this same
 * instance to whichever interface a caller asks for, so every area shares one object. The class
 * declares no fields, so calls may come in any order, and apart from the geometry lookup that
 * builds a document through GeometryWizardAutomation, each answer depends only on its arguments.
 * Most methods return constants; a few echo or reshape their inputs, map a MessageBoxButtons value
 * to a result, or throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.Common.ApplicationSupport;
using CalroVex.Common.FormHelper;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.Common;
using CalroVex.Common.GeneralUI;
using CalroVex.Common.Graph;
using CalroVex.Common.GuardianUI;
using CalroVex.Common.LightListView;
using CalroVex.Common.NotifyCtrl;
using CalroVex.Common.PdfPrinting;
using CalroVex.Common.PyThunk;
using CalroVex.Common.ReportViews;
using CalroVex.Common.QuadaRio;
using CalroVex.Common.VelroLio;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.TAXmlRpcLib;
using CalroVex.Common.TextImport;
using CalroVex.Common.TriosPythonScripting;
using CalroVex.Common.UDAnalysisModelsManagementUI;
using CalroVex.Common.VideoCapture;
using CalroVex.Common.VisualMethodBuilder;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Wizard;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.InstrumentTriosRuboTGA;
using CalroVex.InstrumentTriosTma;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.Mercury.TmaUI.ResultsFile;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonViewModels;
using CalroVex.MercuryDSCCalibrationService;
using CalroVex.MercuryDscViewModels;
using CalroVex.MercurySaViewModels;
using CalroVex.MercurySDTCalibrationService;
using CalroVex.MercurySdtViewModels;
using CalroVex.MercuryTGACalibrationService;
using CalroVex.MercuryTgaViewModels;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentARUI;
using CalroVex.Rheology.Common.RheologyGeneral;
using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;
using CalroVex.Rheology.EvmeLio.InstrumentElectroForce;
using CalroVex.Rheology.MvvmRheo.Container.RheoCommonContainer;
using CalroVex.GarvaRel;
using CalroVex.Thermal.Discovery.NGTGA;
using CalroVex.Thermal.Discovery.NGDSC;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommonUI;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalGeneral.Scheduling;
using CalroVex.TmaCalibrationService;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.TmaViews;
using CalroVex.Utils;
using CalroVex.VideoCapture;
using CalroVex.XmlRpc.BaseInterface;

using Trios.Dialogs;
using Trios.Spreadsheet;
using ScheduleItem = CalroVex.ThermalGeneral.Scheduling.ScheduleItem;

namespace Trios.Bqr.ModalDialogDefaultResult
{
    /// <summary>
    /// Sealed and internal, so it cannot be subclassed and is visible only inside its assembly. One
    /// object implements all the provider interfaces and the locator, so any interface handed out
    /// by Get&lt;T&gt; refers back to this instance. When any listed interface gains a member, a
    /// matching public method must be added here or the class stops compiling.
    /// </summary>
    internal sealed class ModalDialogDefaultResultProvider : ICommon_MvvmApp_Model_MercuryCommonApplicationService_ModalDialogDefaultResultProvider, ICommon_Analysis_ModalDialogDefaultResultProvider, ICommon_ApplicationSupport_ModalDialogDefaultResultProvider, ICommon_FormHelper_ModalDialogDefaultResultProvider, ICommon_GeneralUI_ModalDialogDefaultResultProvider, ICommon_Graph_ModalDialogDefaultResultProvider, ICommon_GuardianUI_ModalDialogDefaultResultProvider, ICommon_LightListView_ModalDialogDefaultResultProvider, ICommon_NotifyControl_ModalDialogDefaultResultProvider, ICommon_PdfPrinting_ModalDialogDefaultResultProvider, ICommon_PyThunk_ModalDialogDefaultResultProvider, ICommon_ReportViews_ModalDialogDefaultResultProvider, ICommon_QuadaRio_ModalDialogDefaultResultProvider, ICommon_TAResourcesXAML_ModalDialogDefaultResultProvider, IThermal_Common_ThermalCommonUI_ModalDialogDefaultResultProvider, IThermal_Mercury_Tma_Container_TmaContainerUI_ModalDialogDefaultResultProvider, IThermal_Mercury_Tma_TmaViewModels_ModalDialogDefaultResultProvider, IThermal_Mercury_Tma_Model_CalibrationService_TmaCalibrationService_ModalDialogDefaultResultProvider, IThermal_Mercury_Tma_Container_TmaContainer_ModalDialogDefaultResultProvider, IThermal_Mercury_Tga_Model_CalibrationService_MercuryTGACalibrationService_ModalDialogDefaultResultProvider, IThermal_Mercury_Tga_MercuryTgaViewModels_ModalDialogDefaultResultProvider, IThermal_Mercury_Tga_Container_MercuryTgaContainer_ModalDialogDefaultResultProvider, IThermal_Mercury_Sdt_Model_MercurySDTCalibrationService_ModalDialogDefaultResultProvider, IThermal_Mercury_Sdt_MercurySdtViewModels_ModalDialogDefaultResultProvider, IThermal_Mercury_Sdt_Container_MercurySdtContainer_ModalDialogDefaultResultProvider, IThermal_Mercury_SA_MercurySaViewModels_ModalDialogDefaultResultProvider, IThermal_Mercury_RuboTga_GarvaRel_ModalDialogDefaultResultProvider, IThermal_Mercury_RuboTga_Container_ValleTec_ModalDialogDefaultResultProvider, IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider, IThermal_Mercury_MercuryCommonSchedulingService_ModalDialogDefaultResultProvider, IThermal_Mercury_MercuryCommonContainerUI_ModalDialogDefaultResultProvider, IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider, IThermal_Mercury_MercuryCommonCalibrationService_ModalDialogDefaultResultProvider, IThermal_Mercury_Dsc_Model_CalibrationService_MercuryDSCCalibrationService_ModalDialogDefaultResultProvider, IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider, IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider, IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider, IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider, IThermal_Discovery_NGDSC_ModalDialogDefaultResultProvider, IThermal_Common_ThermalCommon_ModalDialogDefaultResultProvider, IRheology_MvvmRheo_Container_RheoCommonContainer_ModalDialogDefaultResultProvider, IRheology_ElectroForce_InstrumentElectroForce_ModalDialogDefaultResultProvider, IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider, IRheology_ARES_TartUI_ModalDialogDefaultResultProvider, IRheology_ARES_InstrumentAresG2_ModalDialogDefaultResultProvider, IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider, IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider, ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider, ICommon_VideoCapture_ModalDialogDefaultResultProvider, ICommon_UDAnalysisModelsManagementUI_ModalDialogDefaultResultProvider, ICommon_TriosPythonScripting_ModalDialogDefaultResultProvider, ICommon_TextImport_ModalDialogDefaultResultProvider, ICommon_TAXmlRpcLib_ModalDialogDefaultResultProvider, ICommon_TAUtils_ModalDialogDefaultResultProvider, IModalDialogDefaultResultProviderLocator, ITriosModalDialogDefaultResultProvider, IThermal_Mercury_Tma_TmaViews_ModalDialogDefaultResultProvider
    {
        // Answers Cancel to the application-service power-off warning; the view-model power-off
        // prompt further down answers No, so the two paths receive different results.
        public DialogResult MercuryCommonApplicationService_PromptPowerOffWarning()
        {
            return DialogResult.Cancel;
        }

        // Returns Cancel with a null data element. A caller must test the DialogResult before
        // touching the data, because dereferencing the null element throws NullReferenceException.
        public ValueTuple<DialogResult, ToCreepTransformationData> Analysis_CommonComponents_Analysis_Transformations_ToCreepTransformation_CreateNoShowDialogDataForTransform()
        {
            return (DialogResult.Cancel, null);
        }

        // Same Cancel-and-null pair as the creep transform; the DFT data slot is null on every
        // call.
        public ValueTuple<DialogResult, ToDFTTransformationData> Analysis_CommonComponents_Analysis_Transformations_ToDFTTransformationData_CreateNoShowDialogDataForTransform()
        {
            return (DialogResult.Cancel, null);
        }

        // Cancel with null memory-function data, matching the other transform data methods in this
        // group.
        public ValueTuple<DialogResult, ToMemoryFunctionTransformationData> Analysis_CommonComponents_Analysis_Transformations_ToMemoryFunctionTransformationData_CreateNoShowDialogDataForTransform()
        {
            return (DialogResult.Cancel, null);
        }

        // Cancel with null oscillation DFT data; nothing in the tuple can be used without a null
        // check.
        public ValueTuple<DialogResult, ToOscillationDFTTransformationData> Analysis_CommonComponents_Analysis_Transformations_ToOscillationDFTTransformation_CreateNoShowDialogDataForTransform()
        {
            return (DialogResult.Cancel, null);
        }

        // Cancel with null oscillation transformation data.
        public ValueTuple<DialogResult, ToOscillationTransformationData> Analysis_CommonComponents_Analysis_Transformations_ToOscillationTransformation_CreateNoShowDialogDataForTransform()
        {
            return (DialogResult.Cancel, null);
        }

        // Cancel with null stress-growth data.
        public ValueTuple<DialogResult, ToStressGrowthTransformationData> Analysis_CommonComponents_Analysis_Transformations_ToStressGrowthTransformation_CreateNoShowDialogDataForTransform()
        {
            return (DialogResult.Cancel, null);
        }

        // Cancel with null stress-relaxation data, the last of the seven Cancel-and-null transform
        // methods above.
        public ValueTuple<DialogResult, ToStressRelaxationTransformationData> Analysis_CommonComponents_Analysis_Transformations_ToStressRelaxationTransformation_CreateNoShowDialogDataForTransform()
        {
            return (DialogResult.Cancel, null);
        }

        // Answers OK and builds the default tuple from the argument: the library name is the first
        // element, the second is an empty string, and both flags are true. Example: "Polymers"
        // yields (OK, ("Polymers", "", true, true)); a null libraryName comes back as null in the
        // first slot.
        public ValueTuple<DialogResult, ValueTuple<string, string, bool, bool>> CommonComponents_AnalysisLibraryManagerBase_GetDefaultToUse(string libraryName)
        {
            return (DialogResult.OK, (libraryName, string.Empty, true, true));
        }

        // No to the delete-all confirmation, so the answer is the refusal.
        public DialogResult CommonComponents_Analysis_GetAnalysisLibraryManageForm_DeleteAllConfirmation()
        {
            return DialogResult.No;
        }

        // No when a library name already exists.
        public DialogResult CommonComponents_Analysis_GetAnalysisLibrary_NameAlreadyExistsConfirmation()
        {
            return DialogResult.No;
        }

        // OK paired with (false, NaN). NaN compares unequal to every double, itself included, so
        // any code that reads this molecular weight has to test double.IsNaN rather than use ==.
        public ValueTuple<DialogResult, ValueTuple<bool, double>> CommonComponents_Analysis_Models_Kinetics_GetMwChangeFlagAndMolecularWeight()
        {
            return (DialogResult.OK, (false, double.NaN));
        }

        // This tuple carries no DialogResult; the leading false is its only success indicator. The
        // temperature type is the enum's zero value and the conversion level is NaN.
        public ValueTuple<bool, CalroVex.CommonComponents.Analysis.ThermalTransforms.KineticsTempType, double> CommonComponents_Analysis_ThermalTransforms_ASTMKineticsTransformation_GetConversionLevel()
        {
            return (false, default(CalroVex.CommonComponents.Analysis.ThermalTransforms.KineticsTempType), double.NaN);
        }

        // A plain bool result; false reports that the query form produced nothing.
        public bool CommonComponents_Analysis_ThermalTransforms_HeatCapacityThreeRunsTransformation_GetResultsForQueryForm()
        {
            return false;
        }

        // false for the conversion query form; the ConversionParameters object is not touched
        // here.
        public bool CommonComponents_Analysis_ThermalTransforms_KineticsConversionTransformation_GetResultsForQueryForm(CalroVex.CommonComponents.Analysis.ThermalTransforms.ConversionParameters ConvParam)
        {
            return false;
        }

        // false for the iso-conversion query form; ConvParam is left as passed.
        public bool CommonComponents_Analysis_ThermalTransforms_KineticsIsoConversionTransformation_GetResultsForQueryForm(CalroVex.CommonComponents.Analysis.ThermalTransforms.ConversionParameters ConvParam)
        {
            return false;
        }

        // false for the isothermal query form; ConvParam is left as passed.
        public bool CommonComponents_Analysis_ThermalTransforms_KineticsIsoThermalTransformation_GetResultsForQueryForm(CalroVex.CommonComponents.Analysis.ThermalTransforms.ConversionParameters ConvParam)
        {
            return false;
        }

        // false for the rate-constant query form; the KineticsParameters object is not touched.
        public bool CommonComponents_Analysis_ThermalTransforms_KineticsRateConstTransformation_GetResultsForQueryForm(CalroVex.CommonComponents.Analysis.ThermalTransforms.KineticsParameters KinParam)
        {
            return false;
        }

        // false for the model-free kinetics query form.
        public bool CommonComponents_Analysis_ThermalTransforms_ModelFreeKineticsTransformation_GetResultsForQueryForm()
        {
            return false;
        }

        // (false, 0, NaN): no result, a zero count and an undefined double.
        public ValueTuple<bool, int, double> CommonComponents_Analysis_ThermalTransforms_TempLagTransformation_GetResultsForQueryForm()
        {
            return (false, 0, double.NaN);
        }

        // Reports false but still fills the level with min. Example: min 10 and max 90 give
        // (false, 10), so a caller that ignored the flag would read the lower bound.
        public ValueTuple<bool, double> CommonComponents_Analysis_ThermalTransforms_TGAKineticsIsoConvTransformation_GetConversionLevel(double min, double max)
        {
            return (false, min);
        }

        // A new empty List<int> is allocated on each call, so a caller can add to it without
        // affecting later calls; the flag is false and the text is empty.
        public ValueTuple<List<int>, bool, string> CommonComponents_Analysis_Transformations_GetDefaultTransformSplitFormValues()
        {
            return (new List<int>(), false, string.Empty);
        }

        // The eighth type argument of ValueTuple is its rest slot, so this signature is a
        // twelve-element tuple and the flat literal below fills it. The first seven elements are
        // an empty zone list, zero, zero, false, Guid.Empty, zero and false; the rest slot becomes
        // (Guid.Empty, NaN, false, true, null). The DialogResult is None, not Cancel.
        public ValueTuple<DialogResult, ValueTuple<List<IResultsZone>, int, int, bool, Guid, int, bool, ValueTuple<Guid, double, bool, bool, string>>> CommonComponents_Analysis_Transformations_TransformMergeStepsForm_GetValues()
        {
            return (DialogResult.None, (new List<IResultsZone>(), default(int), default(int), default(bool), Guid.Empty, default(int), default(bool), Guid.Empty, double.NaN, false, true, (string)null));
        }

        // OK with an empty note, so an empty note is accepted rather than cancelled.
        public ValueTuple<DialogResult, string> CommonComponents_ApplicationSupport_Results_ResultsDocBase_GetNoteText()
        {
            return (DialogResult.OK, string.Empty);
        }

        // Maps the offered button set to a result that set can produce: OK gives OK, OKCancel
        // gives OK, AbortRetryIgnore gives Ignore, RetryCancel gives Cancel, and every other set
        // falls to No.
        public DialogResult CommonComponents_ApplicationSupport_Results_ResultsDocBase_PromptUserUsingPromptSetting(MessageBoxButtons buttons)
        {
            if (buttons == MessageBoxButtons.OK)
            {
                return DialogResult.OK;
            }
            else if (buttons == MessageBoxButtons.OKCancel)
            {
                // OKCancel shares OK with the plain OK set rather than answering Cancel.
                return DialogResult.OK;
            }
            else if (buttons == MessageBoxButtons.AbortRetryIgnore)
            {
                // Ignore is picked from the three buttons, not Abort or Retry.
                return DialogResult.Ignore;
            }
            else if (buttons == MessageBoxButtons.RetryCancel)
            {
                // Cancel rather than Retry for the RetryCancel set.
                return DialogResult.Cancel;
            }
            else
            {
                // Reached for YesNo, YesNoCancel and any value outside the four sets tested,
                // including an undefined value cast from an int.
                return DialogResult.No;
            }
        }

        // OK with the initial directory itself as the chosen file path; a null directory comes
        // back as null.
        public ValueTuple<DialogResult, string> CommonComponents_FormHelper_ScalarView_ResultsScalarListView_GetFilenameToLoadSpecialScalars(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Same echo as the load variant: OK with the directory passed in.
        public ValueTuple<DialogResult, string> CommonComponents_FormHelper_ScalarView_ResultsScalarListView_GetFilenameToSaveSpecialScalars(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Cancel with an empty path; unlike the lookup below, no input is echoed.
        public ValueTuple<DialogResult, string> CommonComponents_FormHelper_WPFScalarFormControlHelper_GetDefaultDirectory()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // OK with the text argument returned unchanged as the lookup directory.
        public ValueTuple<DialogResult, string> CommonComponents_FormHelper_WPFScalarFormControlHelper_GetPathLookupDirectory(string text)
        {
            return (DialogResult.OK, text);
        }

        // OK to the change-curve-format form.
        public DialogResult CommonComponents_Graph_Controls_CurveSettingsRibbonHandler_PromptChangeCurveFormatForm()
        {
            return DialogResult.OK;
        }

        // OK with the caller's own array reference returned; no copy is made, so the symbol
        // schemes stay exactly as passed.
        public ValueTuple<DialogResult, int[]> CommonComponents_Graph_Curves_ChangeCurveFormatForm_GetExtraSymbolSchemes(int[] values)
        {
            return (DialogResult.OK, values);
        }

        // OK with the same Color[] reference passed in, leaving the predefined colours unchanged.
        public ValueTuple<DialogResult, Color[]> CommonComponents_Graph_Curves_ChangeCurveFormatForm_GetPredefinedColors(Color[] values)
        {
            return (DialogResult.OK, values);
        }

        // OK with the caller's symbol array returned by reference.
        public ValueTuple<DialogResult, int[]> CommonComponents_Graph_Curves_ChangeCurveFormatForm_GetPredefinedSymbols(int[] values)
        {
            return (DialogResult.OK, values);
        }

        // OK with the name passed in, so the settings name is the one the caller proposed.
        public ValueTuple<DialogResult, string> CommonComponents_Graph_Curves_ChangeCurveFormatForm_GetSettingsName(string name)
        {
            return (DialogResult.OK, name);
        }

        // Cancel with a null LineSettings array; the caller must check for null before iterating.
        public ValueTuple<DialogResult, LineSettings[]> CommonComponents_Graph_Curves_ChangeCurveFormatForm_ShowLineStylesForm(CurveStyleSettings lineStyle)
        {
            return (DialogResult.Cancel, null);
        }

        // Yes to the name-matches-entry confirmation, unlike the No given to most overwrite
        // prompts here.
        public DialogResult CommonComponents_Graph_Curves_GetSettingsNameMatchesUserEntryConfirmation()
        {
            return DialogResult.Yes;
        }

        // Cancel with default(Color), which equals Color.Empty.
        public ValueTuple<DialogResult, Color> CommonComponents_Graph_GraphColorHandler_GetColor()
        {
            return (DialogResult.Cancel, default);
        }

        // No, so legend changes are not overwritten by this answer.
        public DialogResult CommonComponents_Graph_Legend_GetOverwriteLegendChangesConfirmation()
        {
            return DialogResult.No;
        }

        // Cancel with PointStampContents.None and an empty label string.
        public ValueTuple<DialogResult, (PointStampContents, string)> CommonComponents_Graph_MainGraph_GetLabel()
        {
            return (DialogResult.Cancel, (PointStampContents.None, string.Empty));
        }

        // No to overwriting a graph object.
        public DialogResult CommonComponents_Graph_MainGraph_GetPromptOverwriteObjectConfirmation()
        {
            return DialogResult.No;
        }

        // OK to the graph options form.
        public DialogResult CommonComponents_Graph_MainGraph_PromptGraphOptionsForm()
        {
            return DialogResult.OK;
        }

        // Cancel with both delegates null; invoking either would throw NullReferenceException, so
        // they are only usable after a non-Cancel result.
        public ValueTuple<DialogResult, (System.Func<IAxis, VariableDisplayCollection> variableDisplayCollectionProvider, System.Func<IAxis, bool> axesVisibilityQuery)> CommonComponents_Graph_MainGraph_PromptVariablesEditForm()
        {
            return (DialogResult.Cancel, (null, null));
        }

        // Cancel with a null axis provider and default ReadOnlyMemory, which is empty with Length
        // 0.
        public ValueTuple<DialogResult, (System.Func<int, IAxis> axisProvider, System.ReadOnlyMemory<AxisScalingProperties> axesProperties)> CommonComponents_Graph_MainGraph_ShowScalingFormResults()
        {
            return (DialogResult.Cancel, (null, default(System.ReadOnlyMemory<AxisScalingProperties>)));
        }

        // Cancel to continuing without admin access.
        public DialogResult Common_GuardianUI_GetCurrentAccountNoAdminAccessIsThisOK()
        {
            return DialogResult.Cancel;
        }

        // Cancel to deleting a user.
        public DialogResult Common_GuardianUI_GetDeleteUserConfirmation()
        {
            return DialogResult.Cancel;
        }

        // Cancel to the light-list user deletion.
        public DialogResult Common_GuardianUI_GetLightListDeleteUserConfirmation()
        {
            return DialogResult.Cancel;
        }

        // Cancel to deleting a signature.
        public DialogResult Common_GuardianUI_GetSignatureDeleteConfirmation()
        {
            return DialogResult.Cancel;
        }

        // Cancel for the print path that receives PrinterSettings.
        public DialogResult Common_GuardianUI_GuardianPanel_GetDialogResult(PrinterSettings printerSettings)
        {
            return DialogResult.Cancel;
        }

        // OK for the levels button, unlike the Cancel answers to the Guardian confirmations above.
        public DialogResult Common_GuardianUI_GuardianPanel_GetDialogResultForLevelsButton()
        {
            return DialogResult.OK;
        }

        // OK for the settings control.
        public DialogResult Common_GuardianUI_GuardianPanel_GetDialogResultForSettingsControl()
        {
            return DialogResult.OK;
        }

        // OK for the signatures button.
        public DialogResult Common_GuardianUI_GuardianPanel_GetDialogResultForSignaturesButton()
        {
            return DialogResult.OK;
        }

        // OK for the user button.
        public DialogResult Common_GuardianUI_GuardianPanel_GetDialogResultForUserButton()
        {
            return DialogResult.OK;
        }

        // Cancel with an empty file name.
        public ValueTuple<DialogResult, string> Common_GuardianUI_GuardianPanel_GetFileName()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with an empty import file name.
        public ValueTuple<DialogResult, string> Common_GuardianUI_GuardianPanel_GetFileNameToImport()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel for printing the light list view.
        public DialogResult Common_LightListView_PrintableLightListView(PrinterSettings printerSettings)
        {
            return DialogResult.Cancel;
        }

        // OK with Color.Black, so the filter gets a concrete colour rather than Color.Empty.
        public ValueTuple<DialogResult, Color> CommonComponents_UI_CustomFilterDialog_GetColor()
        {
            return (DialogResult.OK, Color.Black);
        }

        // OK with the tag returned, so the selected icon stays the current one.
        public ValueTuple<DialogResult, int> CommonComponents_UI_CustomFilterDialog_GetSelectedIcon(int tag)
        {
            return (DialogResult.OK, tag);
        }

        // OK with an empty file name; a caller that treats OK as success receives "" as the path.
        public ValueTuple<DialogResult, string> CommonComponents_UI_IconSelectDialog_GetFileName()
        {
            return (DialogResult.OK, string.Empty);
        }

        // OK with the fixed name "UserLog"; the first notification control below returns an empty
        // string for the same call.
        public ValueTuple<DialogResult, string> CommonComponents_UI_NotificationControl2_GetFileName()
        {
            return (DialogResult.OK, "UserLog");
        }

        // OK with the filename argument placed in the filter slot and a cached empty extension
        // array from Array.Empty.
        public (DialogResult result, (string filter, string[] filterExts) filterInfo) CommonComponents_UI_NotificationControl2_GetFileNames(string filename)
        {
            return (DialogResult.OK, (filename, System.Array.Empty<string>()));
        }

        // OK with empty note text.
        public ValueTuple<DialogResult, string> CommonComponents_UI_NotificationControl2_PromptAddNoteClick()
        {
            return (DialogResult.OK, string.Empty);
        }

        // OK to the instrument notifications button.
        public DialogResult CommonComponents_UI_NotificationControl2_PromptButtonInstrumentNotificationsClick()
        {
            return DialogResult.OK;
        }

        // OK when the day selection changes.
        public DialogResult CommonComponents_UI_NotificationControl2_PromptDaySelectionChanged()
        {
            return DialogResult.OK;
        }

        // OK to the loaded-file success message.
        public DialogResult CommonComponents_UI_NotificationControl2_PromptLoadedFileSuccess()
        {
            return DialogResult.OK;
        }

        // OK with an empty file name, unlike the "UserLog" answer of NotificationControl2.
        public ValueTuple<DialogResult, string> CommonComponents_UI_NotificationControl_GetFileName()
        {
            return (DialogResult.OK, string.Empty);
        }

        // Same shape as the NotificationControl2 version: the filename becomes the filter and the
        // extension array is empty.
        public (DialogResult result, (string filter, string[] filterExts) filterInfo) CommonComponents_UI_NotificationControl_GetFileNames(string filename)
        {
            return (DialogResult.OK, (filename, System.Array.Empty<string>()));
        }

        // OK with empty note text.
        public ValueTuple<DialogResult, string> CommonComponents_UI_NotificationControl_PromptAddNoteClick()
        {
            return (DialogResult.OK, string.Empty);
        }

        // OK to the instrument notifications button.
        public DialogResult CommonComponents_UI_NotificationControl_PromptButtonInstrumentNotificationsClick()
        {
            return DialogResult.OK;
        }

        // OK on day selection change.
        public DialogResult CommonComponents_UI_NotificationControl_PromptDaySelectionChanged()
        {
            return DialogResult.OK;
        }

        // OK to the loaded-file success message.
        public DialogResult CommonComponents_UI_NotificationControl_PromptLoadedFileSuccess()
        {
            return DialogResult.OK;
        }

        // No to the PDF driver installation confirmation.
        public DialogResult CommonComponents_PdfPrinting_NovaPDFHelper_GetNovaPDFDriverInstallationConfirmation()
        {
            return DialogResult.No;
        }

        // OK with all four strings returned in the order received: sample name, operator, project,
        // notes.
        public ValueTuple<DialogResult, ValueTuple<string, string, string, string>> Common_PyThunk_Instrument_DSCMultiSampleNameDialog_PromptDSCSampleNameDialog(string sampleName, string operatorName, string project, string notes)
        {
            return (DialogResult.OK, (sampleName, operatorName, project, notes));
        }

        // OK to the calibrate prompt.
        public DialogResult Common_PyThunk_Instrument_InstrumentMercuryProxy_PromptCalibrate()
        {
            return DialogResult.OK;
        }

        // OK to the calibrate form.
        public DialogResult Common_PyThunk_Instrument_InstrumentMercuryProxy_PromptCalibrateForm()
        {
            return DialogResult.OK;
        }

        // OK with the initial directory echoed.
        public ValueTuple<DialogResult, string> Common_PyThunk_AppProxy_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // OK with a cached empty array, so a caller can iterate without a null check and gets no
        // files.
        public ValueTuple<DialogResult, string[]> Common_PyThunk_AppProxy_GetOpenFileNames()
        {
            return (DialogResult.OK, System.Array.Empty<string>());
        }

        // OK to the push-message prompt.
        public DialogResult Common_PyThunk_AppProxy_GetPushMessagePrompt()
        {
            return DialogResult.OK;
        }

        // OK with an empty save file name.
        public ValueTuple<DialogResult, string> Common_PyThunk_AppProxy_GetSaveFileName()
        {
            return (DialogResult.OK, string.Empty);
        }

        // OK with an empty file name to show.
        public ValueTuple<DialogResult, string> Common_PyThunk_AppProxy_GetShowFileName()
        {
            return (DialogResult.OK, string.Empty);
        }

        // Yes to closing the data proxy, unlike the No given to most close prompts here.
        public DialogResult Common_PyThunk_Data_DataProxy_PromptForClose()
        {
            return DialogResult.Yes;
        }

        // OK with an empty open file name.
        public ValueTuple<DialogResult, string> Common_PyThunk_FileProxy_GetOpenFileName()
        {
            return (DialogResult.OK, string.Empty);
        }

        // OK with no file names.
        public ValueTuple<DialogResult, string[]> Common_PyThunk_FileProxy_GetOpenFileNames()
        {
            return (DialogResult.OK, System.Array.Empty<string>());
        }

        // OK with an empty save path.
        public ValueTuple<DialogResult, string> Common_PyThunk_FileProxy_GetSaveFileName()
        {
            return (DialogResult.OK, string.Empty);
        }

        // OK with an empty file-name array.
        public ValueTuple<DialogResult, string[]> Common_ReportViews_Classes_Ribbon_RibbonHandler_GetFileNames()
        {
            return (DialogResult.OK, System.Array.Empty<string>());
        }

        // Cancel to removing all connected-instrument history.
        public DialogResult QuadaRio_GetRemoveAllHistoryOfConnnectedInstrumentsConfirmation()
        {
            return DialogResult.Cancel;
        }

        // Cancel with an empty path for the batch-apply open dialog.
        public ValueTuple<DialogResult, string> TAResourcesXAML_Controls_BatchProcessing_BatchApplyControl_PromptOpenFileDialog()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with a new empty Collection<Guid> on each call, never null.
        public ValueTuple<DialogResult, Collection<System.Guid>> ThermalCommonUI_ResultsFileSaverUA_PromptVariableSelectForSaveForm()
        {
            return (DialogResult.Cancel, new Collection<Guid>());
        }

        // No to replacing the shuttle calibration.
        public DialogResult Mercury_TmaUI_ResultsFile_TmaResultsExperimentViewModel_PromptReplaceShuttleCal()
        {
            return DialogResult.No;
        }

        // OK with the initial directory echoed.
        public ValueTuple<DialogResult, string> TmaViewModels_ViewModels_Calibrations_AutoCalibrations_CTEAutoCalViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // OK echoing the initial directory, as the sibling auto-calibration method does.
        public ValueTuple<DialogResult, string> TmaViewModels_ViewModels_Calibrations_AutoCalibrations_MTMACTEAutoCalViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> TmaViewModels_ViewModels_Calibrations_AutoCalibrations_TmaAutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Cancel with an empty CSV import path.
        public ValueTuple<DialogResult, string> TmaViewModels_ViewModels_TmaServicePageViewModel_PromptOpenFileDialogOnImportCsv()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with an empty CSV export path.
        public ValueTuple<DialogResult, string> TmaViewModels_ViewModels_TmaServicePageViewModel_PromptSaveFileDialogOnExportCsv()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // No when a TMA calibration has been generated; the shared calibration service below
        // answers Yes for the same kind of prompt.
        public DialogResult TmaCalibrationService_TmaCalibrationService_PromptCalibrationGenerated()
        {
            return DialogResult.No;
        }

        // No for the MTMA CTE variant.
        public DialogResult TmaCalibrationService_TmaCalibrationService_PromptCalibrationGeneratedMTMACTECal()
        {
            return DialogResult.No;
        }

        // No to sending history.
        public DialogResult InstrumentTriosTma_TriosTmaInstrument_PromptSendHistory()
        {
            return DialogResult.No;
        }

        // No when a TGA calibration has been generated.
        public DialogResult MercuryTGACalibrationService_TgaCalibrationService_PromptCalibrationGenerated()
        {
            return DialogResult.No;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> MercuryTgaViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to sending TGA history.
        public DialogResult InstrumentTriosMercuryTGA_TriosMercuryTgaInstrument_PromptSendHistory()
        {
            return DialogResult.No;
        }

        // No when the SDT material weight is missing.
        public DialogResult MercurySDTCalibrationService_SdtCalibrationService_PromptSdtMissingMaterialWeight()
        {
            return DialogResult.No;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> MercurySdtViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to restoring auto-sampler factory defaults.
        public DialogResult MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptFactoryDefaultToAutoSampler()
        {
            return DialogResult.No;
        }

        // Cancel with an empty auto-sampler CSV load path.
        public ValueTuple<DialogResult, string> MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptOpenFileDialogOnLoadAutoSamplerCSV()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with an empty auto-sampler CSV save path.
        public ValueTuple<DialogResult, string> MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptSaveFileDialogOnSaveAutoSamplerCSV()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // No to sending SDT history.
        public DialogResult InstrumentTriosMercurySDT_TriosMercurySdtInstrument_PromptSendHistory()
        {
            return DialogResult.No;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> MercurySaViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> GarvaRel_ViewModels_Calibrations_AutoCalibrations_RuboAutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to sending history.
        public DialogResult InstrumentTriosRuboTGA_TriosRuboTGAInstrument_PromptSendHistory()
        {
            return DialogResult.No;
        }

        // bool? false rather than null, so HasValue is true and Value is false; the path is empty.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_CalibrationViewModels_BaseCalibrationDataTabViewModel_PromptOpenFileDialogOnApplyFromFile()
        {
            return (false, string.Empty);
        }

        // false with the proposed file name echoed.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_CalibrationViewModels_BaseCalibrationDataTabViewModel_PromptSaveFileDialogOnSaveAppliedCalibrationsToFile(string initialFileName)
        {
            return (false, initialFileName);
        }

        // Cancel with an empty CSV path.
        public ValueTuple<DialogResult, string> MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptOpenFileDialogOnCsvFile()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // No to the power-off warning, where the application-service version returns Cancel.
        public DialogResult MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptPowerOffWarning()
        {
            return DialogResult.No;
        }

        // Cancel with an empty CSV save path.
        public ValueTuple<DialogResult, string> MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptSaveFileDialogOnCsvFile()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // false with the initial directory echoed as the path.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_DesignViewModel_PromptOpenFileDialogOnReadSequence(string initialDirectory)
        {
            return (false, initialDirectory);
        }

        // false with an empty sequence path.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_DesignViewModel_PromptSaveFileDialogOnSaveSequence()
        {
            return (false, string.Empty);
        }

        // false with an empty path.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_FileManagerToolbarViewModel_PromptSaveFileDialogOnSaveSequenceCommand()
        {
            return (false, string.Empty);
        }

        // OK with the initial directory echoed.
        public ValueTuple<DialogResult, string> MercuryCommonViewModels_ViewModel_FormViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // false with an empty procedure path.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_FormViewModel_PromptOpenFileDialogOnLoadProcedureCommand()
        {
            return (false, string.Empty);
        }

        // false with an empty procedure save path.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_FormViewModel_PromptSaveFileDialogOnSaveProcedureCommand()
        {
            return (false, string.Empty);
        }

        // false with the initial directory echoed.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_QueuedViewModel_PromptOpenFileDialogOnReadSequence(string initialDirectory)
        {
            return (false, initialDirectory);
        }

        // false with an empty path.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_QueuedViewModel_PromptOpenFileDialogOnSaveSequence()
        {
            return (false, string.Empty);
        }

        // No to deleting the scheduled sequence.
        public DialogResult MercuryCommonViewModels_ViewModel_Scheduling_SchedulingTabViewModel_PromptAreYouSureDeleteSchedSequence()
        {
            return DialogResult.No;
        }

        // No when instrument versions are newer than the files on disk.
        public DialogResult MercuryCommonViewModels_ViewModel_Scheduling_SchedulingTabViewModel_PromptSomeVersionsOnInstrumentAreNewerThanFilesOnDisk()
        {
            return DialogResult.No;
        }

        // false with an empty tray configuration path.
        public ValueTuple<bool?, string> MercuryCommonViewModels_ViewModel_TrayConfigViewModel_PromptOpenFileDialogOnLoadFromDisk()
        {
            return (false, string.Empty);
        }

        // A DialogResult rather than bool? here; Cancel with an empty path.
        public ValueTuple<DialogResult, string> MercuryCommonViewModels_ViewModel_TrayConfigViewModel_PromptSaveFileDialogOnSaveToDisk()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // No to starting a scheduled sequence.
        public DialogResult MercuryCommonSchedulingService_SchedulingService_PromptStartScheduledSequence()
        {
            return DialogResult.No;
        }

        // No to the post-calibration warning.
        public DialogResult Mercury_GeneralUI_CalibrationAnalysisUI_CalibrationAnalysisBaseViewModel_PostCalibrationWarning()
        {
            return DialogResult.No;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> Mercury_GeneralUI_Options_InformationOptions_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Cancel with an empty license file path.
        public ValueTuple<DialogResult, string> Mercury_GeneralUI_Options_InformationOptions_PromptFileNameToLoadLicenseFile()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel to printing.
        public DialogResult Mercury_GeneralUI_Options_InformationOptions_PromptToPrint(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> Mercury_General_Instrument_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to post-shutdown verification.
        public DialogResult Mercury_General_Instrument_PostShutdownVerification()
        {
            return DialogResult.No;
        }

        // No to continuing with invalid template file paths.
        public DialogResult Mercury_General_Instrument_PostTestTemplateFilePathsAreInvalidContinueExperiment()
        {
            return DialogResult.No;
        }

        // Yes when a calibration has been generated, unlike the No from the TMA and TGA
        // calibration services above.
        public DialogResult MercuryCommonCalibrationService_CalibrationService_PromptCalibrationGenerated()
        {
            return DialogResult.Yes;
        }

        // No to the high-temperature T1 warning.
        public DialogResult MercuryDSCCalibrationService_DscCalibrationService_PromptHighTemperatureT1Warning()
        {
            return DialogResult.No;
        }

        // No to the high-temperature Tzero warning.
        public DialogResult MercuryDSCCalibrationService_DscCalibrationService_PromptHighTemperatureTzeroWarning()
        {
            return DialogResult.No;
        }

        // No when the DSC material weight is missing.
        public DialogResult MercuryDSCCalibrationService_DscCalibrationService_PromptMissingMaterialWeightDSCWarning()
        {
            return DialogResult.No;
        }

        // No when the material weight is missing.
        public DialogResult MercuryDSCCalibrationService_DscCalibrationService_PromptMissingMaterialWeightWarning()
        {
            return DialogResult.No;
        }

        // No to the lid-above-400C prompt; the same prompt answers No in every DSC class here.
        public DialogResult MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidAbove400C()
        {
            return DialogResult.No;
        }

        // No to lid below ambient.
        public DialogResult MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidBelowAmbient()
        {
            return DialogResult.No;
        }

        // No to lid open while running.
        public DialogResult MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidOpenWhileRunning()
        {
            return DialogResult.No;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> MercuryDscViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to auto-sampler factory defaults.
        public DialogResult MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFactoryDefaultsToAutoSampler()
        {
            return DialogResult.No;
        }

        // Cancel with an empty auto-sampler CSV path.
        public ValueTuple<DialogResult, string> MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFileNameToLoadAutoSamplerCSV()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with an empty save path.
        public ValueTuple<DialogResult, string> MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFileNameToSaveAutoSamplerCSV()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // No to disabling heater power.
        public DialogResult MercuryDscViewModels_ViewModel_GeneralViewModel_PromptDisableHeaterPower()
        {
            return DialogResult.No;
        }

        public DialogResult MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidAbove400C()
        {
            return DialogResult.No;
        }

        public DialogResult MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidBelowAmbient()
        {
            return DialogResult.No;
        }

        public DialogResult MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidOpenWhileRunning()
        {
            return DialogResult.No;
        }

        // The instrument-level lid prompts also answer No, matching the view-model ones.
        public DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidAbove400C()
        {
            return DialogResult.No;
        }

        public DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidBelowAmbient()
        {
            return DialogResult.No;
        }

        public DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidOpenWhileRunning()
        {
            return DialogResult.No;
        }

        // No to sending DSC history.
        public DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptSendHistory()
        {
            return DialogResult.No;
        }

        // No after a failed database restore.
        public DialogResult ThermalGeneral_BackupSettings_PromptFailedToRestoreInstrumentDatabase()
        {
            return DialogResult.No;
        }

        // No to the table-drop warning.
        public DialogResult ThermalGeneral_BackupSettings_PromptRestoreTableDropWarning()
        {
            return DialogResult.No;
        }

        // Cancel to deleting calibration records, where the NGTGA and NGDSC forms answer No.
        public DialogResult ThermalGeneral_Calibrations_CalFilterSelectionForm_PromptDeleteCalibrationRecords()
        {
            return DialogResult.Cancel;
        }

        // No to saving against a mismatched instrument.
        public DialogResult ThermalGeneral_ExperimentHistory_CalibrationAccessor_PromptSaveDBMissMatchedInstrument()
        {
            return DialogResult.No;
        }

        // No after file access fails.
        public DialogResult ThermalGeneral_ExperimentHistory_ProcedureHistoryAccessor_PromptFileAccessFailed()
        {
            return DialogResult.No;
        }

        // No when the instrument data file does not exist.
        public DialogResult ThermalGeneral_ExperimentHistory_ProcedureHistoryAccessor_PromptInstDataFileNotExist()
        {
            return DialogResult.No;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> ThermalGeneral_ExperimentHistory_TAHistoryView_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No after an error opening files.
        public DialogResult ThermalGeneral_ExperimentHistory_TAHistoryView_PromptDialogBoxErrorOpeningFiles()
        {
            return DialogResult.No;
        }

        // No to overwriting the file.
        public DialogResult ThermalGeneral_ExperimentHistory_TAHistoryView_PromptDoYouWantToOverWriteFile()
        {
            return DialogResult.No;
        }

        // No to sending the procedure to the design view.
        public DialogResult ThermalGeneral_ExperimentHistory_TAHistoryView_PromptSendProcedureToDesignView()
        {
            return DialogResult.No;
        }

        // No to sending the procedure to the running queue.
        public DialogResult ThermalGeneral_ExperimentHistory_TAHistoryView_PromptSendProcedureToRunningQueuee()
        {
            return DialogResult.No;
        }

        // No after file access fails.
        public DialogResult ThermalGeneral_FileNamingHelper_PromptFileAccessFailed()
        {
            return DialogResult.No;
        }

        // No to the instrument-running warning.
        public DialogResult ThermalGeneral_iiAccessor_InstrumentRunningWarning()
        {
            return DialogResult.No;
        }

        // No when some source data files are missing.
        public DialogResult ThermalGeneral_iiAccessor_PromptSomeOfSourceDataFileNotFound()
        {
            return DialogResult.No;
        }

        // No when the XML instrument type cannot be determined.
        public DialogResult ThermalGeneral_iiAccessor_PromptUndeterminedXmlInstrumentType()
        {
            return DialogResult.No;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> ThermalGeneral_InstBackupPanel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Cancel to confirming the instrument is idle.
        public DialogResult ThermalGeneral_InstBackupPanel_PromptMakeSureInstrumentIdle()
        {
            return DialogResult.Cancel;
        }

        // No to replacing the current database.
        public DialogResult ThermalGeneral_InstBackupPanel_PromptWarningReplaceCurrentDatabase()
        {
            return DialogResult.No;
        }

        // Cancel to deleting a procedure.
        public DialogResult ThermalGeneral_InstrumentProcedureFiles_ConfirmDeleteProcedure()
        {
            return DialogResult.Cancel;
        }

        // No to overwriting an instrument procedure.
        public DialogResult ThermalGeneral_InstrumentProcedureFiles_ConfirmOverwriteOfInstrumentProcedure()
        {
            return DialogResult.No;
        }

        // Cancel for an incorrect date range.
        public DialogResult ThermalGeneral_Scheduling_ScheduleForm_GetInCorrectDateRangeConfirmation()
        {
            return DialogResult.Cancel;
        }

        // No to the same scheduled sequence.
        public DialogResult ThermalGeneral_Scheduling_ScheduleForm_GetSameScheduledSequenceConfirmation()
        {
            return DialogResult.No;
        }

        // No to switching to the schedule view.
        public DialogResult ThermalGeneral_Scheduling_ScheduleForm_PromptSwitchToScheduleView()
        {
            return DialogResult.No;
        }

        // Cancel after bad segment data in the list view.
        public DialogResult ThermalGeneral_TAMethodEditor_TAMethodEditListView_BadSegmentData()
        {
            return DialogResult.Cancel;
        }

        // Cancel after bad segment data in the form.
        public DialogResult ThermalGeneral_TAMethodEditor_TAMethodForm_BadSegmentData()
        {
            return DialogResult.Cancel;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> ThermalGeneral_ThermalControls_AutoSampler_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to the embedded update.
        public DialogResult ThermalGeneral_ThermalControls_EmbeddedUpgrade_PromptEmbeddedUpdateDialog()
        {
            return DialogResult.No;
        }

        // No to loading the GDM calibration file.
        public DialogResult ThermalGeneral_ThermalControls_GDM_PromptServiceGDMLoadCalFile()
        {
            return DialogResult.No;
        }

        // Cancel to the LNP button press.
        public DialogResult ThermalGeneral_ThermalControls_LNP_PromptLNPButtonPress()
        {
            return DialogResult.Cancel;
        }

        // Cancel with the caller's list reference returned unchanged; chkType does not change the
        // answer.
        public ValueTuple<DialogResult, System.Collections.Generic.List<IResultsFile>> ElsaFen_ThermalGeneral_Analysis_CalFilesetChecker_PromptGetResultsFileList(CalFilesetChecker.CalCheckType chkType, System.Collections.Generic.List<IResultsFile> resultFileList)
        {
            return (DialogResult.Cancel, resultFileList);
        }

        // Cancel with an empty serial number.
        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_iiAccessor_PromptSetSerialNumber()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel to restore authentication.
        public DialogResult ElsaFen_ThermalGeneral_InstBackupPanel_PromptRestoreAuthentication()
        {
            return DialogResult.Cancel;
        }

        // Cancel with an empty array of files to send.
        public ValueTuple<DialogResult, string[]> ElsaFen_ThermalGeneral_OptionInformation_PromptFileNamesToSendToInstrument()
        {
            return (DialogResult.Cancel, System.Array.Empty<string>());
        }

        // Cancel to printing.
        public DialogResult ElsaFen_ThermalGeneral_OptionInformation_PromptToPrint(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        // Cancel with an empty file name.
        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_ResetOptionForm_PromptFileNameOnOpenFile()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with a newly constructed ScheduleItem rather than null, so the item slot is never
        // null.
        public ValueTuple<DialogResult, ScheduleItem> ElsaFen_ThermalGeneral_Scheduling_ScheduleForm_PromptScheduleSequenceitem()
        {
            return (DialogResult.Cancel, new ScheduleItem());
        }

        // Same as above: Cancel and a new ScheduleItem.
        public ValueTuple<DialogResult, ScheduleItem> ElsaFen_ThermalGeneral_Scheduling_ScheduleForm_PromptScheduleSequenceitemForSavedWeightCal()
        {
            return (DialogResult.Cancel, new ScheduleItem());
        }

        // Cancel and a new ScheduleItem; the doc argument does not change the answer.
        public ValueTuple<DialogResult, ScheduleItem> ElsaFen_ThermalGeneral_Scheduling_ThermalScheduleTab_PromptScheduleSequenceitem(IAppDoc doc)
        {
            return (DialogResult.Cancel, new ScheduleItem());
        }

        // Cancel with the initial directory as the destination path.
        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_TAHistoryView_PromptGetDestFilePathToSave(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        // Cancel echoing the initial directory; the load and save variants below answer the same
        // way.
        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToLoadMethodFromFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToLoadProcedureFromFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToSaveMethodToFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToSaveProcedureToFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        // Cancel with an empty array instead of the echoed directory used by its neighbours.
        public ValueTuple<DialogResult, string[]> ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodHelper_PromptFileNameOnTemplateButtonClick(string initialDirectory)
        {
            return (DialogResult.Cancel, System.Array.Empty<string>());
        }

        // Cancel echoing the initial directory.
        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodHelper_PromptFileNameToSelectSequenceFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_TAProcedureListForm_PromptFileNameOnLoadASequenceFromFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_TAProcedureListForm_PromptFileNameOnSaveASequenceToFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        // Cancel with two empty arrays for parent names and file names.
        public (DialogResult result, (string[] fileParentNames, string[] fileNames)) ElsaFen_ThermalGeneral_TASequenceViewForm_PromptOpenFileDialogOnAddDesignSequenceFromFile(string initialDirectory)
        {
            return (DialogResult.Cancel, (System.Array.Empty<string>(), System.Array.Empty<string>()));
        }

        // Cancel with an empty path.
        public ValueTuple<DialogResult, string> ElsaFen_ThermalGeneral_ThermalControls_AutoSampler_PromptOpenFileDialog()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel to waiting for an instrument restart.
        public DialogResult ElsaFen_ThermalGeneral_ThermalControls_EmbeddedUpgrade_PromptWaitForInstrumentRestart(InstStartupInfo startup)
        {
            return DialogResult.Cancel;
        }

        // Cancel with two empty strings.
        public ValueTuple<DialogResult, (string, string)> ElsaFen_ThermalGeneral_ThermalControls_GDM_PromptOpenFileDialogOnLoadValuesFromFile()
        {
            return (DialogResult.Cancel, (string.Empty, string.Empty));
        }

        // Cancel to printing.
        public DialogResult ElsaFen_ThermalGeneral_ThermalControls_GDM_PromptToPrint(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        // No to calibration setup.
        public DialogResult ElsaFen_NGTGA_Calibrations_ExperimentCalibrationTab_PromptCalibrationSetup()
        {
            return DialogResult.No;
        }

        // No to changing the instrument serial number.
        public DialogResult ElsaFen_NGTGA_Calibrations_ServiceCalibrationTab_PromptChangeInstSerialNumberWarning()
        {
            return DialogResult.No;
        }

        // No to clearing tare values.
        public DialogResult ElsaFen_NGTGA_Calibrations_TareTab_ComfirmClearValues()
        {
            return DialogResult.No;
        }

        // Cancel with the filter argument returned as passed.
        public ValueTuple<DialogResult, string> ElsaFen_NGTGA_Calibrations_TGACalInfoForm_PromptCalFilterSelectionForm(string calType, string filter)
        {
            return (DialogResult.Cancel, filter);
        }

        // No to deleting calibration records.
        public DialogResult ElsaFen_NGTGA_Calibrations_TGACalInfoForm_PromptDeleteCalibrationRecords()
        {
            return DialogResult.No;
        }

        // OK while a weight calibration is in progress, unlike the No answers of its NGTGA
        // neighbours.
        public DialogResult ElsaFen_NGTGA_Calibrations_WeightCalForm_ComfirmWeightCalInProgress()
        {
            return DialogResult.OK;
        }

        // Cancel to the instrument restart prompt.
        public DialogResult ElsaFen_NGTGA_DSCInstruments_PromptInstrumentRestart(InstStartupInfo startup)
        {
            return DialogResult.Cancel;
        }

        // No when a calibration has been generated.
        public DialogResult ElsaFen_NGTGA_ProcedureTemplate_ComfirmCalibrationGenerated()
        {
            return DialogResult.No;
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> ElsaFen_NGTGA_ProcedureTemplate_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Cancel with an empty template path.
        public ValueTuple<DialogResult, string> ElsaFen_NGTGA_ProcedureTemplate_PromptOpenTemplateFileToolStripMenuItem()
        {
            return (DialogResult.Cancel, string.Empty);
        }
        // Cancel, yet the path slot holds the joined directory and file name. Path.Combine inserts
        // a separator when needed: "templates" and "run.tpl" give "templates\run.tpl" on Windows;
        // a rooted initialFileName replaces the directory, and a null argument throws
        // ArgumentNullException before anything is returned.
        public ValueTuple<DialogResult, string> ElsaFen_NGTGA_ProcedureTemplate_PromptSaveTemplateFile(string initialDirectory, string initialFileName)
        {
            return (DialogResult.Cancel, System.IO.Path.Combine(initialDirectory, initialFileName));
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> ElsaFen_NGTGA_SampleInfoform_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Cancel echoing the initial directory.
        public ValueTuple<DialogResult, string> ElsaFen_NGTGA_SampleInfoForm_PromptOpenFolderDialogOnButtonBrowseDataFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        // Yes to restart, while shutdown below gets No.
        public DialogResult ElsaFen_NGTGA_TGAInstrument_ComfirmRestart()
        {
            return DialogResult.Yes;
        }

        // No to shutdown.
        public DialogResult ElsaFen_NGTGA_TGAInstrument_ComfirmShutdown()
        {
            return DialogResult.No;
        }

        // Cancel with the filter returned unchanged, as in the NGTGA form.
        public ValueTuple<DialogResult, string> ElsaFen_NGDSC_Calibrations_DSCCalInfoForm_PromptCalFilterSelectionForm(string calType, string filter)
        {
            return (DialogResult.Cancel, filter);
        }

        // No to deleting calibration records.
        public DialogResult ElsaFen_NGDSC_Calibrations_DSCCalInfoForm_PromptDeleteCalibrationRecords()
        {
            return DialogResult.No;
        }

        // Cancel with an empty export path.
        public ValueTuple<DialogResult, string> ElsaFen_NGDSC_Calibrations_DSCCalInfoForm_PromptSaveFileDialogForExportDataToolStripMenuItem()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> ElsaFen_NGDSC_Calibrations_ExperimentCalibrationTab_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to the generated calibration.
        public DialogResult ElsaFen_NGDSC_Calibrations_ExperimentCalibrationTab_PromptCalibrationGenerated()
        {
            return DialogResult.No;
        }

        // No to calibration setup.
        public DialogResult ElsaFen_NGDSC_Calibrations_ExperimentCalibrationTab_PromptCalibrationSetup()
        {
            return DialogResult.No;
        }

        // No to the missing-weight warning.
        public DialogResult ElsaFen_NGDSC_Calibrations_ExperimentCalibrationTab_PromptNoWeightWarning()
        {
            return DialogResult.No;
        }

        // No to changing the serial number.
        public DialogResult ElsaFen_NGDSC_Calibrations_ServiceCalibrationTab_PromptChangeInstSerialNumberWarning()
        {
            return DialogResult.No;
        }

        // Cancel with an empty file path and an empty directory.
        public ValueTuple<DialogResult, (string filePath, string initialDirectory)> ElsaFen_NGDSC_Calibrations_ServiceCalibrationTab_PromptSaveFileDialogOnLoadECalValues()
        {
            return (DialogResult.Cancel, (string.Empty, string.Empty));
        }

        // Cancel to restart.
        public DialogResult ElsaFen_NGDSC_DSCInstruments_PromptInstrumentRestart(InstStartupInfo startup)
        {
            return DialogResult.Cancel;
        }

        // No to the lid and shutdown prompts in this block, matching the DSC classes above.
        public DialogResult ElsaFen_NGDSC_DSCInstrument_PromptLidAbove400C()
        {
            return DialogResult.No;
        }

        public DialogResult ElsaFen_NGDSC_DSCInstrument_PromptLidBelowAmbient()
        {
            return DialogResult.No;
        }

        public DialogResult ElsaFen_NGDSC_DSCInstrument_PromptLidOpenWhileRunning()
        {
            return DialogResult.No;
        }

        // No to restart verification.
        public DialogResult ElsaFen_NGDSC_DSCInstrument_PromptRestartVerification()
        {
            return DialogResult.No;
        }

        public DialogResult ElsaFen_NGDSC_DSCInstrument_PromptShutdown()
        {
            return DialogResult.No;
        }

        // No to the generated calibration in the template and in the design view.
        public DialogResult ElsaFen_NGDSC_ProcedureTemplate_PromptCalibrationGenerated()
        {
            return DialogResult.No;
        }

        public DialogResult ElsaFen_NGDSC_ProcedureTemplate_PromptCalibrationGeneratedDesignView()
        {
            return DialogResult.No;
        }

        // Cancel with an empty template path.
        public ValueTuple<DialogResult, string> ElsaFen_NGDSC_ProcedureTemplate_PromptOpenTemplateFileToolStripMenuItem()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Same Path.Combine result as the NGTGA template save, with the same null and rooted-path
        // behaviour.
        public ValueTuple<DialogResult, string> ElsaFen_NGDSC_ProcedureTemplate_PromptSaveTemplateFile(string initialDirectory, string initialFileName)
        {
            return (DialogResult.Cancel, System.IO.Path.Combine(initialDirectory, initialFileName));
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> ElsaFen_NGDSC_SampleInfoForm_GetDefaultDirectory(string initialDirectory)
        {

            return (DialogResult.OK, initialDirectory);
        }

        // Cancel echoing the initial directory.
        public ValueTuple<DialogResult, string> ElsaFen_NGDSC_SampleInfoForm_PromptOpenFolderDialogOnButtonBrowseDataFile(string initialDirectory)
        {
            return (DialogResult.Cancel, initialDirectory);
        }

        // Reports true with a new two-element list holding the bounds. Example: min 5 and max 95
        // give (true, [5, 95]). The order is kept as given, so (90, 10) gives [90, 10].
        public ValueTuple<bool, System.Collections.Generic.List<double>> ThermalCommon_Transformations_TGAKineticsHeatingRateTransformation_GetConversionLevel(double min, double max)
        {
            // The collection initializer calls Add for min and then max, fixing the element order.
            var conversionLevel = new System.Collections.Generic.List<double> { min, max };
            // true, unlike the TGA iso-conversion level method, which reports false.
            return (true, conversionLevel);
        }

        // OK echoing the initial directory.
        public ValueTuple<DialogResult, string> RheoCommonContainer_Instrument_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Cancel to the large-file prompt when not syncing.
        public DialogResult CommonComponents_InstrumentElectroForce_PromptLaargeFileDetectedWhileNotSyncing()
        {
            return DialogResult.Cancel;
        }

        // Cancel to the large-file prompt while syncing.
        public DialogResult CommonComponents_InstrumentElectroForce_PromptLargeFileDetectedWhileSyncing()
        {
            return DialogResult.Cancel;
        }

        // Cancel before a zero stress or strain adjustment.
        public DialogResult CommonComponents_InstrumentElectroForce_PromptWarningBeforeZeroStressOrStrainAdjust()
        {
            return DialogResult.Cancel;
        }

        // No to the FT rheology warnings.
        public DialogResult CommonComponents_RheologyGeneral_FTRheology_FTToOscillationTransformation_PromptFTRheologyWarnings()
        {
            return DialogResult.No;
        }

        // Cancel with null transient data, like the other transform data methods.
        public ValueTuple<DialogResult, FTToTransientTransformationData> CommonComponents_RheologyGeneral_FTRheology_FTToTransientTransformation_CreateNoShowDialogDataForTransform()
        {
            return (DialogResult.Cancel, null);
        }

        // Yes to the gap-unreferenced experiment prompt.
        public DialogResult CommonComponents_RheologyGeneral_GapChecker_PromptGapUnreferencedExperiment()
        {
            return DialogResult.Yes;
        }

        // No to deleting a geometry.
        public DialogResult CommonComponents_RheologyGeneral_GeometrySupport_GeometryManager_PromptDeleteGeometry()
        {
            return DialogResult.No;
        }

        // This is the only method that does work beyond returning values: above the serial-number
        // threshold it builds a document through GeometryWizardAutomation.
        public ValueTuple<DialogResult, IGeometryDoc> CommonComponents_RheologyGeneral_GeometrySupport_GetDefaultGeomtryDocToUse(IGeometryFactory geometryFactory, long serialNumber, WizardControl wizardControl)
        {
            // Serial numbers below 1, zero or negative, answer (No, null). Example: 0 gives No and
            // no document; 42 goes on to the wizard.
            if (serialNumber < 1)
            {
                return (DialogResult.No, null);
            }
            else
            {
                // A new automation object is built on each call from all three arguments.
                var wizard = new GeometryWizardAutomation(geometryFactory, serialNumber, wizardControl);
                // Yes paired with whatever CreateGeometryDocument returns. There is no try/catch,
                // so any exception it throws propagates out of this method.
                return (DialogResult.Yes, wizard.CreateGeometryDocument());
            }
        }

        // Yes when the head cannot move up.
        public DialogResult RheologyGeneral_GapChecker_PromptExperimentCannotMoveHeadUp()
        {
            return DialogResult.Yes;
        }

        // No to setting the geometry gap.
        public DialogResult RheologyGeneral_GapChecker_PromptSetToGeometryGap()
        {
            return DialogResult.No;
        }

        // Cancel for every ARES calibration prompt in this run, except the temp-offset and cal-box
        // prompts, which answer None.
        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalADGain()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalDSP()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalFilter()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalFilterOSP()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalImpairments()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalMotorMap()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalMotorTq()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalOSPNormalPosition()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalPhase()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalPhaseRSA()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoAresBathFriction()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoAresXdCompliance()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoMagTempCal()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoRSACompliance()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoRSADeflectionCal()
        {
            return DialogResult.Cancel;
        }

        // None, DialogResult's zero value, instead of the Cancel used by the surrounding
        // calibration prompts.
        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoTempOffset()
        {
            return DialogResult.None;
        }

        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoUndoCalMode()
        {
            return DialogResult.Cancel;
        }

        // Cancel with the cal file path echoed.
        public ValueTuple<DialogResult, string> CommonComponents_TartUI_AresCalFactory_PromptGetFilePathForLoadAresCalFile(string calFile)
        {
            return (DialogResult.Cancel, calFile);
        }

        // Cancel to the hang-weight message.
        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptMagTempMessageHangWeight()
        {
            return DialogResult.Cancel;
        }

        // None, like the temp-offset prompt.
        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptPutAresCalBox()
        {
            return DialogResult.None;
        }

        // None for the save variant too.
        public DialogResult CommonComponents_TartUI_AresCalFactory_PromptPutAresCalBoxSave()
        {
            return DialogResult.None;
        }

        // Cancel with the cal file path echoed.
        public ValueTuple<DialogResult, string> CommonComponents_TartUI_AresCalFactory_PromptGetFilePathForSaveAresCalFile(string calFile)
        {
            return (DialogResult.Cancel, calFile);
        }

        // No to the nitrogen recommendation.
        public DialogResult CommonComponents_TartUI_ControlPanels_DMAPanelMain_PromptNitrogenRecommended()
        {
            return DialogResult.No;
        }

        // None to the creep pretest.
        public DialogResult CommonComponents_TartUI_Forms_CreepPreTestForm_PromptDoCreepPretest()
        {
            return DialogResult.None;
        }

        // No to clearing the mag temp form.
        public DialogResult CommonComponents_TartUI_Forms_PromptClearMagTempForm()
        {
            return DialogResult.No;
        }

        // None to the zone append form.
        public DialogResult CommonComponents_TartUI_Forms_ZoneDefAppendForm_PromptDoForm()
        {
            return DialogResult.None;
        }

        // No to a new commutation angle.
        public DialogResult CommonComponents_TartUI_Panels_CommutationCalPanel_PromptNewCommutationAngle()
        {
            return DialogResult.No;
        }

        // Cancel for the DMA transducer commit warning, while the RSA and torque variants below
        // answer No.
        public DialogResult CommonComponents_TartUI_Panels_DMAXducerCalPanel_TransducerCalibrationCommitWarningPrompt()
        {
            return DialogResult.Cancel;
        }

        public DialogResult CommonComponents_TartUI_Panels_RSAXducerCalPanel_TransducerCalibrationCommitWarningPrompt()
        {
            return DialogResult.No;
        }

        public DialogResult CommonComponents_TartUI_Panels_XducerCalPanel_TransducerCalibrationCommitWarningForTorquePrompt()
        {
            return DialogResult.No;
        }

        public DialogResult CommonComponents_TartUI_Panels_XducerCalPanel_TransducerCalibrationCommitWarningPrompt()
        {
            return DialogResult.No;
        }

        // Yes on closing the embedded update form.
        public DialogResult CommonComponents_TartUI_TartEmbeddedUpdateForm_OnFormClosingPrompt()
        {
            return DialogResult.Yes;
        }

        // OK to the temperature switch warning.
        public DialogResult CommonComponents_TartUI_TempOffsetHelper_WarnTempSwitchPrompt()
        {
            return DialogResult.OK;
        }

        // Cancel with an empty load path.
        public ValueTuple<DialogResult, string> TartUI_ARESWPFProcedureViews_Conditioning_ConditioningStressControl_PromptGetFilePathForExecuteLoadCommand()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // No to closing the run app.
        public DialogResult CommonComponents_InstrumentAresG2_AresG2Instrument_CanCloseRunAppPrompt()
        {
            return DialogResult.No;
        }

        // Yes to the high-temperature procedure check.
        public DialogResult CommonComponents_InstrumentAresG2_AresG2Instrument_PromptProcedureCheckHighTemp()
        {
            return DialogResult.Yes;
        }

        // No to the clamp size mismatch.
        public DialogResult CommonComponents_InstrumentAresG2_DmaGapChecker_PromptClampSizeMismatch()
        {
            return DialogResult.No;
        }

        // No to the nitrogen recommendation.
        public DialogResult CommonComponents_InstrumentAresG2_DmaTestChecker_PromptDMANitrogenRecommended()
        {
            return DialogResult.No;
        }

        // No to out-of-range test values.
        public DialogResult InstrumentAresG2_DmaClampGeometry_PromptTestValuesOutOfRangeWarning()
        {
            return DialogResult.No;
        }

        // OK to checking DMA points.
        public DialogResult InstrumentAresG2_DmaTestChecker_PromptCheckDMAPoints()
        {
            return DialogResult.OK;
        }

        // No to the axial mapping alignment prompts and recalibration.
        public DialogResult InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptCheckAlignment()
        {
            return DialogResult.No;
        }

        public DialogResult InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptToVerifyCheckAlignment()
        {
            return DialogResult.No;
        }

        public DialogResult InstrumentARUI_ArInstrumentUiWrapper_PromptAxialMappingPromptRecalibrate()
        {
            return DialogResult.No;
        }

        // No to closing the tool window.
        public DialogResult InstrumentARUI_ArInstrumentUiWrapper_PromptCanCloseToolWindow()
        {
            return DialogResult.No;
        }

        // Yes to raising the head for zero gap, the same answer as the zero-gap control below.
        public DialogResult InstrumentARUI_ControlPanels_GapPanel_ZeroGapPromptRaiseHead()
        {
            return DialogResult.Yes;
        }

        // No to a firmware downgrade.
        public DialogResult InstrumentARUI_Forms_FirmwareUpdateForm_FirmwareDowngradeCheckConfirmation()
        {
            return DialogResult.No;
        }

        // No to the rotational mapping gap warnings in this block.
        public DialogResult InstrumentARUI_NonGeometryCalibrations_AxialMappingSection_PromptRotationalMappingGapWarning()
        {
            return DialogResult.No;
        }

        // No when asked whether a calibration kit is available.
        public DialogResult InstrumentARUI_NonGeometryCalibrations_EhpZeroHeatFlowCalibrationSection_PromptCalibrationKitAvailable()
        {
            return DialogResult.No;
        }

        public DialogResult InstrumentARUI_NonGeometryCalibrations_GeometryRotationalMappingSection_PromptRotationalMappingGapWarning()
        {
            return DialogResult.No;
        }

        // No to deleting all magneto calibrations or a single one.
        public DialogResult InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteAllCalibration()
        {
            return DialogResult.No;
        }

        public DialogResult InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteCalibration()
        {
            return DialogResult.No;
        }

        // Yes to rewriting the serial through the smart-swap programmer.
        public DialogResult InstrumentARUI_NonGeometryCalibrations_ProgramSmartSwapSection_PromptSmartSwapProgrammerRewriteSerail()
        {
            return DialogResult.Yes;
        }

        public DialogResult InstrumentARUI_NonGeometryCalibrations_RotationalMappingSection_PromptRotationalMappingGapWarning()
        {
            return DialogResult.No;
        }

        // Cancel with empty open and save paths.
        public ValueTuple<DialogResult, string> InstrumentARUI_Options_ARSettingsHelper_PromptOpenFileName()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> InstrumentARUI_Options_ARSettingsHelper_PromptSaveFileName()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Yes to raising the head, as in the gap panel.
        public DialogResult InstrumentARUI_Panels_ZeroGapControl_ZeroGapPromptRaiseHead()
        {
            return DialogResult.Yes;
        }

        // Cancel with an empty input string.
        public ValueTuple<DialogResult, string> CalroVex_InstrumentARUI_Options_BqrListManagerOptions_PromptInput()
        {
            return (DialogResult.Cancel, "");
        }

        // Throws InvalidOperationException instead of returning a DialogResult, so any call
        // reaches the caller's exception handling rather than a result.
        public DialogResult CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_HandleCmd_SwitchMode()
        {
            throw new System.InvalidOperationException();
        }

        // No to the rotational mapping form.
        public DialogResult CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_ShowPromptMapForm_PromptRotationalMappingForm()
        {
            return DialogResult.No;
        }

        // Yes for an unknown magneto calibration.
        public DialogResult CommonComponents_InstrumentAR_Accessories_MagnetoRheology_MagnetoRheologyAccessory_WarnUnknownMagnetoCalibration()
        {
            return DialogResult.Yes;
        }

        // A bool, not a DialogResult; false for the do-not-show flag.
        public bool CommonComponents_InstrumentAR_Accessories_Microscope_DoNotShowMissingCameraWarning()
        {
            return false;
        }

        // OK with a cached empty array typed as IEnumerable<string>.
        public ValueTuple<DialogResult, System.Collections.Generic.IEnumerable<string>> CommonComponents_InstrumentAR_Accessories_Microscope_GetFileNames()
        {
            return (DialogResult.OK, System.Array.Empty<string>());
        }

        // Yes to saving results without an image.
        public DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_ImageFileManager_MicroscopePromptSaveResultsNoImage()
        {
            return DialogResult.Yes;
        }

        // No when the microscope has too many frames for the run.
        public DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_MicroscopeAccessory_PromptMicroscopeTooManyFramesForRun()
        {
            return DialogResult.No;
        }

        // No to starting video capture.
        public DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_MicroscopeAccessory_StartCapturingVideoConfirmation()
        {
            return DialogResult.No;
        }

        // No to closing while a geometry is calibrating or a test is running.
        public DialogResult CommonComponents_InstrumentAR_ARInstrument_PromptCloseCalibratingGeometry()
        {
            return DialogResult.No;
        }

        public DialogResult CommonComponents_InstrumentAR_ARInstrument_PromptCloseRunningTest()
        {
            return DialogResult.No;
        }

        // Only the OK set gets OK; every other set, OKCancel included, gets No.
        public DialogResult CommonComponents_InstrumentAR_ARInstrument_TouchscreenVersionUpdateConfirmation(MessageBoxButtons buttons)
        {
            if (buttons == MessageBoxButtons.OK)
            {
                return DialogResult.OK;
            }
            else
            {
                // Reached for every button set except OK.
                return DialogResult.No;
            }
        }

        // Cancel to the incompatible procedure modification.
        public DialogResult CommonComponents_InstrumentAR_ARProcedureFactory_PromptIncompatibleProcedureModificationMessage()
        {
            return DialogResult.Cancel;
        }

        // No to the UPP temperature range warning.
        public DialogResult CommonComponents_InstrumentAR_ARTemperatureControl_PromptTemperatureOutOfUPPContinuousOperationRangeWarning()
        {
            return DialogResult.No;
        }

        // No to the reboot prompt.
        public DialogResult CommonComponents_InstrumentAR_Calibrations_NetworkIdsSetupHandler_PromptRebootRequired()
        {
            return DialogResult.No;
        }

        // false for the temperature warning flag, while the matching form result below answers
        // Yes.
        public bool CommonComponents_InstrumentAR_CanRunChecker_DoNotShowTemperatureTooHighWarning()
        {
            return false;
        }

        // Yes as the default answer for the temperature-too-high form.
        public DialogResult CommonComponents_InstrumentAR_CanRunChecker_GetDefaultDialogResultForTemperatureTooHighForm()
        {
            return DialogResult.Yes;
        }

        // Yes to the geometry and temperature match, the parameter check, the smart-swap read, the
        // geometry send error and the zero-gap prompt in this block.
        public DialogResult CommonComponents_InstrumentAR_CanRunChecker_PromptCheckGeometryAndTemperatureSystemMatch()
        {
            return DialogResult.Yes;
        }

        public DialogResult CommonComponents_InstrumentAR_CanRunChecker_PromptParamCheckWarningTemplate()
        {
            return DialogResult.Yes;
        }

        public DialogResult CommonComponents_InstrumentAR_Geometries_Arg2SmartSwapHandler_PromptSmartSwapRead()
        {
            return DialogResult.Yes;
        }

        public DialogResult CommonComponents_InstrumentAR_Geometries_ARGeometryManager_PromptSendGeometryError()
        {
            return DialogResult.Yes;
        }

        public DialogResult CommonComponents_InstrumentAR_Geometries_GeometryArHelper_PromptBeforeZeroGapThreadSafe()
        {
            return DialogResult.Yes;
        }

        // No to closing the document.
        public DialogResult CommonComponents_InstrumentAR_InstrumentBaseDoc_PromptCanCloseDocument()
        {
            return DialogResult.No;
        }

        // Cancel to closing the method tab.
        public DialogResult CommonComponents_InstrumentAR_ArInstrument_BeforeCloseDocument_PromptCanCloseBqrMethodTab()
        {
            return DialogResult.Cancel;
        }

        // OK with the directory name echoed as the event-log path.
        public ValueTuple<DialogResult, string> CommonComponents_InstrumentAR_StoreEventLogHandler_PromptFileName(string directoryName)
        {
            return (DialogResult.OK, directoryName);
        }

        // No when the touchscreen version is lower than desired.
        public DialogResult CommonComponents_InstrumentAR_ArInstrument_OnInitializationComplete_PromptTouchscreenVersionLowerThanDesired()
        {
            return DialogResult.No;
        }

        // No to reverting to Blockly.
        public DialogResult CommonComponents_UI_BlocklyEditedRevertControl_GetRevertToBlockyConfirmation()
        {
            return DialogResult.No;
        }

        // Returns a pair of a DialogResult and a CloseAllAction value instead of one result.
        public ValueTuple<DialogResult, CalroVex.CommonComponents.UI.CheckSavedScriptForm.CloseAllAction> CommonComponents_UI_CheckSavedScriptForm_PromptCheckSaved()
        {
            // No is paired with Hide, so the scripts are closed without saving.
            return (DialogResult.No, CalroVex.CommonComponents.UI.CheckSavedScriptForm.CloseAllAction.Hide);
        }

        // A new zero-length index array is allocated on each call, so no index list is shared
        // between calls.
        public (DialogResult, (int[] savedCustomPaletteIndices, System.Drawing.Color newClickedColour)) CommonComponents_GeneralUI_OfficeStyleColorPicker_GetLogFileName()
        {
            // Cancel leaves the colour unchanged.
            return (DialogResult.Cancel, (new int[0], System.Drawing.Color.Empty));
        }

        // Same Cancel, empty index array and Color.Empty as the method above.
        public (DialogResult, (int[] savedCustomPaletteIndices, System.Drawing.Color newClickedColour)) CommonComponents_GeneralUI_OfficeStyleColorPicker_OpenMoreColorDialogs()
        {
            // Cancel leaves the colour unchanged.
            return (DialogResult.Cancel, (new int[0], System.Drawing.Color.Empty));
        }

        // The tuple elements are unnamed and read as Item1 and Item2.
        public (DialogResult, string) Analysis_TTS_GetSessionName()
        {
            // Cancel starts no session.
            return (DialogResult.Cancel, string.Empty);
        }

        // OK with an empty command name.
        public ValueTuple<DialogResult, string> CommonComponents_UI_MenuCmdChooser_GetSelectedCommand()
        {
            return (DialogResult.OK, string.Empty);
        }

        // None rather than Cancel for the script button open dialogs.
        public ValueTuple<DialogResult, string> CommonComponents_UI_NewUserScriptButtonDialog_GetOpenFileName()
        {
            return (DialogResult.None, string.Empty);
        }

        public ValueTuple<DialogResult, string> CommonComponents_UI_NewUserScriptButtonDialog_GetOpenFileNameToLoadImage()
        {
            return (DialogResult.None, string.Empty);
        }

        // OK echoing the directory for both the default and the save directory.
        public ValueTuple<DialogResult, string> CommonComponents_UI_PackageDocument_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        public ValueTuple<DialogResult, string> CommonComponents_UI_PackageDocument_GetSaveFileDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Yes when the Python file has been modified.
        public DialogResult CommonComponents_UI_PythonDocument_FileModifiedConfirmation()
        {
            return DialogResult.Yes;
        }

        // OK with the directory and filter index echoed and no file names. Example: ("scripts", 2)
        // gives (OK, ("scripts", [], 2)).
        public ValueTuple<DialogResult, (string directory, string[] fileNames, int filterIndex)> CommonComponents_UI_ScriptDocumentManager_GetOpenFileDirectory(string directory, int filterIndex)
        {
            return (DialogResult.OK, (directory, Array.Empty<string>(), filterIndex));
        }

        // OK with the file path echoed.
        public ValueTuple<DialogResult, string> CommonComponents_UI_ScriptFileHelper_GetSaveFileDirectory(string filePath)
        {
            return (DialogResult.OK, filePath);
        }

        // OK with an empty signal name.
        public ValueTuple<DialogResult, string> CommonComponents_UI_SignalChooser_PromptChooseSignalName()
        {
            return (DialogResult.OK, string.Empty);
        }

        // Cancel with an empty autopilot result.
        public ValueTuple<DialogResult, string> Common_VisualMethodBuilder_ApiLibrary_AutoPilotPrompt()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // OK echoing the directory.
        public ValueTuple<DialogResult, string> Common_VisualMethodBuilder_ApiLibrary_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // None with an empty path for both the open and save file paths.
        public ValueTuple<DialogResult, string> Common_VisualMethodBuilder_ApiLibrary_GetFilePath()
        {
            return (DialogResult.None, string.Empty);
        }

        public ValueTuple<DialogResult, string> Common_VisualMethodBuilder_ApiLibrary_GetSaveFilePath()
        {
            return (DialogResult.None, string.Empty);
        }

        // Cancel with the default index and file name returned in their positions.
        public ValueTuple<DialogResult, (int index, string text)> VideoCapture_StoredImageControls_GetFilterIndexAndFileName(int defaultFileIndex, string defaultFileName)
        {
            return (DialogResult.Cancel, (defaultFileIndex, defaultFileName));
        }

        // Cancel with a newly constructed DsDevice rather than null.
        public ValueTuple<DialogResult, DsDevice> VideoCapture_VideoCaptureControls_GetDevice()
        {
            return (DialogResult.Cancel, new DsDevice());
        }

        // OK for the user model panel.
        public DialogResult CommonComponents_UDAnalysisModelsManagementUI_UserModelPanel_GetDialogResult()
        {
            return DialogResult.OK;
        }

        // Cancel with an empty path.
        public ValueTuple<DialogResult, string> CommonComponents_UDAnalysisModelsManagementUI_UserModelPanel_GetOpenFilePath()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with a new empty model list on each call.
        public ValueTuple<DialogResult, System.Collections.Generic.List<CalroVex.CommonComponents.UDAnalysisModelsManagementUI.AnalysisUserModelRepresentation>> Common_General_ModalDialogSentinel_UserModelPanel_GetModels()
        {
            return (DialogResult.Cancel, new System.Collections.Generic.List<CalroVex.CommonComponents.UDAnalysisModelsManagementUI.AnalysisUserModelRepresentation>());
        }

        // Cancel with the import directory echoed.
        public ValueTuple<DialogResult, string> Common_General_ModalDialogSentinel_UserModelPanel_GetSaveFileName(string importDirectory)
        {
            return (DialogResult.Cancel, importDirectory);
        }

        // OK with the log file name echoed.
        public ValueTuple<DialogResult, string> CommonComponents_TriosScripting_DebugUI_ScriptOutputControl_GetLogFileName(string fileName)
        {
            return (DialogResult.OK, fileName);
        }

        // OK with an empty script file path.
        public ValueTuple<DialogResult, string> Common_TriosPythonScripting_ScriptHostFactory_PromptQueryScriptFile()
        {
            return (DialogResult.OK, string.Empty);
        }

        // Yes to importing only columns that have variables.
        public DialogResult TextImport_TextLoadUI_ImportOnlyColumnsWithVariablesConfirmation()
        {
            return DialogResult.Yes;
        }

        // Yes to duplicate variable mappings.
        public DialogResult TextImport_TextLoadUI_DuplicateVariableMappingsConfirmation()
        {
            return DialogResult.Yes;
        }

        // Returns the caller-supplied default unchanged. Example: Retry gives Retry and None gives
        // None.
        public DialogResult XmlRpc_TAMessageForm_GetDialogResult(DialogResult defaultResult)
        {
            return defaultResult;
        }

        // Same pass-through for the reconnect dialog.
        public DialogResult XmlRpc_TAMessageForm_GetDialogResultShowReconnectDialog(DialogResult defaultResult)
        {
            return defaultResult;
        }

        // No to the share-folder error.
        public DialogResult XmlRpc_BrivoTo_GetShareFolderErrorConfirmation()
        {
            return DialogResult.No;
        }

        // OK for the XML-RPC proxy.
        public DialogResult XmlRpc_TAXmlRpcProxyBase_GetDialogResult()
        {
            return DialogResult.OK;
        }

        // Abort, the only Abort answer in this class.
        public DialogResult Utils_iJeffHelper_GetDialogResult()
        {
            return DialogResult.Abort;
        }

        // Cancel for editing a null macro step.
        public DialogResult Utils_MacroStepBase_NullMacroStepEditConfirmation()
        {
            return DialogResult.Cancel;
        }

        // Cancel for the print dialog, with OK for its print preview below.
        public DialogResult Utils_PrintableDocTabFromStringBase_GetDialogResult(PrinterSettings printerSettings)
        {
            return DialogResult.Cancel;
        }

        public DialogResult Utils_PrintableDocTabFromStringBase_GetPrintPreviewDialogResult()
        {
            return DialogResult.OK;
        }

        // Cancel with the original Font reference returned, so the font stays the same object.
        public ValueTuple<DialogResult, Font> Utils_PropertyHandling_FontPropertyEditor_GetFont(Font originalFont)
        {
            return (DialogResult.Cancel, originalFont);
        }

        // Cancel for the print dialogs in this block and OK for the preview.
        public DialogResult Utils_RichTextBoxPrintCtrl_GetDialogResult(PrinterSettings printerSettings)
        {
            return DialogResult.Cancel;
        }

        public DialogResult Utils_RalveNo_GetDialogResult(PrinterSettings printerSettings)
        {
            return DialogResult.Cancel;
        }

        // Cancel with null page and null printer settings.
        public ValueTuple<DialogResult, (PageSettings pageSettings, PrinterSettings printerSettings)> Utils_RalveNo_GetPageAndPrinterSettings()
        {
            return (DialogResult.Cancel, (null, null));
        }

        public DialogResult Utils_RalveNo_GetPrintPreviewDialogResult()
        {
            return DialogResult.OK;
        }

        // Hands this object out as any requested type. Example:
        // Get<ITriosModalDialogDefaultResultProvider>() returns this instance; a T the class does
        // not derive from or implement throws InvalidCastException at run time.
        public T Get<T>()
        {
            // Casting through object is required because C# rejects a direct cast from a class to
            // an unconstrained type parameter.
            return (T)((object)this);
        }

        // OK to the master curve form.
        public DialogResult Analysis_TTS_GetTTSGenerateMasterCurveFormResponse(CalroVex.CommonComponents.Analysis.TTS.TTSGenerateMasterCurveOptions options, CalroVex.CommonComponents.Variables.IVariablePreferences variablePreferences)
        {
            return DialogResult.OK;
        }

        // Cancel to the TTS options form.
        public DialogResult Analysis_TTS_GetTTSOptionsFormResponse(CalroVex.CommonComponents.Analysis.TTS.TTSOptions tTSOptions)
        {
            return DialogResult.Cancel;
        }

        // Yes to removing a shift zone.
        public DialogResult Analysis_TTS_GetTTSRemoveShiftZonePromptFormResponse()
        {
            return DialogResult.Yes;
        }

        // Cancel with the selected index echoed.
        public ValueTuple<DialogResult, int> Analysis_TTS_GetTTSSelectReferenceFormResponseAndIndex(System.Collections.Generic.List<string> temperatures, int selectedIndex)
        {
            return (DialogResult.Cancel, selectedIndex);
        }

        // Cancel with default int, which is 0.
        public ValueTuple<DialogResult, int> Analysis_TTS_GetTTSSelectShiftVariableFormResponseAndIndex(System.Collections.Generic.List<string> variables)
        {
            return (DialogResult.Cancel, default);
        }

        // Cancel for every graph, preview, report and spreadsheet print dialog in this run.
        public DialogResult DocTabs_GraphTabPrintSupport_GetDialogResult(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        public DialogResult DocTabs_GraphTabPrintSupport_GetPageSetupDialogResult(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        public DialogResult DocTabs_GraphTabPrintSupport_GetPrintPreviewDialogResult(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        public DialogResult DocTabs_PrintPreviewDialogEx_GetPrintDialogResult(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        public DialogResult DocTabs_ReportTab_GetPrintDialogResult(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        public DialogResult DocTabs_ReportTab_GetPrintPreviewDialogResult(PrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        // Cancel with empty note text.
        public ValueTuple<DialogResult, string> DocTabs_ResultsLogTab_GetAddNoteDialogResult()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public DialogResult DocTabs_SpreadTabPrintSupport_GetDialogResult(UltraGridPrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        public DialogResult DocTabs_SpreadTabPrintSupport_GetPageSetupDialogResult(UltraGridPrintDocument printDocument)
        {
            return DialogResult.Cancel;
        }

        public DialogResult DocTabs_SpreadTabPrintSupport_GetPrintPreviewDialogResult(UltraGridPrintDocument printDocument, System.ComponentModel.IContainer components)
        {
            return DialogResult.Cancel;
        }

        // Cancel with empty column and row comments.
        public ValueTuple<DialogResult, string> DocTabs_SpreadTab_GetAddColumnCommentDialogResult()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> DocTabs_SpreadTab_GetAddRowCommentDialogResult()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with a new empty column list.
        public ValueTuple<DialogResult, System.Collections.Generic.List<ColumnDataPersist>> DocTabs_SpreadTab_GetDefineColumnsDialogResult(TASpreadsheetTextData resultsGridData, SpreadsheetDataProcedureSettings spreadsheetDataProcedureSettings)
        {
            return (DialogResult.Cancel, new System.Collections.Generic.List<ColumnDataPersist>());
        }

        // OK with the same CommentList reference, so the comments come back unchanged.
        public ValueTuple<DialogResult, CommentList> DocTabs_SpreadTab_GetEditColumnCommentDialogResult(CommentList comments)
        {
            return (DialogResult.OK, comments);
        }

        // OK with the row comments echoed by reference.
        public ValueTuple<DialogResult, CommentList> DocTabs_SpreadTab_GetEditRowCommentDialogResult(CommentList comments)
        {
            return (DialogResult.OK, comments);
        }

        // Cancel with (false, Guid.Empty).
        public ValueTuple<DialogResult, ValueTuple<bool, Guid>> DocTabs_SpreadTab_GetEditUserColumnDialogResult(CalroVex.CommonComponents.Variables.UserDefinedVariable userDefinedVariable, CalroVex.CommonComponents.Variables.IVariablePreferences variablePreferences, ResultsMatrix resultsMatrix)
        {
            return (DialogResult.Cancel, (false, Guid.Empty));
        }

        // Cancel with Guid.Empty.
        public ValueTuple<DialogResult, Guid> DocTabs_SpreadTab_GetInsertUserColumnDialogResult(CalroVex.CommonComponents.Variables.IVariablePreferences variablePreferences, ResultsMatrix resultsMatrix)
        {
            return (DialogResult.Cancel, Guid.Empty);
        }

        // Cancel with an empty path rather than the directory, for the load and save-as filename
        // prompts in this run.
        public ValueTuple<DialogResult, string> DocTabs_SpreadTab_GetLoadPresentationFilename(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> DocTabs_SpreadTab_GetLoadVariablesFilename(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with all three settings flags false.
        public ValueTuple<DialogResult, (bool allSettings, bool presentation, bool variables)> DocTabs_SpreadTab_GetOpenSettingsFileDialogResult(bool allowDataProcedureSettings)
        {
            return (DialogResult.Cancel, (false, false, false));
        }

        public ValueTuple<DialogResult, string> DocTabs_SpreadTab_GetSaveAsPresentationFilename(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> DocTabs_SpreadTab_GetSaveAsVariablesFilename(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with both flags false.
        public ValueTuple<DialogResult, (bool allSettings, bool presentation)> DocTabs_SpreadTab_GetSaveSettingsFileDialogResult(bool allowDataProcedureSettings)
        {
            return (DialogResult.Cancel, (false, false));
        }

        // Cancel, echoing the directory and putting the title argument in the fileName slot.
        public ValueTuple<DialogResult, (string initialDirectory, string fileName)> DocumentManagers_ResultsManager_GetOpenFileListFilename(string initialDirectory, string title)
        {
            return (DialogResult.Cancel, (initialDirectory, title));
        }

        // Cancel with the proposed file name echoed.
        public ValueTuple<DialogResult, string> DocumentManagers_ResultsManager_GetSaveFileListFilename(string initialDirectory, string fileName)
        {
            return (DialogResult.Cancel, fileName);
        }

        // No to saving the document or the report document.
        public DialogResult DocumentManagers_ResultsManager_PromptDocSave()
        {
            return DialogResult.No;
        }

        public DialogResult DocumentManagers_ResultsManager_PromptReportDocSave()
        {
            return DialogResult.No;
        }

        // (No, false).
        public ValueTuple<DialogResult, bool> DocumentManager_Documents_PromptBeforeSave(string message)
        {
            return (DialogResult.No, false);
        }

        // Two OK results in one tuple.
        public ValueTuple<DialogResult, DialogResult> DocumentManager_Documents_PromptCheckSavedForm(string fileName)
        {
            return (DialogResult.OK, DialogResult.OK);
        }

        // Cancel with no files, an empty string and the filter index echoed, in both open
        // variants.
        public ValueTuple<DialogResult, (string[], string, int)> Documents_PromptOpenFilesAndDialogResult(string directory, int filterIndex)
        {
            return (DialogResult.Cancel, (System.Array.Empty<string>(), string.Empty, filterIndex));
        }

        public ValueTuple<DialogResult, (string[], string, int)> Documents_PromptOpenSynchronousFilesAndDialogResult(string directory, int filterIndex)
        {
            return (DialogResult.Cancel, (System.Array.Empty<string>(), string.Empty, filterIndex));
        }

        // Cancel with the initial file name and filter index 0 from default.
        public ValueTuple<DialogResult, (string, int)> Documents_PromptSaveAsOtherSpecifiedDocumentWithFilter(string saveAsDirectory, string initialFileName, string initialFilter)
        {
            return (DialogResult.Cancel, (initialFileName, default));
        }

        // Cancel with the initial file name echoed.
        public ValueTuple<DialogResult, string> Documents_PromptSaveAsSpecifiedDocument(string saveAsDirectory, string initialFileName, IAppDoc document)
        {
            return (DialogResult.Cancel, initialFileName);
        }

        // Cancel with the directory and file name echoed in the same order.
        public ValueTuple<DialogResult, (string directory, string fileName)> Documents_PromptSaveProcedureSteps(string initialDirectory, string fileName)
        {
            return (DialogResult.Cancel, (initialDirectory, fileName));
        }

        // Cancel with an empty layout path.
        public ValueTuple<DialogResult, string> EuphylliaAppWrap_PromptLoadLayoutFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with both arguments echoed.
        public ValueTuple<DialogResult, (string saveAsTextDirectory, int lastFilterIndex)> EuphylliaAppWrap_PromptSaveImageFileName(string saveAsTextDirectory, int lastFilterIndex)
        {
            return (DialogResult.Cancel, (saveAsTextDirectory, lastFilterIndex));
        }

        // Cancel with an empty save path.
        public ValueTuple<DialogResult, string> EuphylliaAppWrap_PromptSaveLayoutFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // OK to the options dialog for any panel name.
        public DialogResult EuphylliaAppWrap_PromptShowOptionsDialog(string panelToDisplay)
        {
            return DialogResult.OK;
        }

        // Cancel with an empty path for each graph settings load or save in this run.
        public ValueTuple<DialogResult, string> Graph_GraphSettingsSupport_PromptLoadPresentationFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> Graph_GraphSettingsSupport_PromptLoadVariablesFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> Graph_GraphSettingsSupport_PromptSavePresentationFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> Graph_GraphSettingsSupport_PromptSaveVariablesFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with an empty key file path.
        public ValueTuple<DialogResult, string> OptionsDialog_KeyPanel_PromptLoadKeyFile()
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel when Enter is pressed on the key panel.
        public DialogResult OptionsDialog_KeyPanel_PromptOnEnterKey()
        {
            return DialogResult.Cancel;
        }

        // Cancel to the image text message box.
        public DialogResult PyThunkHelpers_FormHandlerHelper_PromptShowImageTextMessageBox(string titleStr, string prompt)
        {
            return DialogResult.Cancel;
        }

        // Cancel to the graph variables form.
        public DialogResult PyThunkHelpers_GraphHelper_PromptHandleGraphVariablesForm()
        {
            return DialogResult.Cancel;
        }

        // Cancel with an empty template path for each template load and save in this run.
        public ValueTuple<DialogResult, string> Reports_Classes_Helpers_ReportMenuHelper_PromptLoadAnalysisTemplateFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> Reports_Classes_Helpers_ReportMenuHelper_PromptLoadReportTemplateFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> ResultsDocTemplateLoadHelperBase_PromptLoadFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> ResultsDocTemplateSaveHelperBase_PromptSaveFile(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // Cancel with the directory and filter index echoed.
        public ValueTuple<DialogResult, (string initialDirectory, int filterIndex)> ResultsDoc_PromptExportImages(string initialDirectory, int filterIndex)
        {
            return (DialogResult.Cancel, (initialDirectory, filterIndex));
        }

        // Cancel to displaying the variable.
        public DialogResult ToolWindows_UserVariablePanel_PromptDisplayVariableAndRedraw(CalroVex.CommonComponents.Variables.UserDefinedVariable variable, CalroVex.CommonComponents.Variables.IVariablePreferences variablePreferences, ResultsMatrix resultsMatrix)
        {
            return DialogResult.Cancel;
        }

        // Cancel with empty export and import paths.
        public ValueTuple<DialogResult, string> ToolWindows_UserVariablePanel_PromptExportUserVariables(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        public ValueTuple<DialogResult, string> ToolWindows_UserVariablePanel_PromptImportUserVariables(string initialDirectory)
        {
            return (DialogResult.Cancel, string.Empty);
        }

        // No to switching to intelligent analysis.
        public DialogResult Trios_Analysis_AnalysisSettingsContent2_PromptAnalysisLibrarySwitchToIntelligentAnalysis()
        {
            return DialogResult.No;
        }

        // No to removing analyses on adjustment.
        public DialogResult Trios_Analysis_CurveManipulator_PromptAdjustmentRemoveAnalyses()
        {
            return DialogResult.No;
        }

        // (OK, true): suppress set and accepted.
        public ValueTuple<DialogResult, bool> Trios_Analysis_GetTTSWizardFormSuppressDialogResponse()
        {
            return (DialogResult.OK, true);
        }

        // OK with the same colours array reference.
        public ValueTuple<DialogResult, Color[]> Trios_Analysis_SelectPredefinedColors(Color[] colors)
        {
            return (DialogResult.OK, colors);
        }

        // Cancel with the active tab echoed.
        public ValueTuple<DialogResult, int> Trios_AppDocWindow_GetMoreViewsFormResponse(System.Collections.Generic.List<string> tabNames, int activeTab)
        {
            return (DialogResult.Cancel, activeTab);
        }

        // Cancel with the file name and filter index echoed.
        public ValueTuple<DialogResult, (string file, int filterIndex)> Trios_AppPrintingHelper_GetNonEmbeddedReportsFileNameAndFilterIndex(string initialDirectory, string fileName, int filterIndex)
        {
            return (DialogResult.Cancel, (fileName, filterIndex));
        }

        // Cancel to the PDF print.
        public DialogResult Trios_AppPrintingHelper_GetPrintPdfResponse()
        {
            return DialogResult.Cancel;
        }

        // Cancel with the default PDF name echoed.
        public ValueTuple<DialogResult, string> Trios_AppPrintingHelper_GetPromptPdfFileName(string initialDirectory, string defaultFileName)
        {
            return (DialogResult.Cancel, defaultFileName);
        }

        // Cancel with the file name and filter index echoed.
        public ValueTuple<DialogResult, (string file, int filterIndex)> Trios_AppPrintingHelper_GetReportFileNameAndFilterIndex(string initialDirectory, string fileName, int filterIndex)
        {
            return (DialogResult.Cancel, (fileName, filterIndex));
        }

        // Cancel with no data files.
        public ValueTuple<DialogResult, string[]> Trios_BatchProcessing_BatchProcessingViewModel_GetDataFiles(string initialDirectory)
        {
            return (DialogResult.Cancel, System.Array.Empty<string>());
        }

        // No with a null sequence, not an empty one, so a foreach over it throws
        // NullReferenceException.
        public ValueTuple<DialogResult, System.Collections.Generic.IEnumerable<string>> Trios_Bqr_PromptOpenBqrMethodForm()
        {
            return (DialogResult.No, null);
        }

        // OK echoing the directory.
        public ValueTuple<DialogResult, string> Trios_Dialogs_FileExportFilesControl_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        public ValueTuple<DialogResult, string> Trios_Dialogs_FileExportFullTextForm_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // Cancel to the token dialog.
        public DialogResult Trios_DocTabs_ExperimentTabHelper_PromptShowTokenDialog()
        {
            return DialogResult.Cancel;
        }

        // No to the out-of-range warnings.
        public DialogResult Trios_DocTabs_ExperimentTabValidator_PromptTestValuesOutOfRangeWarning()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_DocTabs_ExperimentTabValidator_PromptTestValuesOutOfRangeWarningOnValidateNode()
        {
            return DialogResult.No;
        }

        // Cancel to deleting all procedure steps.
        public DialogResult Trios_DocTabs_ExperimentTab_PromptProcedureDeleteAllSteps()
        {
            return DialogResult.Cancel;
        }

        // No to the analyses removal warning.
        public DialogResult Trios_DocTabs_GraphTabInformationTextAction_PromptAnalysesRemoveWarning()
        {
            return DialogResult.No;
        }

        // OK with the analysis model Guid echoed.
        public ValueTuple<DialogResult, System.Guid> Trios_DocTabs_GraphTab_GetSelectedAnalysisModelId(System.Guid analysisModelId)
        {
            return (DialogResult.OK, analysisModelId);
        }

        // OK with the window width echoed, so the sensitivity setting stays the same.
        public ValueTuple<DialogResult, double> Trios_DocTabs_GraphTab_GetWindowWidth(double sensitivityWindowWidth)
        {
            return (DialogResult.OK, sensitivityWindowWidth);
        }

        // No to the graph tab prompts for switching, reloading and saving manual scales.
        public DialogResult Trios_DocTabs_GraphTab_PromptAnalysisLibrarySwitchToIntelligentAnalysis()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_DocTabs_GraphTab_PromptGraphTabReloadData()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_DocTabs_GraphTab_PromptWarnSaveManualScales()
        {
            return DialogResult.No;
        }

        // No to the multi-document report file prompt.
        public DialogResult Trios_DocTabs_ReportTab_PromptMultiDocumentReportFile()
        {
            return DialogResult.No;
        }

        // OK echoing the directory.
        public ValueTuple<DialogResult, string> Trios_DocTabs_SampleFormUserControlDMAMulti_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        public ValueTuple<DialogResult, string> Trios_DocTabs_SampleFormUserContro_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        public ValueTuple<DialogResult, string> Trios_DocTabs_SimpleStepTab_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to reloading the spreadsheet.
        public DialogResult Trios_DocTabs_SpreadTab_PromptSpreadsheetReloadData()
        {
            return DialogResult.No;
        }

        // No to replacing the experiment that has not run and to saving all buttons.
        public DialogResult Trios_Document_PromptReplaceNotRunExperiment()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_Document_PromptSaveToIncludeAllButtons()
        {
            return DialogResult.No;
        }

        // The same mapping as the results prompt: OK and OKCancel give OK, AbortRetryIgnore gives
        // Ignore, RetryCancel gives Cancel, and any other set gives No.
        public DialogResult Trios_Document_PromptUserSettings(MessageBoxButtons buttons)
        {
            if (buttons == MessageBoxButtons.OK)
            {
                return DialogResult.OK;
            }
            else if (buttons == MessageBoxButtons.OKCancel)
            {
                return DialogResult.OK;
            }
            else if (buttons == MessageBoxButtons.AbortRetryIgnore)
            {
                return DialogResult.Ignore;
            }
            else if (buttons == MessageBoxButtons.RetryCancel)
            {
                return DialogResult.Cancel;
            }
            else
            {
                // Covers YesNo, YesNoCancel and values outside the enum.
                return DialogResult.No;
            }
        }

        // No to express file setup, invalid template paths, clearing the layout and the key expiry
        // warning.
        public DialogResult Trios_EuphylliaAppWrap_Menu_PromptFileSetupExpress()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_EuphylliaAppWrap_Menu_PromptPostTestTemplateFilePathsAreInvalidContinueExperiment()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_EuphylliaAppWrap_PromptClearLayout()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_EuphylliaMainForm_PromptGuardianKeyExpireWarning()
        {
            return DialogResult.No;
        }

        // OK echoing the directory.
        public ValueTuple<DialogResult, string> Trios_OptionsDialog_InitialSettingsPanel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No when the default directory does not exist.
        public DialogResult Trios_OptionsDialog_InitialSettingsPanel_PromptDefaultDirectoryDoesNotExist()
        {
            return DialogResult.No;
        }

        // No to the save-changes prompts in the options panels.
        public DialogResult Trios_OptionsDialog_InitialSettingsPanel_PromptRheoGuideEnabledSaveDataChanges()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_OptionsDialog_KeyPanel_PromptSaveDataChanges()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_OptionsDialog_LanguagePanel_PromptSaveDataChanges()
        {
            return DialogResult.No;
        }

        // OK echoing the directory.
        public ValueTuple<DialogResult, string> Trios_OptionsDialog_LimsExportSettingsPanel_GetDefaultDirectory(string initialDirectory)
        {
            return (DialogResult.OK, initialDirectory);
        }

        // No to including library analyses and to saving the report template.
        public DialogResult Trios_OptionsDialog_ResultsDocTemplateSaveHelperBase_PromptIncludeLibraryAnalyses()
        {
            return DialogResult.No;
        }

        public DialogResult Trios_OptionsDialog_ResultsDoc_PromptSaveTemplateForReport()
        {
            return DialogResult.No;
        }

        // No to deleting all user variables.
        public DialogResult Trios_ToolWindows_UserVariablePanel_PromptDeleteAllVariable()
        {
            return DialogResult.No;
        }

        // Cancel to the analysis query form.
        public DialogResult UI_AnalysisFormHolder_PromptQueryAnalysisForm(IScriptModelInterface model)
        {
            return DialogResult.Cancel;
        }

        // Cancel for both notification overloads.
        public DialogResult UI_AutoPilotErrorForm_PromptDisplayNotification(string fileName, string exType, string[] traceBack)
        {
            return DialogResult.Cancel;
        }

        public DialogResult UI_AutoPilotErrorForm_PromptDisplayNotification(TANotificationCenter.INotification note)
        {
            return DialogResult.Cancel;
        }

        // Cancel to the calibration form.
        public DialogResult UI_CalibrationContainer_PromptShowCalibrationForm(string formTitle)
        {
            return DialogResult.Cancel;
        }

        // Cancel to showing the image.
        public DialogResult UI_ShowImageForm_PromptShowImage(string imageFile)
        {
            return DialogResult.Cancel;
        }

        // Cancel paired with true.
        public ValueTuple<DialogResult, bool> UI_ShowVideoForm_PromptShowVideo(string videoFile, VideoPlaybackMode playback, bool bFullScreen)
        {
            return (DialogResult.Cancel, true);
        }

        // Cancel with the caller's document list returned by reference and
        // WindowSelectionAction.Close.
        public ValueTuple<DialogResult, (System.Collections.Generic.List<IAppDoc>, WindowSelectionAction)> UI_WindowSelection_PromptWindowWindows(System.Collections.Generic.List<IAppDoc> documents)
        {
            return (DialogResult.Cancel, (documents, WindowSelectionAction.Close));
        }

        // Nullable false with an empty path for both the load and save buttons.
        public ValueTuple<Nullable<bool>, string> TmaViews_Views_TmaFormView_PromptOpenFileDialogOnLoadButton()
        {
            return (false, string.Empty);
        }

        public ValueTuple<Nullable<bool>, string> TmaViews_Views_TmaFormView_PromptSaveFileDialogOnSaveButton()
        {
            return (false, string.Empty);
        }
    }
}
