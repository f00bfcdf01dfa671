/*
 * Declares one member for each modal prompt of the graph component; each returns the DialogResult
 * the prompt would give. Prompts that also produce data return that data paired with the result in
 * a ValueTuple. Each member name joins the namespace path, the class and the prompt it answers.
 * Several members take the values the dialog starts from, such as symbol schemes, colours,
 * symbols, a settings name or a line style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.Graph
{
    /// <summary>
    /// The results the graph's modal dialogs return when they are not shown.
    /// </summary>
    public interface ICommon_Graph_ModalDialogDefaultResultProvider
    {
        DialogResult CommonComponents_Graph_Controls_CurveSettingsRibbonHandler_PromptChangeCurveFormatForm();
        ValueTuple<DialogResult, int[]> CommonComponents_Graph_Curves_ChangeCurveFormatForm_GetExtraSymbolSchemes(int[] values);
        ValueTuple<DialogResult, Color[]> CommonComponents_Graph_Curves_ChangeCurveFormatForm_GetPredefinedColors(Color[] values);
        ValueTuple<DialogResult, int[]> CommonComponents_Graph_Curves_ChangeCurveFormatForm_GetPredefinedSymbols(int[] values);
        ValueTuple<DialogResult, string> CommonComponents_Graph_Curves_ChangeCurveFormatForm_GetSettingsName(string name);
        ValueTuple<DialogResult, LineSettings[]> CommonComponents_Graph_Curves_ChangeCurveFormatForm_ShowLineStylesForm(CurveStyleSettings lineStyle);
        DialogResult CommonComponents_Graph_Curves_GetSettingsNameMatchesUserEntryConfirmation();
        ValueTuple<DialogResult, Color> CommonComponents_Graph_GraphColorHandler_GetColor();
        DialogResult CommonComponents_Graph_Legend_GetOverwriteLegendChangesConfirmation();
        /// <summary>
        /// The data part is itself a tuple: the point stamp contents and a string.
        /// </summary>
        ValueTuple<DialogResult, (PointStampContents, string)> CommonComponents_Graph_MainGraph_GetLabel();
        DialogResult CommonComponents_Graph_MainGraph_GetPromptOverwriteObjectConfirmation();
        DialogResult CommonComponents_Graph_MainGraph_PromptGraphOptionsForm();
        /// <summary>
        /// The data part holds two functions keyed by axis: one gives the variables to display on
        /// that axis, the other says whether the axis is visible.
        /// </summary>
        ValueTuple<DialogResult, (Func<IAxis, VariableDisplayCollection> variableDisplayCollectionProvider, Func<IAxis, bool> axesVisibilityQuery)> CommonComponents_Graph_MainGraph_PromptVariablesEditForm();
        /// <summary>
        /// The data part pairs a function that returns an axis for an int with the scaling
        /// properties, held as a ReadOnlyMemory.
        /// </summary>
        ValueTuple<DialogResult, (Func<int, IAxis> axisProvider, ReadOnlyMemory<AxisScalingProperties> axesProperties)> CommonComponents_Graph_MainGraph_ShowScalingFormResults();
    }
}
