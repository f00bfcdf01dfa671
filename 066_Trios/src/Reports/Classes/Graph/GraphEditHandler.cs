using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using Trios.Properties;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;

namespace Trios.Reports.Classes.Graph
{
    /// <summary>
    /// Edits a report graph in place by moving its control into a borderless top-level window
    /// placed over the report, then restores it when focus is lost.
    /// </summary>
    internal class GraphEditHandler<TEnum, TObjectPositions, TObjectPositionsLoadContext>
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where TObjectPositions : IWritable, ILegacyObjectPositionsDeserializer<TObjectPositionsLoadContext>, new()
    {
        #region Properties

        private ITwinGraphAdapter2<TEnum, TObjectPositions, TObjectPositionsLoadContext> TwinGraphAdapter { get; set; }

        private IGraphEditRequestArgs<TEnum> RequestArgs { get; set; }

        private ElteVan Graph { get; set; }

        private ContextMenuStrip ContextMenuSelected { get; set; }

        private ContextMenuStrip ContextMenuAll { get; set; }

        private float RestoreDisplayRatio { get; set; }

        public bool ActiveGraphEditing { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The request is disabled for the whole edit and enabled again in the lost-focus
        /// cleanup, or right away if the edit cannot be started.
        /// </summary>
        public void Show(IGraphEditRequestArgs<TEnum> requestArgs)
        {
            RequestArgs = requestArgs ?? throw new ArgumentNullException();

            // Return if block is null to avoid any popup dialog
            if (RequestArgs.GraphBlock == null) return;

            RequestArgs.Enabled = false;

            TwinGraphAdapter = (ITwinGraphAdapter2<TEnum, TObjectPositions, TObjectPositionsLoadContext>)RequestArgs.GraphBlock.Source;
            // Both casts throw outside the try block when the block source or its graph control is
            // of an unexpected type.
            Graph = (ElteVan)TwinGraphAdapter.EvilTwin;

            Form FormWrapper = null;

            try
            {
                CreateContextMenus();

                TwinGraphAdapter.StartEdit();

                ConnectEvents();

                FormWrapper = new Form();

                Graph.LostFocus += new EventHandler(Graph_LostFocus);

                // Leech off of ReportViewer Window

                FormWrapper.StartPosition = FormStartPosition.Manual;
                FormWrapper.FormBorderStyle = FormBorderStyle.None;
                FormWrapper.MinimizeBox = false;
                FormWrapper.MaximizeBox = false;
                FormWrapper.ShowIcon = false;
                FormWrapper.ControlBox = false;
                FormWrapper.TopLevel = true;
                FormWrapper.ShowInTaskbar = false;

                Rectangle? newBounds;

                using (var gfx = FormWrapper.CreateGraphics())
                {
                    newBounds = Transform(RequestArgs, gfx);
                }
                
                //Try to display the graph editor based upon a matrix computation.
                // TransForm can fail when trying to compute something.
                if (newBounds == null)
                {
                    AbortEdit(FormWrapper);
                    return;
                }
                // The window stays at its default size until this point, so the measured graphics
                // only provide the DPI used by Transform.
                FormWrapper.Location = newBounds.Value.Location;
                FormWrapper.ClientSize = newBounds.Value.Size;

                var oldHeight = Graph.Height;
                //Preserve the width - height has to conform to the ratios in the report file.
                Graph.Width = FormWrapper.ClientSize.Width;
                Graph.Height = FormWrapper.ClientSize.Height;

                RestoreDisplayRatio = Graph.DisplayRatio;

                //Derive the true ratio of the height of the graph to what was allocated.
                var derivedRatio = (float)Graph.Height / (float)oldHeight;

                //Nix anything after 5 - 2.5%.
                var flooredRatio = (float)Math.Floor((derivedRatio / 0.05f)) * 0.05f;

                //Do some basic math to find out if we need to go down another 5%.
                //Remember, most of the ratio will be 5%.  Only a few will be larger 
                //that need to be corrected.
                if ((derivedRatio - flooredRatio) < 0.025)
                {
                    // For example, 1.21 floors to 1.20 with a remainder of 0.01, so the ratio
                    // drops to 1.15.
                    flooredRatio = flooredRatio - 0.05f;
                }

                //Display ratio can be zero when fresh out of the factory.  
                //It can also be zero when previously allocated then saved to file.
                //We test for valid values before using any given value.  Zero will not work.
                if (RestoreDisplayRatio.IsZeroish())
                {
                    Graph.DisplayRatio = flooredRatio;
                }
                else
                {
                    Graph.DisplayRatio *= flooredRatio;
                }

                // The editing flag is set before the control moves into the window, so ribbon font
                // commands find an active edit.
                ActiveGraphEditing = true;

                FormWrapper.Controls.Add(Graph);

                InitializeCascade();

                FormWrapper.Show(RequestArgs.TopLevelControl as Control);

                EuphylliaAppWrap.Instance.ShowRibbonContext("REPORTGRAPH");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Exception in graph edit show " + ex);
                AbortEdit(FormWrapper);
            }
        }

        private void AbortEdit(Form formWrapper)
        {
            Graph.LostFocus -= Graph_LostFocus;
            DisconnectEvents();
            if (ActiveGraphEditing)
                Graph.DisplayRatio = RestoreDisplayRatio;
            TwinGraphAdapter.EndEdit();
            if (formWrapper != null)
            {
                formWrapper.Controls.Remove(Graph);
                formWrapper.Dispose();
            }
            ContextMenuSelected?.Dispose();
            ContextMenuAll?.Dispose();
            RequestArgs.Enabled = true;
            ActiveGraphEditing = false;
        }

        private void CreateContextMenus()
        {
            // Context menu dependent on selection
            ContextMenuSelected = new ContextMenuStrip();
            ContextMenuSelected.Items.Add(Resources.ReportGraphFontLarger, null, OnFontLarger);
            ContextMenuSelected.Items.Add(Resources.ReportGraphFontSmaller, null, OnFontSmaller);
            ContextMenuSelected.Items.Add(Resources.ReportGraphFontLargerAll, null, OnFontLargerAll);
            ContextMenuSelected.Items.Add(Resources.ReportGraphFontSmallerAll, null, OnFontSmallerAll);
            
            // General context Menu
            ContextMenuAll = new ContextMenuStrip();
            ContextMenuAll.Items.Add(Resources.ReportGraphFontLargerAll, null, OnFontLargerAll);
            ContextMenuAll.Items.Add(Resources.ReportGraphFontSmallerAll, null, OnFontSmallerAll);
        }

        //Use as much of the information as we can before having to resort to the GraphEditHandler.
        private Rectangle? Transform(IGraphEditRequestArgs<TEnum> RequestArgs, Graphics gfx)
        {

            /*
             * The coordinates given to the graph for positioning are based upon 1440 logical dots for an inch.
             * We build a matrix that takes the logical report coordinate system onto the report editor's controls,
             * and another matrix that takes the editor's submitted information from the request args and then
             * normalizes it.
             * 
             * Finally, we produce the result from the normalizing matrix.
             */

            var baseToScale = new Matrix();
            var scaleToGraphView = new Matrix();
            var graphViewToLogical = new Matrix();
            var scrollOffset = new Matrix();
            var normalizingMatrix = new Matrix();

            var editOffset = new Matrix();

            // Scale: the image scaling factors are given as a percent.
            baseToScale.Scale(0.01f * RequestArgs.Image.HorizontalScaling, 0.01f * RequestArgs.Image.VerticalScaling);

            //         The zoom factor is again given as a percent.  
            scaleToGraphView.Scale(0.01f * RequestArgs.ZoomFactor, 0.01f * RequestArgs.ZoomFactor);

            //         Derive a value from the device environment to compensate for the actual
            //         display resolution against the 1440 value.
            graphViewToLogical.Scale((gfx.DpiX / 1440f), (gfx.DpiX / 1440f));

            //       Once we've scaled the value to the device we then accomplish a scrolling transformation.
            scrollOffset.Translate(-RequestArgs.ScrollLocation.X, -RequestArgs.ScrollLocation.Y);

            //        When editing background text at the left edge, the start point is shifted back
            //        by the scaled width of the image.
            if (RequestArgs.Image.InsertionMode == InsertionMode.EditBackGroundText)
            {
                if (RequestArgs.Image.Location.X == 0)
                    editOffset.Translate((-0.01f * RequestArgs.Image.HorizontalScaling) * RequestArgs.Image.Size.Width, 0);
            }


            //Here we're going to derive the computed transformation:
            //  --the zoom and the graph view to the logical graph space
            //   and the edit offset
            //   and the dynamically measured scroll offset.
            normalizingMatrix.Multiply(scaleToGraphView);
            normalizingMatrix.Multiply(graphViewToLogical);
            normalizingMatrix.Multiply(editOffset);
            normalizingMatrix.Multiply(scrollOffset);

            // This transformation is the logical to display version of the size of the graph.
            Matrix graphTransformation = new Matrix();
            // Only scaling is involved, so the transformed point is the on-screen width and
            // height; for example 1440 by 720 at 100% scaling and zoom and 96 DPI gives 96 by 48.
            graphTransformation.Multiply(baseToScale);
            graphTransformation.Multiply(scaleToGraphView);
            graphTransformation.Multiply(graphViewToLogical);
            
            Point[] pt = new Point[] { new Point()
            {
                X = RequestArgs.Image.Size.Width,
                Y = RequestArgs.Image.Size.Height
            }};

            //This here is the actual translated point array:  
            graphTransformation.TransformPoints(pt);

            Point[] start;

            // A text position of -1 places the rectangle at the image location itself, with no
            // anchor added.
            if (RequestArgs.Image.TextPosition == -1)
            {
                start = new Point[] { new Point()
                {
                    X = RequestArgs.Image.Location.X,
                    Y = RequestArgs.Image.Location.Y
                } };
            }
            else
            {
                IPoint<int> imageLocation;
                int charHeight;

                /*
                 * Deal with the PDF when there is a view that does not contain an image and its chars.
                 * If the anchor information is not available, no bounds can be computed.
                 */
                try
                {
                    imageLocation = RequestArgs.Image.AnchorLocation;
                    charHeight = RequestArgs.Image.CharHeight;
                }
                catch
                {
                    return null;
                }
                /*
                 * The delta X takes the true location while the delta Y is
                 * adjusted by a character height of 228.
                 */
                if ((RequestArgs.Image.InsertionMode == InsertionMode.EditPeakAssignArea) && (RequestArgs.Image.Location.Y < 228))
                {
                    start = new Point[]
                    {
                        new Point(imageLocation.X + RequestArgs.Image.Location.X,
                        imageLocation.Y + RequestArgs.Image.Location.Y - RequestArgs.Image.Size.Height)
                    };

                }
                else if (pt[0].Y < 228)
                {

                    start = new Point[]
                    {
                        new Point(imageLocation.X + RequestArgs.Image.Location.X,
                        imageLocation.Y + RequestArgs.Image.Location.Y + 228)
                    };
                }
                else
                {
                    start = new Point[]
                    {
                        new Point(imageLocation.X + RequestArgs.Image.Location.X,
                        imageLocation.Y + RequestArgs.Image.Location.Y)
                    };

                }
                
            }
            
            normalizingMatrix.TransformPoints(start);

            // Convert the top left point to screen coordinates.

            IPoint<int> topLeft = RequestArgs.Factory.Resolve<IPoint<int>>();
            topLeft.X = start[0].X;
            topLeft.Y = start[0].Y;
            IPoint<int> newPoint = RequestArgs.PointToScreen(topLeft);
            start[0] = new Point(newPoint.X, newPoint.Y);

            // The start point is now in screen coordinates, and the size is the scaled image size
            // from above.
            return new Rectangle(start[0], new Size(pt[0]));
        }

        #region Events

        /// <summary>
        /// Each further focus loss within 500 ms restarts the timer, so cleanup runs only after
        /// focus has stayed away for that long.
        /// </summary>
        private void Graph_LostFocus(object sender, EventArgs e)
        {
            // Losing the focus is confirmed by a timer callback instead of testing
            // Graph.Focused right away, which is not reliable on every platform.

            if (_lostFocusTimer == null)
            {
                _lostFocusTimer = new Timer();
                _lostFocusTimer.Tick += LostFocusTimer_Tick;
                _lostFocusTimer.Interval = 500; // 500 ms
                _lostFocusTimer.Tag = sender;
                _lostFocusTimer.Start();
            }

            // The focus was lost again before the timer fired - restart the timer.
            else
            {
                _lostFocusTimer.Stop();
                _lostFocusTimer.Start();
            }
        }

        /// <summary>
        /// Focus moves to the graph first, so clicking a ribbon button does not end the edit
        /// through the lost-focus timer.
        /// </summary>
        public void FontButtonPressed(string buttonName)
        {
            Graph.Focus();
            switch (buttonName)
            {
                case "ReportCmdBtnSizeTextUp":
                    SizeAllTextUp();
                    break;
                case "ReportCmdBtnSizeTextDown":
                    SizeAllTextDown();
                    break;
                case "ReportCmdBtnSizeSelectedTextUp":
                    OnFontLarger(this, EventArgs.Empty);
                    break;
                case "ReportCmdBtnSizeSelectedTextDown":
                    OnFontSmaller(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// SizeAllParts is reset and the selection cleared even when the resize throws, so the
        /// sizing mode never outlasts this call.
        /// </summary>
        private void SizeAllTextUp()
        {
            Graph.Selection.SelectAllAvailableTextObjects();
            var ax1 = Graph.AxisX1 as IAxisFont;
            try
            {
                ax1.SizeAllParts = true;
                OnFontLarger(this, EventArgs.Empty);
            }
            finally
            {
                ax1.SizeAllParts = false;
                Graph.Selection.ClearSelectedObjects(true, false);
            }
        }

        private void SizeAllTextDown()
        {
            Graph.Selection.SelectAllAvailableTextObjects();
            var ax1 = Graph.AxisX1 as IAxisFont;
            try
            {
                ax1.SizeAllParts = true;
                OnFontSmaller(this, EventArgs.Empty);
            }
            finally
            {
                ax1.SizeAllParts = false;
                Graph.Selection.ClearSelectedObjects(true, false);
            }
        }

        Timer _lostFocusTimer = null;

        /// <summary>
        /// The timer is stopped, unhooked and disposed on every tick, so the next focus loss
        /// creates a new timer.
        /// </summary>
        private void LostFocusTimer_Tick(object sender, EventArgs e)
        {
            _lostFocusTimer.Stop();


            EuphylliaAppWrap.Instance.InvokeForUI(new Action(() =>
            {
                if (!Graph.Focused)
                {
                    Graph_ActualLostFocus(_lostFocusTimer.Tag);
                }                
                   
            }));

            _lostFocusTimer.Tick -= LostFocusTimer_Tick;
            Timer t = _lostFocusTimer;
            _lostFocusTimer = null;
            t.Dispose();
        }

        private void Graph_ActualLostFocus(Object sender)
        {
            try
            {
                EuphylliaAppWrap.Instance.ShowRibbonContext("REPORT");
                if (sender is ElteVan graph)
                {
                    graph.LostFocus -= Graph_LostFocus;
                    var form = graph.Parent as Form;
                    form.Controls.Remove(graph);
                    form.Close();

                }
                // The display ratio is reset before EndEdit so the adapter records the ratio the
                // graph had before editing.
                this.Graph.DisplayRatio = this.RestoreDisplayRatio;
                TwinGraphAdapter.EndEdit();
                RequestArgs.CheckForUpdatesRequired();
            }
            finally
            {
                DisconnectEvents();
                // EndEdit runs again here so that it still runs when the cleanup above throws,
                // which means it runs twice on a normal exit.
                TwinGraphAdapter.EndEdit();

                if (ContextMenuSelected != null)
                    ContextMenuSelected.Dispose();

                if (ContextMenuAll != null)
                    ContextMenuAll.Dispose();

                // Runs even when the window cleanup throws, so the request is always re-enabled
                // once an edit ends.
                RequestArgs.Enabled = true;
                ActiveGraphEditing = false;
            }
        }

        /// <summary>
        /// A selection made up only of one axis counts as no selection.
        /// </summary>
        public bool GraphItemSelected
        {
            get
            {
                return Graph.Selection.AnySelected && (Graph.Selection.Count > 0 &&
                    // A single selected axis does not count as a selected item for the
                    // text size operations.
                    !(Graph.Selection.Count==1 && Graph.Selection[0].ObjectType == GraphObjectType.Axis ));
            }
        }

        private void OnFontLarger(object sender, EventArgs e)
        {
            try
            {
                // The command acts on the current selection, which the graph control handles;
                // nothing happens when nothing is selected.
                if (Graph.Selection.AnySelected)
                {
                    var selection = Graph.Selection[0];
                    if (selection != null)
                        Graph.HandleCmd(new MenuItemWrapper("FontLarger"));

                }
            }
            catch(Exception ex)
            {
                CommandHandlingException("ReportCmdBtnSizeSelectedTextUp", ex);
            }
        }

        private void OnFontLargerAll(object sender, EventArgs e)
        {
            try
            {
                SizeAllTextUp();
            }
            catch (Exception ex)
            {
                CommandHandlingException("ReportCmdBtnSizeTextUp", ex);
            }
        }

        private static void CommandHandlingException(string command, Exception e)
        {
            string sMessage = String.Format(Resources.HandleCommandFailed, command);
            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 12501, sMessage, e, true);
        }

        private void OnFontSmallerAll(object sender, EventArgs e)
        {
            try
            {
                SizeAllTextDown();
            }
            catch (Exception ex)
            {
                CommandHandlingException("ReportCmdBtnSizeTextDown", ex);
            }
        }

        private void OnFontSmaller(object sender, EventArgs e)
        {
            try
            {
                if (Graph.Selection.AnySelected)
                {
                    var selection = Graph.Selection[0];
                    if (selection != null)
                        Graph.HandleCmd(new MenuItemWrapper("FontSmaller"));
                }
            }
            catch (Exception ex)
            {
                CommandHandlingException("ReportCmdBtnSizeSelectedTextDown", ex);
            }
        }


        private void ConnectEvents()
        {
            Graph.Selection.SelectionChanged += Selection_SelectionChanged;
        }

        private void DisconnectEvents()
        {
            Graph.Selection.SelectionChanged -= Selection_SelectionChanged;
        }

        private void Selection_SelectionChanged(object sender, GraphSelectionEventArgs e)
        {
            try
            {
                InitializeCascade();
            }
            catch (Exception ce)
            {
                System.Diagnostics.Trace.WriteLine("Exception in selection changed " + ce);
            }
        }

        /// <summary>
        /// The first selected object decides the menu: axis labels, titles and lines get the
        /// per-selection font items, and anything else gets only the all-text items.
        /// </summary>
        protected void InitializeCascade()
        {
            if (Graph != null)
            {
                bool anyTextSelected = false;

                // If first is text, then cascade
                if (Graph.Selection.AnySelected)
                {
                    var selection = Graph.Selection[0] as IGraphObject;

                    if (selection != null)
                    {
                        if (
                            selection.ObjectType == GraphObjectType.XAxisLabel ||
                            selection.ObjectType == GraphObjectType.YAxisLabel ||
                            selection.ObjectType == GraphObjectType.Title
                            || selection.ObjectType == GraphObjectType.Line
                            )
                            anyTextSelected = true;
                    }
                }

                Graph.ContextMenuStrip = anyTextSelected ? ContextMenuSelected : ContextMenuAll;
            }
        }
        #endregion
        #endregion
    }
}
