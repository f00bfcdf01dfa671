/*
 * Contracts for the main graph parts: the axis, with its variables, scaling, line, tick and unit
 * settings and its range and log conversions; conversions between base, display and axis values,
 * chosen by variable id or by index; an axis font option; and the read-only appearance of a
 * drawing object. IAxis hands out its parts as IAxisScaling, IAxisLine, ITickPresentation and
 * ITickCalculation, so most settings are reached through those objects, though LogScale, LogBase,
 * ScaleType and others also appear directly on the axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// A graph axis
    /// </summary>
    public interface IAxis
    {
        /// <summary>
        /// DisplayedVariablesChanging and DisplayedVariablesChanged share AxisVariablesEventArgs,
        /// so one handler method can serve both.
        /// </summary>
        event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanged;
        event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanging;
        event EventHandler<AxisScaleTypeEventArgs> ScaleTypeChanged;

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
        /// <summary>
        /// This flag is settable, unlike ScaleCalculated, while CalculateScale reports its own
        /// outcome as a bool.
        /// </summary>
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
        AlternativeUnit OverriddenUnits { get; }

        IVariableDisplay GetFullDisplayVariable(int index);
        float GetScaleFactor(Rectangle rect);
        bool IsValidValue(double value);
        void ResetScaling();
        /// <summary>
        /// Returns a list of Guids; GetSettings produces the GraphAxisDefaults type that this
        /// method takes in.
        /// </summary>
        List<Guid> SetToDefaults(GraphAxisDefaults axisDefaults);
        GraphAxisDefaults GetSettings();
        bool CalculateScale();
        IVariableDisplay GetDisplayedVariableWithOverride(int index);
        /// <summary>
        /// One overload takes a concrete ResultsMatrix, the other the IGraphResultsMatrix interface
        /// that IAxisRange also uses.
        /// </summary>
        DoubleRange GetRange(ResultsMatrix resultsMatrix);
        DoubleRange GetRange(IGraphResultsMatrix graphResultsMatrix);
        bool ContainsVariable(Guid variableId);
        IVariableDisplay FindVariable(Guid variableId);
        /// <summary>
        /// Log and Antilog are also declared on IAxisConvert, so a class implementing both
        /// interfaces satisfies both with one pair of methods.
        /// </summary>
        double Log(double value);
        double Antilog(double value);
    }

    /// <summary>
    /// Conversions between base, display and axis values
    /// </summary>
    public interface IAxisConvert
    {
        /// <summary>
        /// Most conversions pick the variable by Guid or by index; BaseValueToDisplayValue and
        /// DisplayValueToBaseValue take a Guid or an IVariableDisplay, and
        /// DisplayValueToDisplayPosition takes neither.
        /// </summary>
        double BaseValueToAxisValue(double value, Guid variableId);
        double AxisValueToBaseValue(double value, Guid variableId);
        double BaseValueToAxisValue(double value, int index);
        double AxisValueToBaseValue(double value, int index);
        double DisplayValueToAxisValue(double value, Guid variableId);
        double AxisValueToDisplayValue(double value, Guid variableId);
        double DisplayValueToAxisValue(double value, int index);
        double AxisValueToDisplayValue(double value, int index);
        double DisplayPositionToBaseValue(double value, Guid variableId);
        double BaseValueToDisplayPosition(double value, Guid variableId);
        double DisplayPositionToBaseValue(double value, int index);
        double BaseValueToDisplayPosition(double value, int index);
        double BaseValueToDisplayValue(double baseValue, Guid variableId);
        double BaseValueToDisplayValue(double baseValue, IVariableDisplay variable);
        /// <summary>
        /// The array overloads return nothing and take a count alongside the array.
        /// </summary>
        void BaseValueToDisplayValue(double[] baseValues, int count, IVariableDisplay variable);
        double DisplayValueToBaseValue(double displayValue, Guid variableId);
        double DisplayValueToBaseValue(double displayValue, IVariableDisplay variable);
        float DisplayValueToDisplayPosition(double displayValue);
        void DisplayValueToDisplayPosition(double[] displayValues, int count);
        double Log(double value);
        double Antilog(double value);
    }

    /// <summary>
    /// Axis font settings
    /// </summary>
    public interface IAxisFont
    {
        bool SizeAllParts { get; set; }
    }

    /// <summary>
    /// A drawing object on the graph
    /// </summary>
    public interface IDrawingObject
    {
        /// <summary>
        /// Every member has only a getter, so this interface only reports a drawing's appearance.
        /// </summary>
        DrawingObjectType DrawingType { get; }
        TAColorProperty DrawingObjectLineColor { get; }
        TAColorProperty DrawingObjectFillColor { get; }
        LineSettings LineSettings { get; }
        int DrawingObjectLineWidth { get; }
        int DrawingObjectTransparency { get; }
        bool IsLine { get; }
        bool CanFillObject { get; }
    }
}
