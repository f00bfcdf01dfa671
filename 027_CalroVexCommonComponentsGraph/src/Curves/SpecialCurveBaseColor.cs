/*
 * Names two base colors for special curves, Thermal (1) and Editable (2). There is no zero member,
 * so a default value matches neither.
 */
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Curves
{
    #region SpecialCurveSetting - Base color for special curves
    public enum SpecialCurveBaseColor
    {
        Thermal = 0x01,
        Editable = 0x02
    }
    #endregion SpecialCurveSetting - Base color for special curves

}
