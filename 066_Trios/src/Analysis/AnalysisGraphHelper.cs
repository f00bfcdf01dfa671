/*
 * Runs manual analysis on a graph tab. It registers an analysis model's special curve and colour
 * on the graph, and opens one settings window, full or mini, for a model. On cancel it can put the
 * model back to the restore point taken when the settings were opened. The four settings window
 * fields are static, so every tab shares them. ShowSettings must run with a model before
 * RestoreOnCancel, because it sets _model and creates the restore point.
 * FirstFreeSpecialCurveIndex picks the lowest special-curve slot not used by a curve on the graph.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Trios.DocTabs;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Common.Analysis.Properties;

namespace Trios.Analysis
{
    public class AnalysisGraphHelper : AnalysisGraphHelperBase
    {
        /// <summary>
        /// Set only by Initialize and null until then; exposed read-only through
        /// AnalysisViewSettings.
        /// </summary>
        AnalysisViewSettings _analysisViewSettings;
        private bool _supportsAnalysis;

        #region Settings Window
        /// <summary>
        /// Static, so one set of windows serves every tab; the four fields are created on first use
        /// in ShowSettings and reused afterwards.
        /// </summary>
        private static TARoundedForm _settingsWindow;
        private static AnalysisSettingsContent2 _settingsWindowContent;
        private static TARoundedForm _settingsMiniWindow;
        private static AnalysisSettingsMiniWindow _settingsMiniWindowContent;
        #endregion

        /// <summary>
        /// Number of special-curve slots scanned by FirstFreeSpecialCurveIndex; curve names parsing
        /// to a number outside 0..19 are ignored there.
        /// </summary>
        const int SpecialCurveSettingsCount = 20;

        #region Construction
        public AnalysisGraphHelper(GraphTab tab)
            : base(tab)
        { }
        #endregion

        #region Click On Analysis Curve detection
        /// <summary>
        /// Flags when the graph control was clicked on the analysis line.
        /// Should be set to false at the end of the mouse left button down event
        /// after it has been referenced for relevant logic.
        /// </summary>
        public bool ClickedOnCurveIsAnalysis { get; set; }
        #endregion

        #region Analysis
        /// <summary>
        /// Intended for code that is directly pulling curves to the graph without using doc.OpenZone,
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string SetSpecialCurveSettings(AnalysisModel model)
        {
            // The index is written with the invariant culture, so slot 3 becomes "3", the same
            // text FirstFreeSpecialCurveIndex parses back from curve names; the string is returned
            // even when the tab has no graph.
            string specialCurveIndex = model.Appearance.GraphSpecialCurveIndex.ToString(CultureInfo.InvariantCulture);
            if (Tab.Graph != null)
            {
                
                // The entry is added only once, named for example "Analysis 3"; later calls only
                // refresh its colour from the model, so repeated calls never duplicate entries.
                if (!Tab.Graph.CurvesDisplaySettings.SpecialCurves.Contains(specialCurveIndex))
                    Tab.Graph.CurvesDisplaySettings.SpecialCurves.Add(specialCurveIndex,
                        "Analysis " + specialCurveIndex,
                        model.Appearance.LinesColor);
                else
                    Tab.Graph.CurvesDisplaySettings.SpecialCurves.Find(specialCurveIndex).Color = model.Appearance.LinesColor;
            }
            return specialCurveIndex;
        }
        #endregion

        #region Properties

        public bool SettingsDisplayed
        {
            get
            {
                // True only when all four window objects exist and at least one of the two windows
                // is visible; before the first ShowSettings it is false.
                return (
                    _settingsWindow != null && _settingsWindowContent != null &&
                    _settingsMiniWindow != null && _settingsMiniWindowContent != null &&
                    (_settingsWindow.Visible || _settingsMiniWindow.Visible)
                    );
            }
        }
        public bool RevertOnCancel
        {
            get
            {
                return _revertOnCancel;
            }
        }
        public AnalysisViewSettings AnalysisViewSettings
        {
            get
            {
                return _analysisViewSettings;
            }
        }
        public bool SupportsAnalysis
        {
            get
            {
                return _supportsAnalysis;
            }
            set
            {
                // Compared before assigning so AnalysisUIManager is told only on a real change:
                // setting true twice notifies once.
                bool different = _supportsAnalysis != value;
                _supportsAnalysis = value;
                if (different)
                    AnalysisUIManager.Instance.ViewSupportsAnalysisChanged(Tab);
            }
        }
        #endregion

        #region Initialization
        public void Initialize(AnalysisViewSettings settings)
        {
            // The settings object is checked for null before it is stored.
            CheckParameter.ForNull(settings, null);
            _analysisViewSettings = settings;
        }
        #endregion
        #region Manual Analysis
        /// <summary>
        /// Model being edited through the settings windows; RestoreOnCancel reverts this one.
        /// </summary>
        AnalysisModel _model = null;

        /// <summary>
        /// Windows and contents are created on first use and their contents reattached on every
        /// call. With a null model nothing is shown, and _model and _revertOnCancel are left
        /// unchanged. Otherwise the restore point is taken before edit mode starts, so a cancel
        /// returns the model to its state at opening.
        /// </summary>
        public void ShowSettings(bool revertOnCancel, bool startWithMini, int preferredInitialTab, AnalysisModel model)
        {
            if (_settingsWindow == null)
                _settingsWindow = new TARoundedForm();
            if (_settingsWindowContent == null)
                _settingsWindowContent = new AnalysisSettingsContent2();
            if (_settingsMiniWindow == null)
                _settingsMiniWindow = new TARoundedForm { SizeWindowToTitle = true };
            if (_settingsMiniWindowContent == null)
                _settingsMiniWindowContent = new AnalysisSettingsMiniWindow();

            _settingsWindow.Content = _settingsWindowContent;
            _settingsMiniWindow.Content = _settingsMiniWindowContent;
            _model = model;
            if (_model != null)
            {
                _model.CreateRestorePoint();
                GraphAnalysisEditModeOn(_model, true);
                _revertOnCancel = revertOnCancel;
                _settingsWindowContent.SetModel(Tab, _model.Id, preferredInitialTab);
                _settingsMiniWindowContent.SetModel(Tab, _model.Id, _settingsWindow);
                if (startWithMini)
                {
                    // The mini window is placed at the screen position of the last click on the
                    // graph; its location is set after Show.
                    Point windowLoc = Tab.PointToScreen(Tab.Graph.MouseClickPoint);
                    _settingsMiniWindow.Show(MainApp.App.MainForm);
                    _settingsMiniWindow.Location = windowLoc;
                }
                else
                {
                    _settingsWindow.Show(MainApp.App.MainForm);
                }
            }
        }
        /// <summary>
        /// Does nothing if settings were never shown; only _settingsWindow is checked because
        /// ShowSettings creates all four objects together.
        /// </summary>
        public void HideSettings()
        {
            if (_settingsWindow != null)
            {
                _settingsWindow.Hide();
                _settingsWindowContent.ClearModel();
                _settingsMiniWindow.Hide();
                _settingsMiniWindowContent.ClearModel();
                GraphAnalysisEditModeOff();
            }
        }
        public void RestoreOnCancel()
        {
            IGraphLock l = null;
            try
            {
                // The graph is locked while the model reverts; if no lock is returned nothing is
                // reverted, but the finally block still clears the cursor flag and passes the null
                // lock to UnlockGraph.
                l = Tab.Graph.LockGraph(GraphSuspendRedraw.None);
                if (l != null)
                {
                    _model.RevertToRestorePoint();
                    // While the tab is told that each limit parameter changed, cursor moves caused
                    // by that replay are kept from being passed back to the reverted model.
                    this.Tab.PreventInformingModelOfCursorMovement = true;
                    for (int i = 0; i < _model.LimitParameters.Count; i++)
                    {
                        Tab.model_ParameterChanged(_model,
                            new AnalysisModelParameterChangedEventArgs(AnalysisParameterType.Limit, i));
                    }
                }
            }
            finally
            {
                Tab.PreventInformingModelOfCursorMovement = false;
                Tab.Graph.UnlockGraph(l);
            }
        }
        #endregion

        /// <summary>
        /// A slot counts as occupied when a special curve's name parses as an integer from 0 to 19.
        /// For example, curves named "0", "1" and "3" leave slot 2 as the result. If all 20 slots
        /// are taken it returns 0, the same as when slot 0 is free.
        /// </summary>
        public int FirstFreeSpecialCurveIndex
        {
            get
            {
                bool[] occupied = new bool[SpecialCurveSettingsCount];
                for (int i = Tab.Graph.Curves.Count - 1; i >= 0; i--)
                {
                    if (Tab.Graph.Curves[i].IsSpecialCurve)
                    {
                        int index;
                        if (Int32.TryParse(Tab.Graph.Curves[i].SpecialCurveName, out index))
                        {
                            if (index >= 0 && index < SpecialCurveSettingsCount)
                                occupied[index] = true;
                        }
                    }
                }
                int free = -1;
                // The loop stops at the first free slot, so the lowest free index wins.
                for (int i = 0; i < SpecialCurveSettingsCount && free==-1; i++)
                {
                    if (!occupied[i])
                        free = i;
                }
                return free == -1 ? 0 : free;

            }
        }
    }
}
