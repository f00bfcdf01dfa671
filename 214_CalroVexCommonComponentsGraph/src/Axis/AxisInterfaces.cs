/*
 * Contracts that an axis is built from: shared font settings, the variables available to and
 * displayed on the axis, the axis line, its scaling (manual and automatic modes, log base, offset)
 * and the calculated result of that scaling, grid lines, and tick calculation and presentation.
 * IAxisScaling hands out an ICalculatedScaling whose tick values and cached limits describe the
 * computed scale, and it offers a ScalingChanged event carrying AxisEventArgs. Tick calculation
 * returns tick and sub-tick settings per AxisScaleTypes value, so the settings in use depend on
 * the scale type passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Settings common to all axes
    /// </summary>
    public interface IAxesCommonSettings
    {
        FontSettings LabelFont { get; set; }
        FontSettings MajorTickFont { get; set; }
        int MinorTickFontSize { get; set; }
    }

    /// <summary>
    /// Variables available to an axis
    /// </summary>
    public interface IAxisAvailableVariables
    {
        bool AllowNoVariable { get; }
        IAxisVariables DefaultVariables { get; }
        IAxisVariables Variables { get; }
    }

    /// <summary>
    /// Collection of axes
    /// </summary>
    public interface IAxisCollection : IEnumerable<IAxis>, IEnumerable
    {
        /// <summary>
        /// The interface derives from both IEnumerable&lt;IAxis&gt; and IEnumerable, so
        /// implementers must supply the generic and the non-generic GetEnumerator as well as Count
        /// and the indexer.
        /// </summary>
        int Count { get; }
        IAxis this[int index] { get; }
        void CopyAvailableVariables(IAxisCollection destinationAxes);
    }

    /// <summary>
    /// The axis line
    /// </summary>
    public interface IAxisLine
    {
        bool DrawArrow { get; set; }
        bool Required { get; }
        GraphLineStyle Style { get; set; }
        int Width { get; set; }
        void ResetToDefaults();
        /// <summary>
        /// DisplayLineAtValue and LineAtValue are separate members, so LineAtValue can keep its
        /// value while the line is switched off.
        /// </summary>
        bool DisplayLineAtValue { get; set; }
        double LineAtValue { get; set; }
    }

    /// <summary>
    /// Provides the range of an axis
    /// </summary>
    public interface IAxisRange
    {
        /// <summary>
        /// The results matrix is a parameter, so the same range provider can be asked for a range
        /// over different data.
        /// </summary>
        DoubleRange GetRange(IGraphResultsMatrix resultsMatrix);
    }

    /// <summary>
    /// Axis scaling settings
    /// </summary>
    public interface IAxisScaling
    {
        bool AbsoluteScale { get; set; }
        ICalculatedScaling CalculatedScaling { get; }
        /// <summary>
        /// CurrentScalingMode has no setter, unlike AutoScalingMode and ManualScalingMode, which
        /// are each set separately.
        /// </summary>
        AxisScalingMode CurrentScalingMode { get; }
        bool InvertedScale { get; set; }
        bool IsLogBase10 { get; }
        bool IsManualScale { get; set; }
        bool IsNaturalLog { get; }
        bool IsValidValue(double value);
        LogBase LogBase { get; set; }
        double LogBaseValue { get; }
        int LogDecadesCount { get; set; }
        bool LogScale { get; set; }
        /// <summary>
        /// Manual limits are exposed both as two doubles, MinManualRange and MaxManualRange, and as
        /// a single DoubleRange through ManualRange.
        /// </summary>
        double MaxManualRange { get; set; }
        double MinManualRange { get; set; }
        DoubleRange ManualRange { get; set; }
        AxisScalingMode AutoScalingMode { get; set; }
        AxisScalingMode ManualScalingMode { get; set; }
        bool NormalizedScale { get; set; }
        double Offset { get; set; }
        bool ScaleCalculated { get; }
        AxisScaleTypes ScaleType { get; set; }
        event EventHandler<AxisEventArgs> ScalingChanged;
        void ResetToDefaults();
        double ScalingMinBaseUnits { get; }
        double ScalingMaxBaseUnits { get; }
    }

    /// <summary>
    /// Variables displayed on an axis
    /// </summary>
    public interface IAxisVariables : IEnumerable<IVariableDisplay>, IEnumerable
    {
        bool AnyVariables { get; }
        IVariableDisplay this[int index] { get; }
        int Count { get; }
        SuperList<TAGuid> Ids { get; }
        /// <summary>
        /// changeMadeBy defaults to ChangeSource.External, so callers that omit it pass External;
        /// the Guid overload takes no change source at all.
        /// </summary>
        void Add(IVariableDisplay variable, ChangeSource changeMadeBy = ChangeSource.External);
        void Add(VariableDisplayCollection variables, ChangeSource changeMadeBy = ChangeSource.External);
        void Add(Guid variableId);
        void Remove(IVariableDisplay variable);
        /// <summary>
        /// Unlike Add, which uses an optional parameter, Remove, Set and Clear come as paired
        /// overloads with and without a ChangeSource.
        /// </summary>
        void Remove(IVariableDisplay variable, ChangeSource changeMadeBy);
        void Remove(VariableDisplayCollection variables);
        void Remove(VariableDisplayCollection variables, ChangeSource changeMadeBy);
        void Remove(Guid variableId);
        bool Set(IVariableDisplay variable);
        bool Set(IVariableDisplay variable, ChangeSource changeMadeBy);
        bool Set(VariableDisplayCollection variables);
        bool Set(VariableDisplayCollection variables, ChangeSource changeMadeBy);
        bool Set(SuperList<TAGuid> variableIds);
        /// <summary>
        /// Unlike the other Set overloads, this one takes plain Guids in a List and returns a
        /// second result through the out list notFound.
        /// </summary>
        bool Set(List<Guid> variableIds, out List<Guid> notFound);
        void Clear();
        void Clear(ChangeSource changeMadeBy);
        bool Contains(IVariableDisplay variable);
        bool Contains(Guid variableId);
        int IndexOf(Guid variableId);
        IVariableDisplay Find(Guid variableId);
        VariableDisplayCollection Clone();
    }

    /// <summary>
    /// The calculated scaling of an axis
    /// </summary>
    public interface ICalculatedScaling
    {
        double[] GetTickValues(bool inScale);
        double[] GetDoubleTickValues(bool inScale);
        DoubleRange InitialValues { get; set; }
        bool LogScale { get; }
        double Max { get; }
        double Min { get; }
        double CachedRange { get; }
        double CachedOffset { get; }
        int NumberOfTickIntervals { get; }
        int NumberOfTicks { get; }
        /// <summary>
        /// The cached limits take IncludeOffset rather than a bool, so each call names whether the
        /// offset is included, e.g. GetCachedMin(IncludeOffset.Yes).
        /// </summary>
        double GetCachedMin(IncludeOffset doIncludeOffset);
        double GetCachedMax(IncludeOffset doIncludeOffset);
        DoubleRange ScaleRange { get; }
        DoubleRange DataRange { get; }
        double TickInterval { get; }
        bool NumberOfTickIntervalsSpecified { get; }
    }

    /// <summary>
    /// Grid line settings
    /// </summary>
    public interface IGridSettings
    {
        bool AnyGridlines { get; }
        bool ZeroGridLine { get; set; }
        Color GridColor { get; set; }
        GraphLineStyle GridLineStyle { get; set; }
        Pen GridPen { get; }
        bool MajorGridLine { get; set; }
        bool MinorGridLine { get; set; }
        void ResetToDefaults();
        /// <summary>
        /// GridStyles is a flags enum, so one value can ask for major, minor and zero lines
        /// together, e.g. 1 | 2 | 4 = 7.
        /// </summary>
        GridStyles GridStyle { get; set; }
        int GridWidth { get; set; }
    }

    /// <summary>
    /// Sub tick settings
    /// </summary>
    public interface ISubTickSettings
    {
        bool Displayed { get; }
        int SubTickIntervalCount { get; }
        double SubTickInterval { get; }
        bool TickIntervalCountSpecified { get; }
    }

    /// <summary>
    /// Tick calculation settings
    /// </summary>
    public interface ITickCalculation : ITickDefinition
    {
        /// <summary>
        /// Both getters take the scale type, so each AxisScaleTypes value can have its own tick and
        /// sub-tick settings.
        /// </summary>
        ISubTickSettings GetSubTickSettings(AxisScaleTypes scaleType);
        ITickSettings GetTickSettings(AxisScaleTypes scaleType);
        void ResetToDefaults();
        /// <summary>
        /// The parameter is the base ITickDefinition that this interface extends, so another
        /// ITickCalculation can be passed in as the source.
        /// </summary>
        void Set(ITickDefinition tickDefinition);
    }

    /// <summary>
    /// Tick presentation settings
    /// </summary>
    public interface ITickPresentation
    {
        bool AnyTickLabeling { get; }
        bool LabelAllTicks { get; }
        bool LabelOuterTicksOnly { get; }
        TickLabelOverlapStyle LabelOverlapStyle { get; set; }
        TickLabelStyle LabelStyle { get; set; }
        LogTickLabelStyle LogLabelStyle { get; set; }
        FontSettings MajorTickFont { get; set; }
        int MinorTickFontSize { get; set; }
        bool NoTickLabeling { get; }
        TickMarkStyle Style { get; set; }
        /// <summary>
        /// The font is chosen from isOuterTick and a float ratio, so outer and inner ticks can get
        /// different fonts at a scale the caller picks.
        /// </summary>
        Font GetFont(bool isOuterTick, float fontRatio);
        void ResetToDefaults();
    }

    /// <summary>
    /// Tick settings
    /// </summary>
    public interface ITickSettings
    {
        bool TickIntervalCountSpecified { get; }
        int TickIntervalCount { get; }
        double TickInterval { get; }
        double LabelOffset { get; }
    }
}
