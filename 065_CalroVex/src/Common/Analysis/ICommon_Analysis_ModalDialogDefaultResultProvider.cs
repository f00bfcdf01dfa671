/*
 * Contract through which analysis code gets the outcome of its modal dialogs, such as transform
 * settings, kinetics conversion levels, library name conflicts and merge-step choices, without
 * touching the forms themselves. Most members pair an outcome, either a DialogResult or an
 * isOK/bool flag, with the values a caller would act on, returned as a tuple or as a transform
 * data object. A few members return only the outcome or only the values. Arguments carry the
 * context a form needs, such as a name, a parameter set or a min/max range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Common.Analysis
{
    /// <summary>
    /// Members are named after the namespace and form whose dialog they stand for, so one
    /// implementation can serve forms spread across several namespaces.
    /// </summary>
    public interface ICommon_Analysis_ModalDialogDefaultResultProvider
    {
        (List<int> intervals, bool jumpOffset, string transUnits) CommonComponents_Analysis_Transformations_GetDefaultTransformSplitFormValues();
        /// <summary>
        /// This member and the next return only the dialog outcome, with no accompanying data.
        /// </summary>
        DialogResult CommonComponents_Analysis_GetAnalysisLibraryManageForm_DeleteAllConfirmation();
        DialogResult CommonComponents_Analysis_GetAnalysisLibrary_NameAlreadyExistsConfirmation();
        (DialogResult result, (bool changeFlag, double molecularWeight) data) CommonComponents_Analysis_Models_Kinetics_GetMwChangeFlagAndMolecularWeight();
        (DialogResult, ToStressRelaxationTransformationData) Analysis_CommonComponents_Analysis_Transformations_ToStressRelaxationTransformation_CreateNoShowDialogDataForTransform();
        (DialogResult result, (string newName, string overwriteName, bool doRecalcOnUpdate, bool Block) data) CommonComponents_AnalysisLibraryManagerBase_GetDefaultToUse(string v);
        (bool isOK, KineticsTempType selectedType, double convLevel) CommonComponents_Analysis_ThermalTransforms_ASTMKineticsTransformation_GetConversionLevel();
        /// <summary>
        /// These six query-form members return a bool alone; four take a conversion or kinetics
        /// parameter object and two take nothing.
        /// </summary>
        bool CommonComponents_Analysis_ThermalTransforms_HeatCapacityThreeRunsTransformation_GetResultsForQueryForm();
        bool CommonComponents_Analysis_ThermalTransforms_KineticsConversionTransformation_GetResultsForQueryForm(ConversionParameters ConvParam);
        bool CommonComponents_Analysis_ThermalTransforms_KineticsIsoThermalTransformation_GetResultsForQueryForm(ConversionParameters ConvParam);
        bool CommonComponents_Analysis_ThermalTransforms_KineticsIsoConversionTransformation_GetResultsForQueryForm(ConversionParameters ConvParam);
        bool CommonComponents_Analysis_ThermalTransforms_KineticsRateConstTransformation_GetResultsForQueryForm(KineticsParameters KinParam);
        bool CommonComponents_Analysis_ThermalTransforms_ModelFreeKineticsTransformation_GetResultsForQueryForm();
        (bool isOK, int selectedType, double limit) CommonComponents_Analysis_ThermalTransforms_TempLagTransformation_GetResultsForQueryForm();
        (bool isOK, double convLevel) CommonComponents_Analysis_ThermalTransforms_TGAKineticsIsoConvTransformation_GetConversionLevel(double min, double max);
        (DialogResult, ToCreepTransformationData) Analysis_CommonComponents_Analysis_Transformations_ToCreepTransformation_CreateNoShowDialogDataForTransform();
        (DialogResult, ToDFTTransformationData) Analysis_CommonComponents_Analysis_Transformations_ToDFTTransformationData_CreateNoShowDialogDataForTransform();
        (DialogResult, ToMemoryFunctionTransformationData) Analysis_CommonComponents_Analysis_Transformations_ToMemoryFunctionTransformationData_CreateNoShowDialogDataForTransform();
        (DialogResult, ToOscillationDFTTransformationData) Analysis_CommonComponents_Analysis_Transformations_ToOscillationDFTTransformation_CreateNoShowDialogDataForTransform();
        (DialogResult, ToStressGrowthTransformationData) Analysis_CommonComponents_Analysis_Transformations_ToStressGrowthTransformation_CreateNoShowDialogDataForTransform();
        (DialogResult, ToOscillationTransformationData) Analysis_CommonComponents_Analysis_Transformations_ToOscillationTransformation_CreateNoShowDialogDataForTransform();
        (DialogResult, (List<IResultsZone> zones, int baseZoneIndex, int baseFileIndex, bool sort, Guid sortVariable, int selectedIndex, bool average, Guid averageVariable, double averageValue, bool averageTypeIsPercentage, bool copyActiveViewGraphSettings, string additionalTextForResultsLog)) CommonComponents_Analysis_Transformations_TransformMergeStepsForm_GetValues();
    }
}
