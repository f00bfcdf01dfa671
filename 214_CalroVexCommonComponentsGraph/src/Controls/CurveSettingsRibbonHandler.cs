using System.Drawing;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// A specialized <see cref="RibbonHandler"/> that handles the curve-specific options that
    /// show up prominently on the ribbon in curve mode such as: font size and gallery for changing font, line width, color,
    /// fill color, line style buttons, etc.
    /// </summary>
    internal class CurveSettingsRibbonHandler
    {
        #region Public methods

        /// <summary>
        /// Creates a new visual handler with the given drawing surface and its related graph.
        /// </summary>
        /// <param name="mainGraph">The main graph the handler should use.</param>
        /// <param name="curvesSettings">A reference to objectt holding all curve settings.</param>
        public CurveSettingsRibbonHandler(MainGraph mainGraph, CurvesDisplaySettings curvesSettings)
        {
            _mainGraph = mainGraph;
            CurvesSettings = curvesSettings;
        }        

        /// <summary>
        /// Returns whether the given command needs a Preview event handled
        /// </summary>
        public bool IsCommandPreviewable(string command)
        {
            return false;
        }

        /// <summary>
        /// Adjusts the given menu item dynamically according to the tools selected
        /// and the user's changes in settings within the ribbon.
        /// </summary>
        /// <param name="mi">The menu item to adjust</param>
        /// <returns>True, if it was handled</returns>
        public virtual bool TweakMenuItem(MenuItemWrapper mi)
        {
            // With no active curve, nothing is tweaked and false is returned, so the caller keeps
            // its own state for the item.
            return ActiveCurve != null && ActiveCurve.TweakMenuItem(mi);
        }

        /// <summary>
        /// Handles the actual command processing after the setting has been changed in the ribbon
        /// </summary>
        /// <param name="mi">The menu item with the new setting</param>
        /// <returns>True, if the command was handled</returns>
        public virtual bool HandleCommand(MenuItemWrapper mi)
        {
            var handled = true;
            // Only the format dialog is handled here; every other command goes to the active
            // curve, and without one it counts as unhandled.
            switch (mi.MenuCmd)
            {
                case "GraphCurveChangeFormat":
                    ShowChangeCurveFormatForm();
                    break;
                default:
                    // Applies the command to the whole current selection, not just to the cached
                    // first curve.
                    handled = ActiveCurve != null && ActiveCurve.HandleCommand(mi, _mainGraph.Selection);
                    break;
            }
            return handled;
        }

        /// <summary>
        /// Processes the color chosen in color picker
        /// </summary>
        /// <param name="mi">The menu item representing chosen color setting</param>
        /// <param name="color">Color chosen</param>
        /// <returns>Whether command was handled</returns>
        public bool ColorPicked(MenuItemWrapper mi, Color color)
        {
            // Without a defined, selected curve the colour is dropped and false is returned.
            if (ActiveCurve != null)
            {
                return ActiveCurve.ColorPicked(mi, color, _mainGraph.Selection);
            }
            return false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Shows the change curve format form.
        /// </summary>
        private void ShowChangeCurveFormatForm()
        {
            using (ChangeCurveFormatForm ccff = new ChangeCurveFormatForm(CurvesSettings, _mainGraph))
            {
                // The graph is told about the modal form before it opens, and the finally block
                // reports it closed even if ShowDialog throws, so the two calls always pair up.
                _mainGraph.OnModalFormShown();
                try
                {
                    // Owned by the graph's parent control, so the dialog stays above that window.
                    ccff.ShowDialog(_mainGraph.ParentControl);
                }
                finally
                {
                    _mainGraph.OnModalFormClosed();
                }
            }
        }

        /// <summary>
        /// Updates the <see cref="ActiveCurve"/>.
        /// </summary>
        private void CacheActiveCurve()
        {
            // Cleared first so that an empty, null or non-curve selection leaves no stale curve
            // from an earlier selection.
            ActiveCurve = null;
            if (_mainGraph.Selection != null && _mainGraph.Selection.Count > 0)
            {
                // Only the first selected item counts; if it is not a curve selection, nothing
                // further in the list is considered.
                ActiveCurve = _mainGraph.Selection[0] as GraphCurveSelection;
                if (ActiveCurve != null)
                {
                    if (ActiveCurve.Curve.IsDefined)
                    {
                        ActiveCurve.IsSelectedCurve = true;
                    }
                    else
                    {
                        // A curve that is not defined is not treated as active, so the ribbon
                        // commands fall through as unhandled.
                        ActiveCurve = null;
                    }
                }
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Handles the selection changed event from the main graph.
        /// </summary>
        internal void OnSelectionChanged()
        {
            // Must run on every selection change, since ActiveCurve is only refreshed here.
            CacheActiveCurve();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Releases the bind to the main graph, helping in garbage collection.
        /// </summary>
        internal void Disconnect()
        {
            // After this, any command or colour call that reaches the graph would dereference
            // null, so the ribbon must stop routing to this handler.
            _mainGraph = null;
            CurvesSettings = null;
        }

        #endregion

        #region Private properties

        private MainGraph _mainGraph;

        private CurvesDisplaySettings CurvesSettings { get; set; }

        /// <summary>
        /// Gets the curve whose appearance the ribbon should reflect and that is used to manipulate
        /// the settings displayed in the ribbon.
        /// </summary>
        private GraphCurveSelection ActiveCurve { get; set; }

        #endregion
    }
}
