/*
 * Declares the shared contracts for graph objects and how they are handled: chart and layout
 * settings, locks, and the small Yes/No enums passed to redraw and update calls. It also declares
 * the base IGraphObject with its capabilities and redraw overloads, and the undo interfaces. The
 * selection collection adds, removes and steps through selected objects and curve points.
 * IInsetGraphs holds inset graphs that can be written and read back in a legacy format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.Graph.Cursor;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    /// <summary>
    /// Settings concerning a particular chart
    /// </summary>
    public interface IGraphSettings
    {
        bool HideInvalidPoints { get; set; }
        bool BreakCurveAtHiddenPoints { get; set;}
    }

    /// <summary>
    /// Settings concerning a particular chart layout
    /// </summary>
    public interface IGraphLayout
    {
        /// <summary>
        /// AxesInsideAndOutside and AxesAllOutside have only getters, so this interface gives no
        /// way to set them directly.
        /// </summary>
        bool StackedAxes { get; set; }
        bool AxesInsideAndOutside { get; }
        bool AxesAllOutside { get; }
        bool AutoSizeAxes { get; set; }
        int AxisToLabelSpacing { get; set; }
        CurvesBorderStyle BorderCurvesArea { get; set; }

        int ShadowWidth { get; set; }
        ShadowStyle ShadowStyle { get; set; }
        Color ShadowColor { get; set; }

        event EventHandler<GraphCommandEventArgs> SettingsChanged;

        #region Y Axes Layout
        YAxesLayout YAxesLayout { get; set; }
        event EventHandler<GraphCommandEventArgs> YAxesLayoutChanged;
        #endregion 

        /// <summary>
        /// Axis widths and heights are read and set by axis index. Each getter also has an overload
        /// that takes a bounding rectangle.
        /// </summary>
        int GetYAxisWidth(int index);
        int GetYAxisWidth(int index, RectangleF boundingRect);
        void SetYAxisWidth(int index, int width);
        int GetXAxisHeight(int index);
        int GetXAxisHeight(int index, RectangleF boundingRect);
        void SetXAxisHeight(int index, int height);
        void ResetWidthsAndHeights();
        void ResetToDefaults();
    }

    /// <summary>
    /// Used for calling range lock and unlock interface functions
    /// </summary>
    public interface IGraphLock
    {
        void Unlock();
        int Count { get; }
    }

    /// <summary>
    /// Forces an Update/Change - more of a Hint, and ignored if ForceUpdate is false
    /// </summary>
    public enum ForceUpdate
    {
        /// <summary>
        /// No is 0, so an unset value means No.
        /// </summary>
        Yes = 1,
        No = 0
    }

    public enum GraphSuspendRedraw
    {
        /// <summary>
        /// These names share only the values 0 and 1, so a switch cannot give them separate case
        /// labels, and Enum.ToString may show any name that has the same value.
        /// </summary>
        No = 0,
        Yes = 1,
        // Names the main program's callers use; each suspends the redraw like Yes, None like No.
        None = No,
        All = Yes,
        Append = Yes,
        Both = Yes,
        Content = Yes,
        DisableRedraw = Yes,
        ForSelection = Yes,
        Force = Yes,
        High = Yes,
        IfNotSuspended = Yes,
        Lock = Yes,
        LockUpdatesDuringRender = Yes,
        Normal = Yes,
        On = Yes,
        RedrawAndLayout = Yes,
        Self = Yes,
        SuspendGraphAutoScaling = Yes,
        SuspendRegenerateObjectsAndRedraw = Yes,
        WhileLocked = Yes,
        Y = Yes,
        YesIfVisibleResumeOnUnlock = Yes,
    }

    /// <summary>
    /// Indicates what to do with the Selected Points in a Regraph operation
    /// </summary>
    public enum SelectedPointsAction
    {
        /// <summary>
        /// Preserve is 0, so an unset value keeps the selected points.
        /// </summary>
        Preserve = 0,
        Clear = 1
    }

    /// <summary>
    /// Interface robust enough to support multiple copies of the same object all representing
    ///   the same object
    /// </summary>
    public interface IGraphBaseObjectIdentifier
    {
        /// <summary>
        /// UpdatePositionAndFont takes another base object as its source, together with the
        /// initialUpdate flag, and returns a bool.
        /// </summary>
        Guid InternalId { get; }
        bool UpdatePositionAndFont(IGraphBaseObject source, bool initialUpdate);
    }
    /// <summary>
    /// Among the Can members, only CanMove and CanSelect have setters; the others are read-only.
    /// </summary>
    public interface IGraphObject
    {
        bool CanCopy { get; }
        bool CanDelete { get; }
        bool CanDock { get; }
        bool CanEdit { get; }
        bool CanGroup { get; }
        bool CanMove { get; set; }
        bool CanSelect { get; set; }
        bool CanMultiSelect { get; }
        bool CanSize { get; }

        bool CanInlineEdit { get; }
        bool IsInlineEditing { get; }

        /// <summary>
        /// Returns true of this object has at least one editable Property which includes
        ///  at least a property with a single value or a single button
        /// </summary>
        bool HasProperties { get; }

        bool IsSelected { get; set; }
        bool IsBeingCreated { get; }
        DrawingPart ObjectDrawingPart { get; }
        GraphObjectType ObjectType { get; }
        string MenuName { get; }
        PointF InlineEditStartPosition { get; }

        string ToString();
        /// <summary>
        /// The Redraw overloads add first a ForceUpdate hint and then a RequireRegenerateBitmap
        /// choice. SameGraphObject compares against another IGraphObject separately from Equals.
        /// </summary>
        void Redraw();
        void Redraw(ForceUpdate forceUpdate);
        void Redraw(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap);
        bool SameGraphObject(IGraphObject graphObject);
        void OnContextMenuChanged();
        bool IsForegroundObject { get; }
    }

    public interface IGraphObjectUndo
    {
        /// <summary>
        /// LoadMemento reads state from a stream, and Undoing is a settable flag. IGraphObjectUndo2
        /// is separate and adds only IgnoreSettingsChanged, so an object can implement one
        /// interface without the other.
        /// </summary>
        bool Undoing { get; set; }
        void LoadMemento(System.IO.Stream stream);
        void OnPropertiesChanged();
        bool CanUndo { get; }
    }

    public interface IGraphObjectUndo2
    {
        bool IgnoreSettingsChanged { get; set; }
    }

    public enum GraphSelectionChangeType
    {
        /// <summary>
        /// Deselected and Selected both equal ObjectChanged (0), so a handler cannot tell them
        /// apart by value. DeselectedAll (1001) is distinct from every other member.
        /// </summary>
        ObjectChanged,
        SelectedPointsChanged,
        ObjectRemoved,
        // Members the main program's callers use.
        Deselected = ObjectChanged,
        DeselectedAll = 1001,
        Selected = ObjectChanged,
    }

    public enum ObjectSelectionType
    {
        /// <summary>
        /// The members have no explicit values, so MouseClickMoveContinuous (0) is the default.
        /// </summary>
        MouseClickMoveContinuous,
        MouseClickMove,
        MouseClick,
        MouseClickContinuous,
        Preserve,
        Preselect                       // Just like other modes but uses preselection color rather than selection color
    }

    public interface IGraphSelectionCollection : IEnumerable<IGraphObject>
    {
        bool AddObjectToSelection(IGraphObject graphObjectToAdd, Graph.ObjectSelectionType selectionType);
        bool AddObjectsToSelection(List<IGraphObject> graphObjectsToAdd, Graph.ObjectSelectionType selectionType);
        void SelectAllAvailableTextObjects();
        bool AllSameType { get; }
        bool AnySelected { get; }
        void ClearSelectedObjects(bool forceUpdate, bool ignoreSelectionRectangle = false);
        bool Contains(IGraphObject graphObject);
        int Count { get; }
        IGraphObject[] GetAvailableObjects();
        bool RemoveObjectFromSelection(IGraphObject graphObjectToRemove);
        event EventHandler<GraphSelectionEventArgs> SelectionChanged;
        /// <summary>
        /// SelectCurve and SelectFirstCurve both default doSelectEntireCurve to false, as
        /// ClearSelectedObjects defaults ignoreSelectionRectangle to false.
        /// </summary>
        bool SelectCurve(Guid variableId, ResultsMatrix resultsMatrix, bool doSelectEntireCurve = false);
        bool SelectFirstCurve(ResultsMatrix resultsMatrix, bool doSelectEntireCurve = false);
        bool SelectPoint(int pointIndex, ResultsMatrix resultsMatrix);
        bool SelectPoint(int pointIndex, Guid variableId, ResultsMatrix resultsMatrix);
        /// <summary>
        /// Points are picked by index within a given results matrix and can be narrowed to one
        /// variable id; SelectPoints takes a start index and an end index.
        /// </summary>
        bool SelectPoints(int pointStart, int pointEnd, Guid variableId, ResultsMatrix resultsMatrix);
        void ClearSelectedPoints(ResultsMatrix resultsMatrix);
        void SelectNextObject();
        void SelectPreviousObject();

        IGraphObject this[int index] { get; }
        /// <summary>
        /// The attribute marks the menu name as not localizable, so string-extraction tools for
        /// translation skip it.
        /// </summary>
        [System.ComponentModel.Localizable(false)] string SelectionMenuName { get; set; }
        void OnContextMenuChanged();
        IGraphObject SecondarySelection { get; }
    }

    public enum IgnoreSelectionForAnchor
    {
        No,
        Yes
    }

    public enum UpdateObject
    {
        /// <summary>
        /// UpdateObject and SkipZOrder both use No = 0 and Yes = 1, so an unset value means No.
        /// </summary>
        No = 0,
        Yes = 1,
    }

    public enum SkipZOrder
    {
        No = 0,
        Yes = 1,
    }

    /// <summary>
    /// Besides list access by index, the collection is IWritable and ILegacyFormatReadable. Remove
    /// returns a bool, while RemoveAt returns nothing.
    /// </summary>
    public interface IInsetGraphs : IWritable, ILegacyFormatReadable
    {
        int Count { get; }
        IInsetGraph this[int index] { get; }
        void Add();
        void Clear();
        bool Remove(IInsetGraph insetGraph);
        void RemoveAt(int index);
    }

}
