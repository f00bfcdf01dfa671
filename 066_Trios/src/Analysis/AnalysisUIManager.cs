/*
 * A singleton keeps the ribbon's analysis widgets in step with the analysable view of the active
 * document. The constructor subscribes to active-document changes, and ViewActivated and
 * ViewDeactivated then set _activeView and refill the analysis model combo, the graph layouts
 * menu, the status-bar selection text and the LS1 mode combo. Ribbon controls are looked up by tag
 * once, in CheckInitialized, on the first activation or deactivation. While the class changes
 * combo items or selections itself, _processChanges is saved, cleared and then restored. It also
 * builds the kinetics model combo from fixed model groups plus their library models, and finds a
 * view's analysis database by following registered id renames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Divelements.SandRibbon;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.UI;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.Analysis.TTS;
using Trios.DocumentManagers;
using Trios.Spreadsheet;
using TAModel = CalroVex.CommonComponents.Analysis.AnalysisModel;
using Trios.DocTabs;
using Divelements.SandRibbon;
using DisplayFileNameType = CalroVex.Utils.DisplayFileNameType;
using ResultsDocType = CalroVex.Utils.ResultsDocType;
using ResultsDocCreationType = CalroVex.Utils.ResultsDocCreationType;
using AnalysisModels = CalroVex.CommonComponents.Analysis.AnalysisModels;
using MenuItem = Divelements.SandRibbon.MenuItem;

namespace Trios.Analysis;

/// <summary>
/// This class handles the UI portion on the ribbon control for the analysis manager.
/// </summary>
public sealed partial class AnalysisUIManager : ICmdConsumerExtended
{
    /// <summary>
    /// Internal class to add the Model ID to the Gallery Button
    /// </summary>
    internal class AnalysisModelGalleryButton : GalleryButton
    {
        /// <summary>
        /// Every button gets the same fixed Tag, so buttons are told apart by ModelTypeId, unless
        /// an initializer replaces the Tag, as the database combo buttons do.
        /// </summary>
        public AnalysisModelGalleryButton(string text) : base(text)
        {
            Tag = "AnalysisModelId";
        }

        /// <summary>
        /// Id of the analysis model this button selects. The database combo reuses it for the
        /// database id, with Guid.Empty for its no-database entry.
        /// </summary>
        public Guid ModelTypeId
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Built when the static field is initialized; the private constructor attaches the
    /// active-document handler at that moment.
    /// </summary>
    private static readonly AnalysisUIManager _instance = new AnalysisUIManager();

    private const string AnalysisManagerMenuMarker = "AnalysisManager";

    /// <summary>
    /// Each of these five lists becomes one group in the kinetics combo, under its own heading, in
    /// the order UpdateKineticsModelCombo adds them.
    /// </summary>
    private readonly List<Guid> _kineticsModelsDSCDynamicSingle = new List<Guid>() { AnalysisModels.BDKinetics };
    private readonly List<Guid> _kineticsModelsDSCDynamicSet = new List<Guid>() { AnalysisModels.ASTMKinetics };
    private readonly List<Guid> _kineticsModelsDSCIsoThermalSingle = new List<Guid>() { AnalysisModels.IsoKinetics, AnalysisModels.KamalKinetics, AnalysisModels.AvramiKinetics, AnalysisModels.MalkinKinetics };
    private readonly List<Guid> _kineticsModelsDSCIsoThermalSet = new List<Guid>() { AnalysisModels.Arrhenius };
    private readonly List<Guid> _kineticsModelsTGASet = new List<Guid>() { AnalysisModels.FlynnWallKinetics };

    /// <summary>
    /// Each entry pairs a transformation command name with a two-element array of resource strings,
    /// a label first and its tooltip second.
    /// </summary>
    private readonly Dictionary<string, string[]> _kineticsPlotsCommandTextDictionary = new Dictionary<string, string[]>() { { "KineticsSetKineticsIsoThermalPlotTransformation", new[] { Properties.Resources.KineticsIsothermalPlot,       Properties.Resources.KineticsIsothermalPlotToolTip } },
                                                                                                                              { "KineticsSetKineticsIsoConversionPlotTransformation", new[] { Properties.Resources.KineticsIsoconversionPlot, Properties.Resources.KineticsIsoconversionPlotToolTip } },
                                                                                                                              { "KineticsSetKineticsRateConstTransformation", new[] { Properties.Resources.KineticsRateConstantPlot, Properties.Resources.KineticsRateConstantPlotToolTip } },
                                                                                                                              { "KineticsSetTGAKineticsHeatingRateTransformation", new[] { Properties.Resources.KineticsHeatingRatePlot, Properties.Resources.KineticsHeatingRatePlotToolTip } } };

    /// <summary>
    /// Set once CheckInitialized has looked up the ribbon controls, so the lookup and the fixed
    /// items added there happen only once.
    /// </summary>
    private bool _initialized;
    private ComboBox _analysisModelCombo;
    private ComboBox _analysisDatabaseCombo;
    private ComboBox _kineticsPlotsCombo;
    private ComboBox _kineticsModelCombo;
    private ComboBox _ls1ModeComboBox;
    private Menu _graphPredefinedVariables;
    private CheckBox _derivativeAdjustCheckBox;
    private CheckBox _analysisDatabaseMirrorCheckBox;
    private CheckBox _analysisDatabaseAppendOnlyCheckBox;
    /// <summary>
    /// Cleared while this class changes widget items or selections itself, and restored afterwards.
    /// ViewActivated sets it true as its last step and ViewDeactivated clears it.
    /// </summary>
    private bool _processChanges;
    /// <summary>
    /// The view whose analysis state the ribbon mirrors, or null when no analysable view is active.
    /// </summary>
    private IAnalyseableView _activeView;
    private ITTSView _activeTTSView;
    private TAModel _activeModel;
    private AnalysisSendToScalarDetails _activeModelSendToScalarDetails;
    /// <summary>
    /// Old-to-new results document ids added by RegisterAnalysisDocId. Created on first
    /// registration; GetViewDatabase follows chains through it.
    /// </summary>
    private Dictionary<Guid, Guid> _analysisDocIdChanges;
    /// <summary>
    /// Index-aligned with the items of the layouts menu: item i of the menu shows the layout whose
    /// id is at index i.
    /// </summary>
    private List<Guid> _graphPredefinedVariableIds = new List<Guid>();
    /// <summary>
    /// Names from the last full rebuild of the model combo: non-library names here, library names
    /// in the next field.
    /// </summary>
    private List<string> _nonLibraryModels = new List<string>();
    private List<string> _libraryModels = new List<string>();
    private readonly AnalysisSettings _settings;

    /// <summary>
    /// Settings are read from the application preferences before the handler is attached.
    /// </summary>
    private AnalysisUIManager()
    {
        _settings = new AnalysisSettings(EuphylliaAppWrap.Instance.Prefs);
        EuphylliaAppWrap.Instance.ActiveDocumentChanged += theApp_ActiveDocumentChanged;
    }

    /// <summary>
    /// Gets the singleton instance of the AnalysisUIManager class.
    /// </summary>
    public static AnalysisUIManager Instance => _instance;

    /// <summary>
    /// Gets the settings object.
    /// </summary>
    public IPropertiesEdit Settings => _settings;

    /// <summary>
    /// Gets the analysis settings object.
    /// </summary>
    public AnalysisSettings AnalysisSettings => _settings;

    public ViewSelectionStatusbarLabel ViewSelectionStatusbarItem { get; private set; }

    /// <summary>
    /// True only when the derivative technique is the least-squares window.
    /// </summary>
    private bool DerivativeWindowActive =>
        AnalysisOptions.Instance.DerivativeTechnique == DerivativeTechnique.LeastSquaresWindow;

    // Smoothing is ALWAYS enabled now
    private bool SmoothWindowActive => true;

    #region AnalysisManager Internal Implementation

    /// <summary>
    /// Rebuilds the model combo items, not just the selection, since support for analysis can add
    /// or remove the whole list.
    /// </summary>
    public void ViewSupportsAnalysisChanged(IAnalyseableView view)
    {
        if (view == _activeView)
        {
            UpdateAnalysisModelCombo(false);
        }
    }

    /// <summary>
    /// Passes selectOnly, so the existing buttons are kept and only the one matching the view's new
    /// model id is selected.
    /// </summary>
    public void ViewAnalysisModelChanged(IAnalyseableView view)
    {
        if (view == _activeView)
        {
            UpdateAnalysisModelCombo(true);
        }
    }

    /// <summary>
    /// Rebuilds the kinetics combo as well as the analysis model combo.
    /// </summary>
    public void ViewAvailableAnalysisModelsChanged(IAnalyseableView view)
    {
        if (view == _activeView)
        {
            UpdateAnalysisModelCombo(false);
            UpdateKineticsModelCombo();
        }
    }

    /// <summary>
    /// Needs CheckInitialized to have filled the LS1 combo, because the mode indexes into its
    /// items.
    /// </summary>
    public void UpdateLS1Mode(IAnalyseableView view)
    {
        if (view == _activeView)
        {
            CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1.MonotonicAutoModel ls1Model = null;
            // Stops at the first of the view's models that is an LS1 MonotonicAutoModel; with
            // none, the default mode from the options is used.
            foreach (Guid modelId in view.AnalysisModelIds)
            {
                ls1Model = view.GetAnalysis(modelId) as CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1.MonotonicAutoModel;
                if (ls1Model != null)
                    break;
            }

            var mode = ls1Model != null ? ls1Model.Options.Mode : AnalysisOptions.Instance.MonotonicAuto.DefaultMode;
            // The mode's numeric value is the item index, so the item order added in
            // CheckInitialized must follow the mode order; a mode of value 2 selects the third
            // item added, ISO 527.
            _ls1ModeComboBox.SelectedItem = _ls1ModeComboBox.Items[(int) mode];
        }
    }

    /// <summary>
    /// Rebuilds the model combo for whatever view is active; no view check is needed here.
    /// </summary>
    public void UserDefinedAnalysisModelsChanged()
    {
        UpdateAnalysisModelCombo(false);
    }

    public void ViewAvailablePredefinedVariablesChanged(IAnalyseableView view)
    {
        if (view == _activeView)
        {
            UpdateGraphPredefinedVariables();
        }
    }

    public void ViewActivated(IAnalyseableView view)
    {
        // Views whose document is not the application's active document are ignored, so a view of
        // a background document cannot take over the ribbon.
        if (view != null && (view as IAppView).Doc == (MainApp.App as IDocViewApp).ActiveDoc)
        {
            CheckInitialized();
            _activeView = view;
            // The TTS view is kept only when the view exposes one through IHasTTSView; otherwise
            // it is null.
            _activeTTSView = view is IHasTTSView ttsView ? ttsView.TTS : null;
            UpdateAnalysisModelCombo(false);
            UpdateGraphPredefinedVariables();
            ActiveViewSelectionTextChanged(view as IViewSelectionText);
            UpdateLS1Mode(view);
            // Set last, after every refresh above has restored its saved value.
            _processChanges = true;
        }
    }

    /// <summary>
    /// When called with null while no view is active, null equals _activeView and the block still
    /// runs, emptying the combos and the status text.
    /// </summary>
    public void ViewDeactivated(IAnalyseableView view)
    {
        if (view == _activeView)
        {
            CheckInitialized();
            _activeView = null;
            _activeTTSView = null;
            // Cleared before the refreshes, so the value they restore stays false.
            _processChanges = false;
            UpdateAnalysisModelCombo(false);
            UpdateGraphPredefinedVariables();
            ActiveViewSelectionTextChanged(null);
        }
    }

    /// <summary>
    /// Handles param changed in the GraphTab, Remove all analysis step display.
    /// </summary>
    /// <param name="model"></param>
    public void AnalysisModelParameterChanged(TAModel model)
    {
        if (_activeView != null)
        {
            _activeView.AnalysisModelParameterChanged(model);
        }
    }

    /// <summary>
    /// Unlike its neighbours this assumes an active view. The type id is set first, and the input
    /// and limit parameters are then copied into whatever model the view returns after that change,
    /// before the macro start command runs.
    /// </summary>
    public void PushModel(TAModel model)
    {
        _activeView.AnalysisModelId = model.TypeId;
        _activeView.AnalysisModel.InputParameters.CopyFrom(model.InputParameters);
        _activeView.AnalysisModel.Step.LimitParameters.CopyFrom(model.Step.LimitParameters);
        _activeView.ExecuteCommand("AnalysisMacroStart", null);
    }

    /// <summary>
    /// Copy to Input the specified value.
    /// </summary>
    public void AnalysisModelParameterCopyToInput(TAModel model, double value, int index)
    {
        if (_activeView != null)
        {
            _activeView.AnalysisModelParameterCopyToInput(model, value, index);
        }
    }

    #endregion

    /// <summary>
    /// Only results documents can swap the active view. For a null or non-results document the
    /// current view is left as it is and the status text is cleared, because activeSelectionText
    /// stays null.
    /// </summary>
    private void theApp_ActiveDocumentChanged(object sender, DocumentEventArgs e)
    {
        bool doUpdateSelectionStatusBarText = true;
        IViewSelectionText activeSelectionText = null;

        if (e.Document != null)
        {
            var results = e.Document as ResultsDoc;

            if (results != null)
            {
                var activeView = results.ActivePhysicalView as IAnalyseableView;

                if (activeView != _activeView)
                {
                    // Deactivation has to come first: ViewDeactivated acts only on the current
                    // _activeView, which ViewActivated overwrites.
                    ViewDeactivated(_activeView);
                    ViewActivated(activeView);
                    // ViewActivated and ViewDeactivated have already set the status text, so the
                    // final update is skipped.
                    doUpdateSelectionStatusBarText = false;
                }
                else
                {
                    // Same view as before, so only its selection text is refreshed.
                    activeSelectionText = activeView as IViewSelectionText;
                }
            }
        }

        if (doUpdateSelectionStatusBarText)
        {
            ActiveViewSelectionTextChanged(activeSelectionText);
        }
    }

    public bool IsActiveView(IAnalyseableView view)
    {
        return _activeView == view;
    }

    /// <summary>
    /// When selectOnly is false, the items are rebuilt. The non-library models come first, with the
    /// first recommendedCount of them marked as recommended, followed by the library models, and
    /// then a separator and a user-models button when a results document is active. The method then
    /// picks the button for the view's model id, else the default model's button, else the first
    /// item, and writes a changed id back to the view.
    /// </summary>
    private void UpdateAnalysisModelCombo(bool selectOnly)
    {
        // Saved and cleared so the item and selection changes below are made with _processChanges
        // false; the value is restored at the end.
        bool processChanges = _processChanges;
        _processChanges = false;

        if (_activeView != null && _activeView.SupportsAnalysis)
        {
            WidgetBase selected = null;
            WidgetBase recommended = null;

            if (!selectOnly)
            {
                _analysisModelCombo.Items.Clear();

                Guid typeId = _activeView.AnalysisModelId;
                Guid defaultTypeId = _activeView.DefaultAnalysisModelId;

                // Besides the ids, this call returns their display names, index-aligned, and how
                // many ids at the front are recommended.
                List<Guid> availableModelIds = _activeView.GetAvailableAnalysisModels(true, false, out List<string> names, out int recommendedCount);
                _nonLibraryModels = new List<string>(names);
                for (int i = 0, count = availableModelIds.Count; i < count; i++)
                {
                    // Ids for which no model can be created get no button.
                    TAModel model = AnalysisManager.Instance.Create(availableModelIds[i]);

                    if (model != null)
                    {
                        string description;
                        string displayEquation;
                        if (i < recommendedCount)
                        {
                            description = model.Description;
                            displayEquation = model.DisplayEquation;
                        }
                        else
                        {
                            // Past the recommended block, the tooltip title is the model's
                            // equation, or one space when it has none, and the body is empty.
                            description = !string.IsNullOrEmpty(model.DisplayEquation) ? model.DisplayEquation : " ";
                            displayEquation = "";
                        }

                        AnalysisModelGalleryButton btn =
                            new AnalysisModelGalleryButton(names[i])
                            {
                                ModelTypeId = availableModelIds[i],
                                MinimumSize = new Size(_analysisModelCombo.DisplaySize.Width - 5, 13),
                                Padding = new WidgetEdges(2, 2, 2, 2),
                                ToolTip = new SuperToolTip(description, displayEquation, null, false)
                            };

                        _analysisModelCombo.Items.Add(btn);

                        // Both lists are checked, and a later match replaces an earlier one, so an
                        // id present in both ends up on its library button.
                        if (availableModelIds[i] == typeId)
                        {
                            selected = btn;
                        }

                        if (availableModelIds[i] == defaultTypeId)
                        {
                            recommended = btn;
                        }
                    }
                }

                availableModelIds = _activeView.GetAvailableAnalysisModels(false, true, out names);
                _libraryModels = new List<string>(names);

                for (int i = 0, count = availableModelIds.Count; i < count; i++)
                {
                    TAModel model = AnalysisManager.Instance.Create(availableModelIds[i]);

                    if (model != null)
                    {
                        var btn = CreateAnalysisModelButton(names[i], availableModelIds[i], model);

                        _analysisModelCombo.Items.Add(btn);

                        if (availableModelIds[i] == typeId)
                        {
                            selected = btn;
                        }

                        if (availableModelIds[i] == defaultTypeId)
                        {
                            recommended = btn;
                        }
                    }
                }

                // The separator and the user-models button are added only when the active document
                // is a results document that has Results.
                IResults results = EuphylliaAppWrap.Instance.ActiveDoc as IResults;

                if (results != null && results.Results != null)
                {
                    var librarySpace = new GalleryButton("________________________________")
                    {
                        Stretch = true,
                        MinimumSize = new Size(_analysisModelCombo.DisplaySize.Width - 5, 8),
                        Padding = new WidgetEdges(2, 2, 2, 2),
                    };
                    var userModels = new GalleryButton(Properties.Resources.AnalysisUIManager_UpdateAnalysisModelCombo_User_Models)
                    {
                        Stretch = true,
                        Tag = "AnalysisUserModels",
                        Image = Properties.Resources.AnalysisUserModel,
                        MinimumSize = new Size(_analysisModelCombo.DisplaySize.Width - 5, 13),
                        Padding = new WidgetEdges(2, 2, 2, 2),
                    };
                    userModels.Activate += btn_Activate;
                    //We add the Create User Models Separator and Button after recommended models
                    if (recommendedCount > 0)
                    {
                        // With recommendedCount 3, the separator goes to index 3 and the
                        // user-models button to index 4, just after the recommended block.
                        _analysisModelCombo.Items.Insert(recommendedCount, librarySpace);
                        _analysisModelCombo.Items.Insert(recommendedCount + 1, userModels);
                    }
                    else
                    {
                        _analysisModelCombo.Items.Add(librarySpace);
                        _analysisModelCombo.Items.Add(userModels);
                    }
                }
            }
            else
            {
                // Only the selection changes here. The scan stops at the first button with the
                // view's model id, and recommended stays null, so the fallback below is the first
                // item.
                Guid typeId = _activeView.AnalysisModelId;

                for (int i = 0, count = _analysisModelCombo.Items.Count; i < count && selected == null; i++)
                {
                    AnalysisModelGalleryButton btn = _analysisModelCombo.Items[i] as AnalysisModelGalleryButton;

                    if (btn != null && btn.ModelTypeId == typeId)
                    {
                        selected = btn;
                    }
                }
            }

            // Falls back to the default model's button and then to the first item. In the
            // selectOnly path only the first item is possible.
            if (selected == null && _analysisModelCombo.Items.Count > 0)
            {
                selected = recommended ?? _analysisModelCombo.Items[0];
            }

            // The chosen item may be the separator or the user-models button, which carry no model
            // id.
            if (selected is AnalysisModelGalleryButton)
            {
                var id = (selected as AnalysisModelGalleryButton).ModelTypeId;

                if (id != _activeView.AnalysisModelId)
                {
                    // Writing the id back makes the view follow a fallback choice when its own id
                    // had no button.
                    _activeView.AnalysisModelId = id;
                }
                _analysisModelCombo.SelectedItem = selected;
            }
            else
            {
                // A non-model item is deselected only while the Kinetics tab is showing.
                if(KineticsTabSelected())
                    _analysisModelCombo.SelectedItem = null;
            }

            // Wide enough for the longest model name, never narrower than the combo itself; the
            // height is a fixed 400.
            var combosize = new Size(GetLongestWidth(_analysisModelCombo), 400);
            _analysisModelCombo.DropDownSize = combosize;
        }
        else
        {
            // With no active view, or one without analysis support, the combo is emptied.
            _analysisModelCombo.SelectedItem = null;
            _analysisModelCombo.Items.Clear();
        }

        _processChanges = processChanges;
    }

    /// <summary>
    /// Does nothing unless AnalysisManager reports one of the two option values checked here as
    /// enabled. Otherwise the combo is rebuilt from the five fixed groups and the previous model is
    /// reselected when it is still listed.
    /// </summary>
    public void UpdateKineticsModelCombo()
    {
        if (!AnalysisManager.Instance.IsOptionEnabled(8L) && !AnalysisManager.Instance.IsOptionEnabled(65536L))
            return;

        // Read before the clear, so the previous model id can be found again after the rebuild.
        WidgetBase selected = _kineticsModelCombo.SelectedItem;
        _kineticsModelCombo.Items.Clear();

        AddKineticsSeparator(Properties.Resources.KineticsModelSeparatorDynamicDSC);
        AddKineticsSeparator(Properties.Resources.KineticsModelSeparatorSingleFileConv);
        List<Guid> availableKineticsModelIds = GetAvailableKineticsModels(_kineticsModelsDSCDynamicSingle, out List<string> modelNames);
        AddKineticsModelButtons(availableKineticsModelIds, modelNames);
        AddKineticsSeparator(Properties.Resources.KineticsModelSeparatorMultiFileConv);
        availableKineticsModelIds = GetAvailableKineticsModels(_kineticsModelsDSCDynamicSet, out modelNames);
        AddKineticsModelButtons(availableKineticsModelIds, modelNames);

        AddKineticsSeparator(Properties.Resources.KineticsModelSeparatorIsothermalDSC);
        AddKineticsSeparator(Properties.Resources.KineticsModelSeparatorSingleFileConv);
        availableKineticsModelIds = GetAvailableKineticsModels(_kineticsModelsDSCIsoThermalSingle, out modelNames);
        AddKineticsModelButtons(availableKineticsModelIds, modelNames);
        AddKineticsSeparator(Properties.Resources.KineticsModelSeparatorMultiFileConv);
        availableKineticsModelIds = GetAvailableKineticsModels(_kineticsModelsDSCIsoThermalSet, out modelNames);
        AddKineticsModelButtons(availableKineticsModelIds, modelNames);

        AddKineticsSeparator(Properties.Resources.KineticsModelSeparatorTGA);
        availableKineticsModelIds = GetAvailableKineticsModels(_kineticsModelsTGASet, out modelNames);
        AddKineticsModelButtons(availableKineticsModelIds, modelNames);

        Guid previousTypeId = selected is AnalysisModelGalleryButton ? (selected as AnalysisModelGalleryButton).ModelTypeId : Guid.Empty;
        int index = -1;
        // Scans from the end. index follows the earliest model button seen and stops at one with
        // the previous id. For [heading, heading, m1, heading, m2] with previous m2, index is 4;
        // when the previous id is gone, it ends at 2, the first model.
        for (int i = _kineticsModelCombo.Items.Count - 1; i >= 0; i--)
        {
            if (_kineticsModelCombo.Items[i] is AnalysisModelGalleryButton)
            {
                index = i;
                AnalysisModelGalleryButton btn = _kineticsModelCombo.Items[i] as AnalysisModelGalleryButton;
                if (btn.ModelTypeId == previousTypeId)
                {
                    break;
                }
            }
        }
        _kineticsModelCombo.SelectedItem = _kineticsModelCombo.Items[index];

        var combosize = new Size(GetLongestWidth(_kineticsModelCombo), 400);
        _kineticsModelCombo.DropDownSize = combosize;
    }

    /// <summary>
    /// Returns the given ids followed by the library models of each, with a name for every id at
    /// the same index. For originals [A, B], where A has [A1] and B has [B1, B2], the result is [A,
    /// B, A1, B1, B2].
    /// </summary>
    private List<Guid> GetAvailableKineticsModels(List<Guid> originalIds, out List<string> modelNames)
    {
        modelNames = new List<string>();
        var availableModelIds = new List<Guid>(originalIds);
        foreach (var originalModelId in originalIds)
        {
            availableModelIds.AddRange(AnalysisManager.Instance.GetLibraryModels(originalModelId));
        }
        foreach (var typeId in availableModelIds)
        {
            modelNames.Add(AnalysisManager.Instance.GetModelName(typeId));
        }
        return availableModelIds;
    }

    /// <summary>
    /// Uses the model's original type id, so library models map to the same command as the model
    /// they come from. Only the three set-type models have a command; any other model gives an
    /// empty string.
    /// </summary>
    private string GetSelectedKineticsTransformationCmd()
    {
        TAModel model = AnalysisManager.Instance.Create(SelectedKineticsModelId);
        Guid modelOriginalTypeId = model.ModelDefinition.OriginalTypeId;

        if (modelOriginalTypeId == AnalysisModels.Arrhenius)
            return "KineticsSetIsoKineticsSetTransformation";
        if (modelOriginalTypeId == AnalysisModels.ASTMKinetics)
            return "KineticsSetASTMKineticsTransformation";
        if (modelOriginalTypeId == AnalysisModels.FlynnWallKinetics)
            return "KineticsSetTGAKineticsIsoConvTransformation";
        return string.Empty;
    }

    /// <summary>
    /// Guid.Empty when the combo was not found, nothing is selected, or the selection is a heading
    /// label.
    /// </summary>
    public Guid SelectedKineticsModelId
    {
        get
        {
            Guid result = Guid.Empty;

            if (_kineticsModelCombo != null &&
                _kineticsModelCombo.SelectedItem != null)
            {
                AnalysisModelGalleryButton btn = _kineticsModelCombo.SelectedItem as AnalysisModelGalleryButton;

                if (btn != null)
                {
                    result = btn.ModelTypeId;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Headings are Labels rather than model buttons, so the selection and width code pass over
    /// them. Each heading gets a bold copy of the label's own font.
    /// </summary>
    private void AddKineticsSeparator(string name)
    {
        var separator = new Label()
        {
            Text = name,
            Stretch = true,
            Padding = new WidgetEdges(2, 2, 2, 2),
        };

        var boldFont = new Font(separator.Font, FontStyle.Bold);
        separator.Font = boldFont;

        _kineticsModelCombo.Items.Add(separator);
    }

    /// <summary>
    /// Names are indented four spaces so models sit under their heading. Ids that give no model are
    /// skipped.
    /// </summary>
    private void AddKineticsModelButtons(List<Guid> modelIds, List<string> modelNames)
    {
        for (int i = 0; i < modelIds.Count; i++)
        {
            TAModel model = AnalysisManager.Instance.Create(modelIds[i]);
            if (model != null)
            {
                var btn = CreateAnalysisModelButton("    " + modelNames[i], modelIds[i], model);

                _kineticsModelCombo.Items.Add(btn);
            }
        }
    }

    /// <summary>
    /// The minimum width comes from the analysis model combo even when the button goes into the
    /// kinetics combo. A tooltip is added only when the model has a description.
    /// </summary>
    private AnalysisModelGalleryButton CreateAnalysisModelButton(string modelName, Guid modelId, TAModel model)
    {
        var btn =
            new AnalysisModelGalleryButton(modelName)
            {
                ModelTypeId = modelId,
                MinimumSize = new Size(_analysisModelCombo.DisplaySize.Width - 5, 13),
                Padding = new WidgetEdges(2, 2, 2, 2)
            };
        if (!string.IsNullOrEmpty(model.Description))
        {
            btn.ToolTip = new SuperToolTip(model.Description, "", null, false);
        }
        return btn;
    }

    /// <summary>
    /// Handler of the user-models button added by UpdateAnalysisModelCombo; it toggles the
    /// application's user-defined models.
    /// </summary>
    private void btn_Activate(object sender, EventArgs e)
    {
        EuphylliaAppWrap.Instance.ToggleUserDefineAnalysisModels();
    }

    /// <summary>
    /// Helper method to return the longest item width in the specified combobox, so it matches longest item in the dropdown widget
    /// </summary>
    /// <param name="combobox">the combobox with items</param>
    private int GetLongestWidth(ComboBox combobox)
    {
        // Measures only model buttons, truncating each width to whole pixels, and returns the
        // larger of that and the combo's display width. For a longest text of 180.6 px, the result
        // is 180 when the display width is 150, and 150 when the longest text measures 120.
        int longestItemWidth = 0; 
        // Without a main form nothing is measured, and the display width is returned.
        var form = MainApp.App.MainForm;
        if (form != null)
        {
            using (Graphics g = form.CreateGraphics())
            {
                foreach (var item in combobox.Items)
                {
                    AnalysisModelGalleryButton galleryButton = item as AnalysisModelGalleryButton;
                    if (galleryButton != null)
                    {
                        float width = g.MeasureString(galleryButton.Text, galleryButton.Font).Width;
                        if (width > longestItemWidth)
                        {
                            longestItemWidth = (int)width;
                        }
                    }
                }
            }
        }

        return longestItemWidth > combobox.DisplaySize.Width ? longestItemWidth : combobox.DisplaySize.Width;
    }

    /// <summary>
    /// Rebuilds the layouts menu from the active view, keeping _graphPredefinedVariableIds
    /// index-aligned with the menu items, and restores _processChanges at the end.
    /// </summary>
    private void UpdateGraphPredefinedVariables()
    {
        bool processChanges = _processChanges;
        _processChanges = false;

        if (_activeView != null && _activeView.SupportsAnalysis)
        {
            // Each old item is disconnected from the main form before the menu is cleared, so the
            // form drops its link to the item before it is discarded.
            foreach (MenuItem mi in _graphPredefinedVariables.Items)
            {
                (EuphylliaAppWrap.Instance.MainForm as EuphylliaMainForm).DisconnectExternalMenu(mi);
            }

            _graphPredefinedVariables.Items.Clear();
            // The ids and names come back index-aligned, and the new menu items are created in
            // that same order.
            _graphPredefinedVariableIds = _activeView.GetAvailableGraphLayouts(out List<string> names);

            for (int i = 0, count = _graphPredefinedVariableIds.Count; i < count; i++)
            {
                // All items share one Tag, so only an item's position tells which layout id it
                // stands for.
                MenuItem mi = new MenuItem(names[i]) { Tag = "GraphPredefinedVariables" };
                _graphPredefinedVariables.Items.Add(mi);
                (EuphylliaAppWrap.Instance.MainForm as EuphylliaMainForm).ConnectExternalMenu(mi);
            }
        }
        else
        {
            // Without a supported view, this branch empties the layouts menu and the analysis
            // model combo.
            foreach (MenuItem mi in _graphPredefinedVariables.Items)
            {
                (EuphylliaAppWrap.Instance.MainForm as EuphylliaMainForm).DisconnectExternalMenu(mi);
            }

            _graphPredefinedVariables.Items.Clear();
            _graphPredefinedVariableIds = new List<Guid>();
            _analysisModelCombo.SelectedItem = null;
            _analysisModelCombo.Items.Clear();
        }

        _processChanges = processChanges;
    }

    /// <summary>
    /// Runs its body once. Every control is looked up by its ribbon tag, and a missing control
    /// leaves its field null.
    /// </summary>
    private void CheckInitialized()
    {
        if (!_initialized)
        {
            _analysisModelCombo = FindRibbonControl("AnalysisModel") as ComboBox;

            _kineticsModelCombo = FindRibbonControl("KineticsModel") as ComboBox;
            // The kinetics combo is filled right after it is found, before any view is set.
            UpdateKineticsModelCombo();

            Button button = FindRibbonControl("GraphPredefinedVariables") as Button;

            if (button != null)
            {
                // The layouts menu is the first child of the button's popup widget.
                _graphPredefinedVariables = ((button as Button).PopupWidget as ParentWidgetBase).Items[0] as Menu;
            }

            _derivativeAdjustCheckBox = FindRibbonControl("GraphDerivativeAdjustMode") as CheckBox;
            _analysisDatabaseAppendOnlyCheckBox = FindRibbonControl("AnalysisDatabaseAppendOnly") as CheckBox;
            _analysisDatabaseMirrorCheckBox = FindRibbonControl("AnalysisDatabaseMirror") as CheckBox;
            _analysisDatabaseCombo = FindRibbonControl("AnalysisDatabase") as ComboBox;
            if (_analysisDatabaseCombo != null)
            {
                // The drop-down is made twice as wide as the combo, keeping its height.
                var size = new Size(_analysisDatabaseCombo.DisplaySize.Width * 2, _analysisDatabaseCombo.DropDownSize.Height);
                _analysisDatabaseCombo.DropDownSize = size;

                if (_analysisDatabaseCombo.Items.Count == 0)
                {
                    // An empty database combo gets a no-database entry with Guid.Empty as its id
                    // and a null tag.
                    CreateAndAddDatabaseComboButton(Properties.Resources.AnalysisNoDatabase, null, Guid.Empty);
                    // Cleared again because CreateAndAddDatabaseComboButton leaves _processChanges
                    // true, so the first selection is made with it off.
                    _processChanges = false;
                    _analysisDatabaseCombo.SelectedItem = _analysisDatabaseCombo.Items[0];
                    _processChanges = true;
                }
            }

            var options = AnalysisOptions.Instance;
            _derivativeAdjustCheckBox.Checked = options.AdjustDerivative;

            _ls1ModeComboBox = FindRibbonControl("LS1ModeSelect") as ComboBox;
            // The order of these seven items must match the numeric order of the LS1 modes, since
            // a mode value indexes them.
            AddComboItem(_ls1ModeComboBox, "ASTM D638", "LS1_ASTM638");
            AddComboItem(_ls1ModeComboBox, "ASTM E8", "LS1_ASTME8");
            AddComboItem(_ls1ModeComboBox, "ISO 527", "LS1_ISO527");
            AddComboItem(_ls1ModeComboBox, "ISO 37", "LS1_ISO37");
            AddComboItem(_ls1ModeComboBox, "ASTM D790", "LS1_ASTMD790");
            AddComboItem(_ls1ModeComboBox, "Custom 1", "LS1_CUSTOM1");
            AddComboItem(_ls1ModeComboBox, "Custom 2", "LS1_CUSTOM2");
            _ls1ModeComboBox.SelectedItem = _ls1ModeComboBox.Items[(int)AnalysisOptions.Instance.MonotonicAuto.DefaultMode];

            _initialized = true;
        }
    }

    /// <summary>
    /// Plain gallery buttons carrying the given tag, sized to the combo's display width less 5.
    /// </summary>
    private static void AddComboItem(ComboBox comboBox, string text, string tag)
    {
        comboBox.Items.Add(
            new GalleryButton(text) {
                Tag = tag,
                MinimumSize = new Size(comboBox.DisplaySize.Width - 5, 13),
                Padding = new WidgetEdges(2, 2, 2, 2) });
    }
    
    /// <summary>
    /// Leaves _processChanges true at the end, whatever it was before the call.
    /// </summary>
    private void CreateAndAddDatabaseComboButton(string buttonText, string buttonTag, Guid buttonId)
    {
        _processChanges = false;

        // Names longer than 35 characters are cut to 32 and given "...", so a 40-character name
        // becomes 35 characters.
        if (buttonText.Length > 35)
        {
            buttonText = buttonText.Substring(0, 32) + "...";
        }

        AnalysisModelGalleryButton btn =
            new AnalysisModelGalleryButton(buttonText)
            {
                Tag = buttonTag,
                ModelTypeId = buttonId,
                Padding = new WidgetEdges(2, 2, 2, 2),
                MinimumSize = new Size(_analysisDatabaseCombo.DropDownSize.Width - 5, 23)
            };

        _analysisDatabaseCombo.Items.Add(btn);
        _processChanges = true;
    }

    /// <summary>
    /// Add the active View selection label to the status bar.
    /// </summary>
    public void AddStatusBarItems()
    {
        // The label is created only once; later calls do nothing.
        if (ViewSelectionStatusbarItem == null)
        {
            if (EuphylliaAppWrap.Instance is IStatusBarHost host && ViewSelectionStatusbarItem == null)
            {
                ViewSelectionStatusbarItem = new ViewSelectionStatusbarLabel(host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);
                ViewSelectionStatusbarItem.Add(StatusBarPosition.Middle);
            }
        }
    }

    public void ActiveViewSelectionTextChanged(IViewSelectionText view)
    {
        if (ViewSelectionStatusbarItem != null)
        {
            // A null view clears the text.
            ViewSelectionStatusbarItem.StatusItemText = view != null ? view.SelectionText : string.Empty;
        }
    }

    /// <summary>
    /// Clearing the database id to Guid.Empty unlinks the view; without an active view nothing
    /// changes.
    /// </summary>
    private void UnlinkFromDatabase()
    {
        if (_activeView != null)
        {
            _activeView.AnalysisDatabaseId = Guid.Empty;
        }
    }

    private void LinkToDatabase(Guid databaseId)
    {
        if (_activeView != null)
        {
            _activeView.AnalysisDatabaseId = databaseId;
        }
    }

    /// <summary>
    /// Creates a blank analysis results document and links the active view to it. The active
    /// document and view are saved first and restored afterwards, since creating the document can
    /// change them.
    /// </summary>
    private void CreateNewDatabase()
    {
        IAppDoc current = EuphylliaAppWrap.Instance.ActiveDoc;
        IAnalyseableView activeView = _activeView;

        var doc = EuphylliaAppWrap.Instance.ResultsManager.Create(ResultsDocType.Analysis, ResultsDocCreationType.Blank) as ResultsDoc;
        if (doc != null)
        {
            // Uses the saved view, since creation can clear the field.
            activeView.AnalysisDatabaseId = doc.Id;
        }

        // _activeView is set back after the document switch, even if the switch changed it.
        EuphylliaAppWrap.Instance.ActiveDoc = current;
        _activeView = activeView;
    }

    /// <summary>
    /// Gets the results file associated with the specified view. This method will take into
    /// account situations where a results file was saved with a new id and existing views reference
    /// the old id.
    /// </summary>
    private ResultsDoc GetViewDatabase(IAnalyseableView view)
    {
        ResultsDoc results = null;

        if (view != null)
        {
            Guid id = view.AnalysisDatabaseId;

            // Guid.Empty means the view has no database, so there is nothing to look up.
            if (id != Guid.Empty)
            {
                results = EuphylliaAppWrap.Instance.ResultsManager.Find(id) as ResultsDoc;

                // Now check whether this was a save as situation where we might need to
                // link to a new id, chasing that until we find it or there isn't anymore
                if (results == null)
                {
                    bool foundChange = false;
                    bool done;

                    // Follows the renames until the id has no further entry. With A→B and B→C
                    // registered, a view holding A ends on C.
                    do
                    {
                        done = true;
                        if (_analysisDocIdChanges != null && _analysisDocIdChanges.ContainsKey(id))
                        {
                            foundChange = true;
                            done = false;
                            id = _analysisDocIdChanges[id];
                        }
                    } while (!done);

                    if (foundChange)
                    {
                        results = EuphylliaAppWrap.Instance.ResultsManager.Find(id) as ResultsDoc;
                        // The view is relinked to the last id of the chain, so later calls find it
                        // directly.
                        view.AnalysisDatabaseId = id;
                    }
                }

                if (results == null)
                {
                    // A link that still resolves to nothing is cleared.
                    view.AnalysisDatabaseId = Guid.Empty;
                }
            }
        }

        return results;
    }

    /// <summary>
    /// Returns null when the application is not a ribbon host.
    /// </summary>
    private WidgetBase FindRibbonControl(string tag)
    {
        var host = MainApp.App as IRibbonHost;

        return host != null ? SandRibbonUtilities.FindControl(host.Ribbon as Divelements.SandRibbon.Ribbon, tag) : null;
    }

    /// <summary>
    /// Builds an analysis results document from the selected documents, adding every finished
    /// analysis model found in the analysis settings of their graph views.
    /// </summary>
    private void CreateAnalysisDatabaseFromResults()
    {
        if (MainApp.App is IDocViewApp)
        {
            IDocumentManager docMgr = (MainApp.App as IDocViewApp).DocumentManager;

            if (docMgr != null)
            {
                // The selection is read before the new document is created, so it holds what was
                // selected when the command started.
                List<IAppDoc> selected = docMgr.GetSelectedDocuments();
                IResultsDoc toUse = docMgr.Create(ResultsDocType.Analysis, ResultsDocCreationType.FromAppDocs) as IResultsDoc;

                if (toUse != null)
                {
                    // All additions are made inside one transaction on the new document.
                    using (Transaction t = Transaction.On(toUse))
                    {
                        foreach (var doc in selected)
                        {
                            if (doc is IAnalysisDoc)
                            {
                                var views = (doc as IViewableDoc).GetViewsOfType((ushort)AppViewType.Graph);

                                foreach (var stgs in views)
                                {
                                    if (stgs is IAnalysisAppViewSettings)
                                    {
                                        var modelIds = (stgs as IAnalysisAppViewSettings).ModelIds;

                                        foreach (var modelId in modelIds)
                                        {
                                            TAModel model = (doc as IAnalysisDoc).GetAnalysis(modelId);

                                            // Only models whose state is Finished are added; the
                                            // true argument is passed straight to
                                            // AddToAnalysisZone.
                                            if (model != null && model.State == AnalysisStepState.Finished)
                                            {
                                                model.AddToAnalysisZone((toUse as IResults).Results, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registering the same old id twice throws, since Dictionary.Add rejects duplicate keys.
    /// </summary>
    public void RegisterAnalysisDocId(Guid oldId, Guid newId)
    {
        if (_analysisDocIdChanges == null)
        {
            _analysisDocIdChanges = new Dictionary<Guid, Guid>();
        }

        _analysisDocIdChanges.Add(oldId, newId);
    }

    /// <summary>
    /// Check to see if the Kinetics tab is selected/active
    /// </summary>
    public bool KineticsTabSelected()
    {
        // Returns false when the application has no SandRibbon ribbon or no tab is selected.
        if (MainApp.App is IRibbonHost && (MainApp.App as IRibbonHost).Ribbon is Divelements.SandRibbon.Ribbon)
        {
            RibbonTab tab = ((MainApp.App as IRibbonHost).Ribbon as Divelements.SandRibbon.Ribbon).SelectedTab as RibbonTab;
            if (tab == null) return false;
            // The Kinetics tab is recognised by its Tag, not by its text.
            return (string)tab.Tag == "KineticsChunkFunctions";
        }
        return false;
    }
}
