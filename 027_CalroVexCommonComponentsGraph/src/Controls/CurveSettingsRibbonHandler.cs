using CalroVex.Common.Graph;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// Handler of menu command copied and extended for CurveSettings
    /// </summary>
    internal class CurveSettingsRibbonHandler
    {
        private MainGraph _mainGraph;

        #region Constructors and destructors
        public CurveSettingsRibbonHandler(MainGraph mainGraph, CurvesDisplaySettings curvesSettings)
        {
            _mainGraph = mainGraph;
            CurvesSettings = curvesSettings;
        }

        #endregion //Constructors and destructors
        #region Properties and Fields

        private CurvesDisplaySettings CurvesSettings { get; set; }
        /// <summary>
        /// Set only by CacheActiveCurve. Null unless the first selected item is a curve selection
        /// whose curve is defined.
        /// </summary>
        private GraphCurveSelection ActiveCurve { get; set; }
        #endregion //Properties and Fields
        #region Methods


        #region Methods triggered by Ribbon

        /// <summary>
        /// Checked for menus that we understand, to see if they are previewable RIGHT NOW
        /// </summary>
        public bool IsCommandPreviewable(string command)
        {
            // No command is ever previewable through this handler.
            return false;
        }

        /// <summary>
        /// Checked for menus that we understand, to see if they should be enabled
        /// </summary>
        public virtual bool TweakMenuItem(MenuItemWrapper mi)
        {
            // Returns false when no defined curve is selected, so the item stays unclaimed.
            if (ActiveCurve != null && ActiveCurve.TweakMenuItem(mi))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles Menu commands that we understand
        /// </summary>
        public virtual bool HandleCommand(MenuItemWrapper mi)
        {
            switch (mi.MenuCmd)
            {
                // Handled whether or not a curve is selected, since the form takes the whole
                // display settings and graph.
                case "GraphCurveChangeFormat":
                    ShowChangeCurveFormatForm();
                    return true;

                default:
                    if (ActiveCurve != null)
                        return ActiveCurve.HandleCommand(mi, _mainGraph.Selection);
                    break;
            }
            return false;
        }

        private void ShowChangeCurveFormatForm()
        {
            using (DialogWrapper<ChangeCurveFormatForm> changeCurveForm = DialogWrapper.CreateFromForm(
                new ChangeCurveFormatForm(CurvesSettings, _mainGraph)))
            {
                // Paired with OnModalFormClosed in the finally block, so the graph is told the
                // form closed even if ShowDialog throws.
                _mainGraph.OnModalFormShown();
                try
                {
                    changeCurveForm.ShowDialog(_mainGraph.ParentControl, () =>
                            ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Graph_ModalDialogDefaultResultProvider>().CommonComponents_Graph_Controls_CurveSettingsRibbonHandler_PromptChangeCurveFormatForm()
                            );
                }
                finally
                {
                    _mainGraph.OnModalFormClosed();
                }
            }
        }

        /// <summary>
        /// Indicates that a color has been picked, and asks if it applies to us
        /// </summary>
        /// <param name="mi">The Menu Item that represents the selection (From a previous cll to invoke)</param>
        /// <param name="color">The color selected</param>
        /// <returns>TRUE if you're able to handle this menu so that processing stops.</returns>
        public bool ColorPicked(MenuItemWrapper mi, Color color)
        {
            if (ActiveCurve != null)
                return ActiveCurve.ColorPicked(mi, color, _mainGraph.Selection);
            return false;
        }

        private void CacheActiveCurve()
        {
            // Cleared first so a previous curve never survives a selection change. A null or empty
            // selection leaves it null.
            ActiveCurve = null;
            if (_mainGraph.Selection != null && _mainGraph.Selection.Count > 0)
            {
                // Only the first selected item counts. If it is not a curve selection, there is no
                // active curve even when later items are.
                ActiveCurve = _mainGraph.Selection[0] as GraphCurveSelection;
                if (ActiveCurve != null)
                {
                    // A curve that is not defined is dropped. A defined one is flagged as the
                    // selected curve.
                    if (ActiveCurve.Curve.IsDefined)
                        ActiveCurve.IsSelectedCurve = true;
                    else
                        ActiveCurve = null;
                }
            }
        }

        internal void OnSelectionChanged()
        {
            CacheActiveCurve();
        }

        internal void Disconnect()
        {
            // After this, command and colour calls that reach the active curve would read a null
            // graph, so they must not run once disconnected.
            _mainGraph = null;
            CurvesSettings = null;
        }

        #endregion

        #endregion
    }
}
