/*
 * Main contract of a graph axis. It groups the axis's parts as separate interfaces: Scaling,
 * TickMarkCalculation, TickMarkPresentation, Line, AvailableVariables, DisplayedVariables and the
 * current tick and sub-tick settings. Shortcuts such as LogScale and ScaleType sit at the axis
 * level beside them. Listeners hear of scale-type changes and, through a Changing and a Changed
 * event, of changes to the displayed variables. CalculateScale, GetRange and the conversion
 * methods turn data into scale values and positions, and SetToDefaults and GetSettings move
 * settings in and out as GraphAxisDefaults.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.Graph
{
    public interface IAxis
    {
        event EventHandler<AxisScaleTypeEventArgs> ScaleTypeChanged;
        event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanging;
        event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanged;

        bool AbsoluteScale { get; set; }
        bool AtBottomOfGraph { get; }
        bool AtLeftOfGraph { get; }
        bool AtRightOfGraph { get; }
        bool AtTopOfGraph { get; }
        string AxisName { get; }
        IAxisAvailableVariables AvailableVariables { get; }
        Color Color { get; set; }
        Color LabelColor { get; set; }
        Color BackgroundColor { get; set; }
        IAxisVariables DisplayedVariables { get; }
        int DisplayedVariablesCount { get; }
        IVariableDisplay FirstDisplayVariable { get; }
        bool Horizontal { get; }
        int Index { get; }
        string LabelOverride { get; set; }
        IAxisLine Line { get; }
        bool LogScale { get; set; }
        LogBase LogBase { get; set; }
        bool NormalizedScale { get; set; }
        AxisScaleTypes ScaleType { get; set; }
        AxisOrientation Orientation { get; }
        IVariablePreferences Preferences { get; set; }
        bool RecalculateScaleRequired { get; set; }
        bool ScaleCalculated { get; }
        IAxisScaling Scaling { get; }
        bool ScrollingAllowed { get; set; }
        DoubleFormatter.DoubleFormat TickDisplayNumberFormat { get; set; }
        int TickDisplayPrecision { get; set; }
        ITickPresentation TickMarkPresentation { get; }
        ITickCalculation TickMarkCalculation { get; }
        bool Vertical { get; }
        ITickSettings CurrentTickSettings { get; }
        ISubTickSettings CurrentSubTickSettings { get; }
        AlternativeUnit OverriddenUnits{ get; }

        IVariableDisplay GetFullDisplayVariable(int index);
        float GetScaleFactor(Rectangle rect);
        bool IsValidValue(double value);
        void ResetScaling();

        List<Guid> SetToDefaults(GraphAxisDefaults axisDefaults);
        GraphAxisDefaults GetSettings();
        (bool scaled, bool scalingChanged) CalculateScale();
        IVariableDisplay GetDisplayedVariableWithOverride(int index);
        DoubleRange GetRange(ResultsMatrix resultsMatrix);
        DoubleRange GetRange(IGraphResultsMatrix graphResultsMatrix);

        bool ContainsVariable(Guid variableId);
        IVariableDisplay FindVariable(Guid variableId);
        /// <summary>
        /// Log, Antilog and the two array methods below have the same signatures as in
        /// IAxisConvert, so one public method in a class implementing both interfaces serves both.
        /// </summary>
        double Log(double value);
        double Antilog(double value);
        void BaseValueToDisplayValue(double[] baseValues, int count, IVariableDisplay variable);
        void DisplayValueToDisplayPosition(double[] displayValues, int count);
    }
}
