/*
 * Curve manipulators are described here and tracked together with their undo history. A definition
 * records the x variable and axis, the y variable and axis pairs, and the original and adjusted
 * zone ids. CurveManipulators keeps the active manipulators in insertion order and finds them by
 * zone, variables, results document, model, id or matrix. Constructing it loads a shared adjust
 * model definition from an embedded resource. Removing a manipulator stores its command list in a
 * static list keyed by manipulator id, where FindAndRemoveCommands can take it back.
 * CurveManipulatorCommand is an undo/redo entry that finds or recreates its manipulator through
 * the graph tab's helper, then undoes or redoes a wrapped results document command against a zone
 * matrix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Trios.DocTabs;
using Trios.DocumentManagers;

namespace Trios.Analysis
{
    /// <summary>
    /// The definition holds ids and axis indexes rather than live objects, so it can describe a
    /// manipulator that no longer exists.
    /// </summary>
    public class CurveManipulatorDefinition
    {
        private readonly Guid _xVariableId;

        private readonly int _xAxisIndex;

        private readonly List<ManipulatorVariableIndexSettings> _ySettings;

        private readonly List<Guid> _originalZoneIds;

        private readonly List<Guid> _adjustedZoneIds;

        private readonly CurveManipulationType _manipulationType;

        /// <summary>
        /// Each y setting is turned into its index form here, which reads settings.Axis.Index, so a
        /// setting with a null axis throws. The zone id sequences are copied into new lists, so
        /// later changes to the caller's collections do not reach this definition.
        /// </summary>
        public CurveManipulatorDefinition(Guid xVariableId, int xAxisIndex, IEnumerable<ManipulatorVariableSettings> ySettings, IEnumerable<Guid> originalZoneIds, IEnumerable<Guid> adjustedZoneIds, CurveManipulationType manipulationType)
        {
            _xVariableId = xVariableId;
            _xAxisIndex = xAxisIndex;
            _ySettings = new List<ManipulatorVariableIndexSettings>();
            foreach (var settings in ySettings)
            {
                _ySettings.Add(new ManipulatorVariableIndexSettings(settings));
            }
            _originalZoneIds = new List<Guid>(originalZoneIds);
            _adjustedZoneIds = new List<Guid>(adjustedZoneIds);
            _manipulationType = manipulationType;
        }

        public Guid XVariableId
        {
            get { return _xVariableId; }
        }

        public int XAxisIndex
        {
            get { return _xAxisIndex; }
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so callers that change it change this
        /// definition; AddYSettings appends to the same list.
        /// </summary>
        public List<ManipulatorVariableIndexSettings> YVariableSettings
        {
            get { return _ySettings; }
        }

        public List<Guid> OriginalZoneIds
        {
            get { return _originalZoneIds; }
        }

        public List<Guid> AdjustedZoneIds
        {
            get { return _adjustedZoneIds; }
        }

        public CurveManipulationType ManipulationType
        {
            get { return _manipulationType; }
        }

        /// <summary>
        /// Gives Guid.Empty when there are no original zone ids, so callers must treat Guid.Empty
        /// as "none".
        /// </summary>
        public Guid FirstOriginalZoneId
        {
            get
            {
                return _originalZoneIds.Count > 0 ? _originalZoneIds[0] : Guid.Empty;
            }
        }

        public Guid FirstAdjustedZoneId
        {
            get
            {
                return _adjustedZoneIds.Count > 0 ? _adjustedZoneIds[0] : Guid.Empty;
            }
        }

        /// <summary>
        /// Virtual so a derived definition can report true; the base always returns false.
        /// </summary>
        public virtual bool IsFileDefinition
        {
            get { return false; }
        }

        public void AddYSettings(Guid yVariableId, int yAxisIndex)
        {
            _ySettings.Add(new ManipulatorVariableIndexSettings(yVariableId, yAxisIndex));
        }
    }

    /// <summary>
    /// Only Variable can change after construction; it starts as null and is filled in later by
    /// whoever holds the settings.
    /// </summary>
    public class ManipulatorVariableSettings
    {
        private readonly Guid _variableId;

        private readonly IAxis _axis;

        public ManipulatorVariableSettings(Guid variableId, IAxis axis)
        {
            _variableId = variableId;
            Variable = null;
            _axis = axis;
        }

        public Guid VariableId
        {
            get { return _variableId; }
        }

        public IVariableDisplay Variable { get; set; }

        public IAxis Axis
        {
            get { return _axis; }
        }

        public override string ToString()
        {
            return $"VariableId={VariableId} Variable={Variable} Axis={Axis}";
        }
    }

    /// <summary>
    /// Keeps only the variable id and the axis index, so it can be stored without holding on to an
    /// IAxis object.
    /// </summary>
    public struct ManipulatorVariableIndexSettings
    {
        private readonly Guid _variableId;

        private readonly int _axisIndex;

        public ManipulatorVariableIndexSettings(Guid variableId, int axisIndex)
        {
            _variableId = variableId;
            _axisIndex = axisIndex;
        }

        public ManipulatorVariableIndexSettings(ManipulatorVariableSettings settings)
        {
            _variableId = settings.VariableId;
            _axisIndex = settings.Axis.Index;
        }

        public Guid VariableId
        {
            get { return _variableId; }
        }

        public int AxisIndex
        {
            get { return _axisIndex; }
        }

        public override string ToString()
        {
            return $"VariableId={VariableId} AxisIndex={AxisIndex}";
        }
    }

    public class CurveManipulators : IDisposable
    {
        private readonly List<CurveManipulator> _curveManipulators = new List<CurveManipulator>();

        /// <summary>
        /// Every construction goes through LoadDefinition, but the resource is read only while the
        /// static definition is still null.
        /// </summary>
        public CurveManipulators()
        {
            LoadDefinition();
        }

        /// <summary>
        /// Static, so it is shared by every instance and outlives any one collection; only
        /// LoadDefinition sets it.
        /// </summary>
        public static AnalysisModelDefinition AdjustModelDefinition { get; private set; }

        public bool AnyActive
        {
            get { return _curveManipulators.Count > 0; }
        }

        public int Count
        {
            get { return _curveManipulators.Count; }
        }

        /// <summary>
        /// Indexes the list directly and throws when it is empty, so check AnyActive first.
        /// </summary>
        public CurveManipulator First
        {
            get { return _curveManipulators[0]; }
        }

        /// <summary>
        /// Returns the first manipulator, in insertion order, whose adjusted zones contain the id.
        /// Original zones are not searched. An empty id or no match gives null.
        /// </summary>
        public CurveManipulator FindAdjustedCurveManipulator(Guid zoneId)
        {
            CurveManipulator result = null;
            if (_curveManipulators != null && zoneId != Guid.Empty)
            {
                foreach (var curveManipulator in _curveManipulators)
                {
                    if (curveManipulator.AdjustedZoneIds.Contains(zoneId))
                    {
                        result = curveManipulator;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A manipulator matches when the zone is among its original or adjusted zones, its x id is
        /// equal and it holds the y id. Only empty zone or y ids are rejected up front; the x id is
        /// compared as given.
        /// </summary>
        public CurveManipulator FindActiveCurveManipulator(Guid zoneId, Guid xVariableId, Guid yVariableId)
        {
            CurveManipulator result = null;
            if (_curveManipulators != null && zoneId != Guid.Empty && yVariableId != Guid.Empty)
            {
                foreach (var curveManipulator in _curveManipulators)
                {
                    if ((curveManipulator.OriginalZoneIds.Contains(zoneId) || curveManipulator.AdjustedZoneIds.Contains(zoneId)) && curveManipulator.XVariableId == xVariableId && curveManipulator.ContainsYVariable(yVariableId))
                    {
                        result = curveManipulator;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only CurveManipulatorFile instances are considered, and the results document is matched
        /// by reference, not by equality.
        /// </summary>
        public CurveManipulatorFile FindFileCurveManipulator(IResultsDoc resultsDoc)
        {
            CurveManipulatorFile result = null;
            if (_curveManipulators != null && resultsDoc != null)
            {
                foreach (CurveManipulator curveManipulator in _curveManipulators)
                {
                    if (curveManipulator is CurveManipulatorFile curveManipulatorFile)
                    {
                        if (ReferenceEquals(curveManipulatorFile.ResultsDoc, resultsDoc))
                        {
                            result = curveManipulatorFile;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Matched by reference, so a null model matches the first manipulator whose Model is null.
        /// </summary>
        public CurveManipulator FindCurveManipulator(AnalysisModel model)
        {
            CurveManipulator result = null;
            if (_curveManipulators != null)
            {
                foreach (CurveManipulator curveManipulator in _curveManipulators)
                {
                    if (ReferenceEquals(curveManipulator.Model, model))
                    {
                        result = curveManipulator;
                        break;
                    }
                }
            }
            return result;
        }

        public CurveManipulator FindCurveManipulator(Guid manipulatorId)
        {
            CurveManipulator result = null;
            if (_curveManipulators != null)
            {
                foreach (var curveManipulator in _curveManipulators)
                {
                    if (curveManipulator.Id == manipulatorId)
                    {
                        result = curveManipulator;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The matrix's zone id is compared with adjusted zone ids only, so a matrix from an
        /// original zone finds nothing.
        /// </summary>
        public CurveManipulator FindCurveManipulator(IGraphResultsMatrix resultsMatrix)
        {
            CurveManipulator result = null;
            if (_curveManipulators != null && resultsMatrix != null)
            {
                foreach (var curveManipulator in _curveManipulators)
                {
                    if (curveManipulator.AdjustedZoneIds.Contains(resultsMatrix.Zone.Id))
                    {
                        result = curveManipulator;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// There is no duplicate check. If the same manipulator is added twice, the finders return
        /// the first entry and Remove takes out one entry.
        /// </summary>
        public void Add(CurveManipulator manipulator)
        {
            _curveManipulators.Add(manipulator);
        }

        /// <summary>
        /// The order matters. The manipulator leaves the list, its commands are stored under its id
        /// while it is still undisposed, and only then is it disposed. FindAndRemoveCommands can
        /// later hand that history back.
        /// </summary>
        public void Remove(CurveManipulator manipulator)
        {
            _curveManipulators.Remove(manipulator);
            ManipulatorCommandsList.Add(new ManipulatorCommands(manipulator.Id, manipulator.Commands));
            manipulator.Dispose();
        }

        /// <summary>
        /// Collects every manipulator whose AllVariablesStillDisplayed reports false; the list is
        /// empty when all are still valid.
        /// </summary>
        public List<CurveManipulator> GetInvalidCurveManipulators()
        {
            List<CurveManipulator> result = new List<CurveManipulator>();

            if (_curveManipulators != null)
            {
                foreach (CurveManipulator curveManipulator in _curveManipulators)
                {
                    if (!curveManipulator.AllVariablesStillDisplayed())
                    {
                        result.Add(curveManipulator);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when any manipulator other than manipulatorToIgnore (compared by reference) has an
        /// original or adjusted zone that belongs to the document. Example: document zones {A, B};
        /// M1 (ignored) has original {A}; M2 has adjusted {B}; the result is true. With only M1
        /// present it is false. resultsDoc is used without a null check.
        /// </summary>
        public bool GetAnyCurveManipulatorForFile(IResultsDoc resultsDoc, CurveManipulator manipulatorToIgnore)
        {
            bool result = false;
            if (_curveManipulators != null)
            {
                // The document's zone ids are gathered once, before the loop, and each check
                // against them is a linear search of this list.
                var zoneIds = resultsDoc.Results.Cast<IResultsZone>().Select(zone => zone.Id).ToList();
                foreach (CurveManipulator curveManipulator in _curveManipulators)
                {
                    if (ReferenceEquals(curveManipulator, manipulatorToIgnore) == false)
                    {
                        foreach (Guid id in curveManipulator.OriginalZoneIds)
                        {
                            if (zoneIds.Contains(id))
                            {
                                result = true;
                                break;
                            }
                        }
                        // Adjusted zones are searched only when the original zones gave no match,
                        // and the outer loop stops at the first hit.
                        if (!result)
                        {
                            foreach (Guid id in curveManipulator.AdjustedZoneIds)
                            {
                                if (zoneIds.Contains(id))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        if (result)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #region DefinitionLoad 

        /// <summary>
        /// If the resource is missing, nothing is stored and the next construction tries again.
        /// </summary>
        private void LoadDefinition()
        {
            if (AdjustModelDefinition == null)
            {
                var ass = Assembly.GetExecutingAssembly();
                // The using statement covers the whole if block that follows, so the stream stays
                // open for both loads below and is disposed afterwards.
                using (var stream = ass.GetManifestResourceStream("Trios.Analysis.Adjust.xml"))
                if (stream != null)
                {
                    var adjustModelDefinition = new AnalysisModelDefinition();
                    try
                    {
                        adjustModelDefinition.LoadFromResources(stream, "Trios.Analysis.Adjust.xml", ass, false);
                    }
                    catch (Exception exception)
                    {
                        TAMessageBox.Show(MainApp.App.MainForm, DocumentManagerResources.CurveManipulators_LoadDefinition_Exception, exception.Message, MessageBoxIcon.Error);
                    }

                    AdjustModelDefinition = adjustModelDefinition;
                    // Rewinds the stream because the first load has read it, and the variables
                    // manager must read the same XML from the start.
                    stream.Seek(0, SeekOrigin.Begin);
                    VariablesManager.Instance.LoadFromResources(stream);
                }
            }
        }

        #endregion DefinitionLoad

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes and removes manipulators from the front until none are left. Unlike Remove,
        /// this does not store their commands, so their history cannot be recovered through
        /// FindAndRemoveCommands.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                while (_curveManipulators.Count > 0)
                {
                    _curveManipulators[0].Dispose();
                    _curveManipulators.RemoveAt(0);
                }
            }
        }

        #endregion Dispose

        #region Copy Paste Curve Manipulators (for zone math)

        /// <summary>
        /// Searches from the newest stored entry back to the oldest. When several entries share an
        /// id, only the most recent is returned and removed. When none matches, a new empty list is
        /// returned.
        /// </summary>
        public static List<CurveManipulatorCommand> FindAndRemoveCommands(Guid manipulatorId)
        {
            ManipulatorCommands commands = null;
            for (int i = ManipulatorCommandsList.Count - 1; i >= 0; i--)
            {
                var candidateCommand = ManipulatorCommandsList[i];
                if (candidateCommand.ManipulatorId == manipulatorId)
                {
                    commands = candidateCommand;
                    ManipulatorCommandsList.RemoveAt(i);
                    break;
                }
            }

            return commands != null ? commands.Commands : new List<CurveManipulatorCommand>();
        }
        #endregion Copy Paste Curve Manipulators (for zone math)
        /// <summary>
        /// Static, so stored commands outlive the collection that stored them; entries leave only
        /// through FindAndRemoveCommands.
        /// </summary>
        private static readonly List<ManipulatorCommands> ManipulatorCommandsList = new List<ManipulatorCommands>();
        private class ManipulatorCommands
        {
            public ManipulatorCommands(Guid id, List<CurveManipulatorCommand> commands)
            {
                ManipulatorId = id;
                Commands = commands;
            }

            public Guid ManipulatorId { get; private set; }
            public List<CurveManipulatorCommand> Commands { get; private set; }
        }
    }

    /// <summary>
    /// Stores the manipulator's id and definition rather than the manipulator itself, so undo and
    /// redo can rebuild it after it has been removed.
    /// </summary>
    public class CurveManipulatorCommand : IUndoRedoCommand
    {
        private readonly CurveManipulatorUndoableAction _action;
        private readonly string _actionName;

        public CurveManipulatorUndoableAction Action
        {
            get { return _action; }
        }

        private GraphTab GraphTab { get; set; }
        private Guid CurveManipulatorId { get; set; }
        private CurveManipulatorDefinition Definition { get; set; }
        /// <summary>
        /// True only for the first command built for a given manipulator. The constructor then sets
        /// UndoAdded, so every later command for it gets false.
        /// </summary>
        private bool FirstUndo { get; set; }
        private ResultsDocCommand Command { get; set; }

        public Guid Id { get; set; }
        /// <summary>
        /// Reads through Command, so this throws when the command was built with a null
        /// ResultsDocCommand.
        /// </summary>
        public ResultsDocUndoableAction SubAction
        {
            get
            {
                return Command.Action;
            }
        }

        public CurveManipulatorCommand(CurveManipulatorUndoableAction action, string actionName, GraphTab graphTab, CurveManipulator manipulator, ResultsDocCommand command)
        {
            _action = action;
            _actionName = actionName;
            GraphTab = graphTab;
            CurveManipulatorId = manipulator.Id;
            Definition = manipulator.Definition;
            FirstUndo = !manipulator.UndoAdded;
            manipulator.UndoAdded = true;
            Command = command;
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Does nothing and reports false; the work is in Undo and Redo.
        /// </summary>
        public bool Do()
        {
            return false;
        }

        public bool Undo()
        {
            // The helper is given the stored definition and id so it can find the manipulator or
            // recreate it. FirstUndo is passed along; the result may be null, as the check further
            // down allows.
            var manipulator = GraphTab.CurveManipulatorHelper.AddManipulatorIfRequired(Definition, CurveManipulatorId, FirstUndo);
            bool result = false;
            // The zone and axes are selected before any data is undone, so the graph shows the
            // manipulated curves.
            GraphTab.SelectZoneAndAxes(Definition);
            switch (Action)
            {
                case CurveManipulatorUndoableAction.Accept:
                    UndoAccept(manipulator);
                    result = true;
                    break;
                case CurveManipulatorUndoableAction.Reject:
                    UndoReject(manipulator);
                    result = true;
                    break;
                case CurveManipulatorUndoableAction.AdjustData:
                    UndoAdjustData(manipulator);
                    result = true;
                    break;
            }

            if (FirstUndo)
            {
                //Only remove the curve manipulator if it was recently added. Otherwise leave it alone!
                GraphTab.CurveManipulatorHelper.RemoveManipulatorAndAnalysis(manipulator);
            }
            else
            {
                // When the manipulator is kept, it is told about the undo so it can update its own
                // state for this command.
                if (manipulator != null)
                {
                    manipulator.OnUndo(this);
                }
            }

            return result;
        }

        private void UndoAccept(CurveManipulator manipulator)
        {

            //undo accept -> undo to original data
            //redo accept -> mimic the click of the accept button in curvemanipulatorhelper
            if (Command != null && manipulator != null)
            {
                // Accept works on the original data, so the wrapped command is pointed at the
                // first original zone's matrix before undoing.
                Command.UndoableObject = manipulator.FirstOriginalZone.Matrix;
                Command.Undo();
            }
        }

        private void RedoAccept()
        {
            // Redoing an accept recreates the manipulator, replays the command on the original
            // matrix and notifies the manipulator. It then removes the manipulator and its
            // analysis, ending the manipulation as an accept does.
            CurveManipulator manipulator = GraphTab.CurveManipulatorHelper.AddManipulatorIfRequired(Definition, CurveManipulatorId, FirstUndo);
            if (Command != null)
            {
                Command.UndoableObject = manipulator.FirstOriginalZone.Matrix;
                Command.Redo();
            }
            manipulator.OnRedo(this);
            GraphTab.CurveManipulatorHelper.RemoveManipulatorAndAnalysis(manipulator);
        }

        private void UndoReject(CurveManipulator manipulator)
        {
            //undo reject -> undo to adjusted data where the adjustments are already in place
            //redo reject -> mimic the click of the reject button in curvemanipulatorhelper
            if (Command != null)
            {
                // Reject is undone against the first adjusted zone's matrix, which brings back the
                // data with the adjustments in place.
                Command.UndoableObject = manipulator.FirstAdjustedZone.Matrix;
                Command.Undo();
            }
        }

        private void RedoReject()
        {
            // Redoing a reject replays no data change; it only removes the manipulator found by
            // id, together with its analysis.
            CurveManipulator manipulator = GraphTab.CurveManipulatorHelper.FindCurveManipulator(CurveManipulatorId);
            GraphTab.CurveManipulatorHelper.RemoveManipulatorAndAnalysis(manipulator);
        }

        private void UndoAdjustData(CurveManipulator manipulator)
        {
            //undo adjust data -> undo to the data that was in current position when the adjust data button was clicked
            //redo adjust data -> mimic the click of the adjust data button in curvemanipulatorhelper
            if (Command != null)
            {
                Command.UndoableObject = manipulator.FirstAdjustedZone.Matrix;
                Command.Undo();
            }
        }

        private void RedoAdjustData()
        {
            // The manipulator is recreated if needed, and the command is replayed on the first
            // adjusted zone's matrix, where the adjustment was made.
            var manipulator = GraphTab.CurveManipulatorHelper.AddManipulatorIfRequired(Definition, CurveManipulatorId, FirstUndo);
            if (Command != null)
            {
                Command.UndoableObject = manipulator.FirstAdjustedZone.Matrix;
                Command.Redo();
            }
        }

        /// <summary>
        /// Unlike Undo, Redo does not select the zone and axes first. An action value outside the
        /// three handled cases returns false.
        /// </summary>
        public bool Redo()
        {
            bool result = false;
            switch (Action)
            {
                case CurveManipulatorUndoableAction.Accept:
                    RedoAccept();
                    result = true;
                    break;
                case CurveManipulatorUndoableAction.Reject:
                    RedoReject();
                    result = true;
                    break;
                case CurveManipulatorUndoableAction.AdjustData:
                    RedoAdjustData();
                    result = true;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Falls back to a resource name when no action name was given, or when an empty one was.
        /// </summary>
        public string Name()
        {
            return string.IsNullOrEmpty(_actionName) ? DocumentManagerResources.CurveManipulatorCommand_Name_Manipulator_command : _actionName;
        }

        public void Execute()
        {
            throw new NotImplementedException();
        }

        public override string ToString()
        {
            // The null-conditional access lets a command without a ResultsDocCommand print blank
            // fields instead of throwing.
            return $"CurveManipulatorCommand Action={Action} CurveManipulatorId={CurveManipulatorId} Command={Command?.ToString()} SubAction={Command?.Action}";
        }
    }
}
