using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace CalroVex.CommonComponents.FormHelper.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager temp = new ResourceManager("CalroVex.Common.FormHelper.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string CheckBoxCheckedFail => ResourceManager.GetString("CheckBoxCheckedFail", resourceCulture);

        public static string ControlDropDownOpenedFail => ResourceManager.GetString("ControlDropDownOpenedFail", resourceCulture);

        public static string ControlGuidNotFoundMessage => ResourceManager.GetString("ControlGuidNotFoundMessage", resourceCulture);

        public static string ControlIndexOutOfRangeMessage => ResourceManager.GetString("ControlIndexOutOfRangeMessage", resourceCulture);

        public static string ControlInvalidIndexForRadioButtonMessage => ResourceManager.GetString("ControlInvalidIndexForRadioButtonMessage", resourceCulture);

        public static string ControlInvalidNumber => ResourceManager.GetString("ControlInvalidNumber", resourceCulture);

        public static string ControlInvalidUnits => ResourceManager.GetString("ControlInvalidUnits", resourceCulture);

        public static string ControlKeyPressFail => ResourceManager.GetString("ControlKeyPressFail", resourceCulture);

        public static string ControlLostFocusFail => ResourceManager.GetString("ControlLostFocusFail", resourceCulture);

        public static string ControlMustBeNumericMessage => ResourceManager.GetString("ControlMustBeNumericMessage", resourceCulture);

        public static string ControlNameShortMessage => ResourceManager.GetString("ControlNameShortMessage", resourceCulture);

        public static string ControlNoVariableDefinedMessage => ResourceManager.GetString("ControlNoVariableDefinedMessage", resourceCulture);

        public static string ControlScalarNotFoundMessage => ResourceManager.GetString("ControlScalarNotFoundMessage", resourceCulture);

        public static string ControlTextChangedFail => ResourceManager.GetString("ControlTextChangedFail", resourceCulture);

        public static string ControlToDataFail => ResourceManager.GetString("ControlToDataFail", resourceCulture);

        public static string ControlToolTipOpeningFail => ResourceManager.GetString("ControlToolTipOpeningFail", resourceCulture);

        public static string ControlWrongVariableTypeMessage => ResourceManager.GetString("ControlWrongVariableTypeMessage", resourceCulture);

        public static string DataToControlFail => ResourceManager.GetString("DataToControlFail", resourceCulture);

        public static string EmptyRowPrompt => ResourceManager.GetString("EmptyRowPrompt", resourceCulture);

        public static string EquationEditFocusLostFail => ResourceManager.GetString("EquationEditFocusLostFail", resourceCulture);

        public static string FailedToCreateScalarText => ResourceManager.GetString("FailedToCreateScalarText", resourceCulture);

        public static string FailedToCreateScalarTitle => ResourceManager.GetString("FailedToCreateScalarTitle", resourceCulture);

        public static string FileCreepLoadDialogFilter => ResourceManager.GetString("FileCreepLoadDialogFilter", resourceCulture);

        public static string GetToolTipFail => ResourceManager.GetString("GetToolTipFail", resourceCulture);

        public static string GridEditCellChangedFail => ResourceManager.GetString("GridEditCellChangedFail", resourceCulture);

        public static string GridEditGridSizeChangedFail => ResourceManager.GetString("GridEditGridSizeChangedFail", resourceCulture);

        public static string InitializeControlFail => ResourceManager.GetString("InitializeControlFail", resourceCulture);

        public static string InitializeControlFailUser => ResourceManager.GetString("InitializeControlFailUser", resourceCulture);

        public static string MenuItemClickFail => ResourceManager.GetString("MenuItemClickFail", resourceCulture);

        public static string NoValue => ResourceManager.GetString("NoValue", resourceCulture);

        public static string NumericValue => ResourceManager.GetString("NumericValue", resourceCulture);

        public static string OnIdleTickFail => ResourceManager.GetString("OnIdleTickFail", resourceCulture);

        public static string PathLookupButtonClickFail => ResourceManager.GetString("PathLookupButtonClickFail", resourceCulture);

        public static string RadioButtonCheckedFail => ResourceManager.GetString("RadioButtonCheckedFail", resourceCulture);

        public static string ResultsLogUserScalarDelete => ResourceManager.GetString("ResultsLogUserScalarDelete", resourceCulture);

        public static string ResultsLogUserScalarDeleteAll => ResourceManager.GetString("ResultsLogUserScalarDeleteAll", resourceCulture);

        public static string ResultsLogUserScalarLoad => ResourceManager.GetString("ResultsLogUserScalarLoad", resourceCulture);

        public static string ResultsScalarListView_Add__Name => ResourceManager.GetString("ResultsScalarListView_Add__Name", resourceCulture);

        public static string ResultsScalarListView_Add__Units => ResourceManager.GetString("ResultsScalarListView_Add__Units", resourceCulture);

        public static string ScalarAlreadyExists => ResourceManager.GetString("ScalarAlreadyExists", resourceCulture);

        public static string ScalarChangedFail => ResourceManager.GetString("ScalarChangedFail", resourceCulture);

        public static string ScalarFormHelperEnterValueInRange => ResourceManager.GetString("ScalarFormHelperEnterValueInRange", resourceCulture);

        public static string ScalarListNameTitle => ResourceManager.GetString("ScalarListNameTitle", resourceCulture);

        public static string ScalarListUnitsTitle => ResourceManager.GetString("ScalarListUnitsTitle", resourceCulture);

        public static string ScalarListValueTitle => ResourceManager.GetString("ScalarListValueTitle", resourceCulture);

        public static string ScalarListView_ThreadSafeFillScalarList_Main => ResourceManager.GetString("ScalarListView_ThreadSafeFillScalarList_Main", resourceCulture);

        public static string ScalarListView_ThreadSafeFillScalarList_ResultsZone => ResourceManager.GetString("ScalarListView_ThreadSafeFillScalarList_ResultsZone", resourceCulture);

        public static string ScalarListView_ThreadSafeFillScalarList_SampleScalars => ResourceManager.GetString("ScalarListView_ThreadSafeFillScalarList_SampleScalars", resourceCulture);

        public static string ScalarListView_ThreadSafeFillScalarList_SampleUserScalars => ResourceManager.GetString("ScalarListView_ThreadSafeFillScalarList_SampleUserScalars", resourceCulture);

        public static string ScalarListView_ThreadSafeFillScalarList_User => ResourceManager.GetString("ScalarListView_ThreadSafeFillScalarList_User", resourceCulture);

        public static string ScalarsFilter => ResourceManager.GetString("ScalarsFilter", resourceCulture);

        public static string SelectorSelectionChangedFail => ResourceManager.GetString("SelectorSelectionChangedFail", resourceCulture);

        public static string SelectScalarsMenuItem => ResourceManager.GetString("SelectScalarsMenuItem", resourceCulture);

        public static string SliderValueChangedFail => ResourceManager.GetString("SliderValueChangedFail", resourceCulture);

        public static string TextBoxKeyUpFail => ResourceManager.GetString("TextBoxKeyUpFail", resourceCulture);

        public static string TextFileLoadButtonClickFail => ResourceManager.GetString("TextFileLoadButtonClickFail", resourceCulture);

        public static string UpdateControlFail => ResourceManager.GetString("UpdateControlFail", resourceCulture);

        public static string UpDownValueChangedFail => ResourceManager.GetString("UpDownValueChangedFail", resourceCulture);

        public static string WinFormScalarFormControlHelper_InitializeControl_Unknown => ResourceManager.GetString("WinFormScalarFormControlHelper_InitializeControl_Unknown", resourceCulture);

        public static string WinFormScalarFormControlHelper_InitializeControls_No_forms_found_on_panel => ResourceManager.GetString("WinFormScalarFormControlHelper_InitializeControls_No_forms_found_on_panel", resourceCulture);

        public static string YesValue => ResourceManager.GetString("YesValue", resourceCulture);
    }
}
