/*
 * A drop zone for one graph axis that holds an ordered set of variables, showing each as a
 * RotatingLabel laid out centered in a row or a vertical stack, and showing a background caption
 * when empty. AddVariable, AddVariables, RemoveVariable and RemoveAllVariables are the public
 * members that change the shown set. The user's drops, drags out, double-clicks and menu choices
 * don't edit the set here: they call the active graph tab's VariablesHelper, naming this axis by
 * the control's Tag (or Name on drop). The rounded outline is clipped with a GDI region whose
 * handle the control keeps and frees.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.Analysis;
using DocTabs = Trios.DocTabs;


namespace Trios.Graph
{
    public class GraphVariableSelectionDropZone : UserControl
    {
        /// <summary>
        /// Format strings passed to every VariableWrapper; set by InitializePreferences from the
        /// "style" preference and rebuilt when preferences change.
        /// </summary>
        private string _nameFormatWithSymbol;
        private string _nameFormatWithoutSymbol;
        private const int Spacing = 10;
        /// <summary>
        /// Parallel to _labels: the id at index i belongs to the label at index i, which
        /// RemoveVariable relies on when it indexes _labels with the id's position.
        /// </summary>
        private readonly List<Guid> _variableIds = new List<Guid>();
        private readonly List<RotatingLabel> _labels = new List<RotatingLabel>();
        /// <summary>
        /// Rendered BackgroundText bitmap owned by this control; replaced on each resize, with the
        /// previous one disposed.
        /// </summary>
        private Image _backgroundImage;
        private bool _selected;
        /// <summary>
        /// Variable of the label whose context menu was last opened; the move and remove menu
        /// handlers act on it.
        /// </summary>
        private IVariableDisplay _contextMenuVariable;
        /// <summary>
        /// Variable whose label started a drag from this zone; set in label_MouseMove and cleared
        /// by DragLeave, RemoveAllVariables and AddVariables.
        /// </summary>
        private IVariableDisplay _draggedVariable;
        /// <summary>
        /// Label that got the last right-button press; the label menu opens only if the release
        /// happens on this same label.
        /// </summary>
        private object _rightClickMouseDownLabel;
        private Point _mouseDownPoint;
        /// <summary>
        /// GDI region handle from CreateRoundRectRgn, deleted before a new one is made and on
        /// Dispose.
        /// </summary>
        private IntPtr _regionHandle;

        private IContainer components = null;
        private ContextMenuStrip contextMenuStripLabel;
        private ToolStripMenuItem Y1;
        private ToolStripMenuItem Y2;
        private ToolStripMenuItem Y3;
        private ToolStripMenuItem Y4;
        private ContextMenuStrip contextMenuStripBackground;
        private ToolStripMenuItem clearAxisToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem X1;

        [DllImport("Gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateRoundRectRgn
        (
           int nLeftRect,     // x-coordinate of upper-left corner
           int nTopRect,      // y-coordinate of upper-left corner
           int nRightRect,    // x-coordinate of lower-right corner
           int nBottomRect,   // y-coordinate of lower-right corner
           int nWidthEllipse, // width of ellipse
           int nHeightEllipse // height of ellipse
        );

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Raised only when Selected goes from false to true, with null event args.
        /// </summary>
        public event EventHandler BecameSelected;
        [Category("Appearance"), Description("0 for horizontal, 90 for vertical reading up and 270 for vertical reading down")]
        public int Angle { get; set; }
        [Category("Appearance"), Description("True for only one variable allowed, false for multiple variables")]
        public bool SingleVariableMode { get; set; }
        [Category("Appearance"), Description("Background text to display"), Localizable(true)]
        public string BackgroundText { get; set; }
        [Category("Appearance"), Description("Background text size")]
        public int BackgroundFontSize { get; set; }

        /// <summary>
        /// Null when the active view isn't a graph tab; every handler that calls VariablesHelper
        /// checks for this first.
        /// </summary>
        private Trios.DocTabs.GraphTab ActiveGraphTab
        {
            get { return EuphylliaAppWrap.Instance.ActiveView is Trios.DocTabs.GraphTab ? EuphylliaAppWrap.Instance.ActiveView as Trios.DocTabs.GraphTab : null; }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Setting true while already true raises no event, but the control is still
                // invalidated so the border repaints.
                bool changed = _selected != value;
                _selected = value;
                if (_selected && changed && BecameSelected != null)
                {
                    BecameSelected(this, null);
                }
                Invalidate();
            }
        }

        public GraphVariableSelectionDropZone()
        {
            InitializeComponent();
            SetRegion();
            (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;
            // Must run before any AddVariable so the wrapper format strings are set; the
            // preference subscription above is undone in Dispose.
            InitializePreferences();
        }

        private void CreateBackgroundImage()
        {
            // A Bitmap with a zero dimension throws, so no image is made until the control has a
            // size.
            if (Height > 0 && Width > 0)
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                // For vertical angles the text is drawn with width and height swapped and then
                // rotated; for a 40x200 control at Angle 90 the bitmap is 200x40 and becomes
                // 40x200 after rotation.
                Bitmap bitmap = new Bitmap(Angle == 0 ? Width : Height, Angle == 0 ? Height : Width);
                Graphics g = Graphics.FromImage(bitmap);
                g.Clear(BackColor);
                SolidBrush b = new SolidBrush(ForeColor);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                Font f = new Font(this.Font.FontFamily, 18);
                g.DrawString(BackgroundText, f, b, new Rectangle(0, 0, bitmap.Width, bitmap.Height), format);
                b.Dispose();
                f.Dispose();
                g.Dispose();

                // 90 (reads up) turns the bitmap 270 degrees clockwise; 270 (reads down) turns it
                // 90 degrees.
                if (Angle == 90)
                {
                    bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
                }
                else if (Angle == 270)
                {
                    bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }

                // The old image is disposed only after the new one is complete, so
                // _backgroundImage is never left holding a disposed image.
                if (_backgroundImage != null)
                {
                    _backgroundImage.Dispose();
                }
                _backgroundImage = bitmap;
            }
        }

        public void RemoveVariable(Guid id)
        {
            if (_variableIds.Contains(id))
            {
                // One index serves both parallel lists, keeping them aligned after removal.
                int index = _variableIds.IndexOf(id);
                _variableIds.RemoveAt(index);
                RotatingLabel label = _labels[index];
                DisconnectFromLabel(label);
                _labels.Remove(label);
                this.Controls.Remove(label);
                label.Dispose();
                // Re-centers the remaining labels and brings back the background caption if none
                // remain.
                PositionLabels();
            }
        }

        private void DisconnectFromLabel(RotatingLabel label)
        {
            label.DoubleClick -= label_DoubleClick;
            label.MouseDown -= label_MouseDown;
            label.MouseMove -= label_MouseMove;
        }

        public void AddVariable(Guid id)
        {
            // Duplicates are ignored, and so are ids VariablesManager can't find, without any
            // error.
            if (!_variableIds.Contains(id))
            {
                IVariableDisplay variable = VariablesManager.Instance.FindVariable(id);
                if (variable != null)
                {
                    // Clearing first keeps a single-variable zone at one label at most.
                    if (SingleVariableMode)
                    {
                        RemoveAllVariables();
                    }
                    _variableIds.Add(id);
                    IVariablePreferences variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                    // Built the same way as in VariablePreferences_PreferenceChanged, so labels
                    // keep the same text format after a preference change.
                    VariableWrapper wrapper = new VariableWrapper(variable, variablePreferences, null, true, Font) { NameFormatWithSymbol = _nameFormatWithSymbol, NameFormatWithoutSymbol = _nameFormatWithoutSymbol };

                    RotatingLabel label = new RotatingLabel
                    {
                        RichTextPackage = wrapper.ToString(),
                        Tag = variable,
                        Angle = Angle,
                        UseAlternateColor = variable is UserDefinedVariable
                    };

                    label.DoubleClick += label_DoubleClick;
                    label.MouseUp += label_MouseUp;
                    label.MouseDown += label_MouseDown;
                    label.MouseMove += label_MouseMove;

                    // Id and label are appended together to keep the two lists aligned.
                    _labels.Add(label);
                    this.Controls.Add(label);
                    PositionLabels();
                }
            }
        }

        public void RemoveAllVariables()
        {
            // Handlers are detached before each label is disposed; Controls.Clear then removes the
            // labels from the control in one step.
            foreach (RotatingLabel label in _labels)
            {
                DisconnectFromLabel(label);
                label.Dispose();
            }

            _variableIds.Clear();
            _labels.Clear();
            this.Controls.Clear();
            PositionLabels();

            // Clearing the drag state stops a later DragLeave or RemoveAnyDraggedVariable from
            // removing a variable from this axis.
            _draggedVariable = null;
        }

        public void AddVariables(List<Guid> ids)
        {
            foreach (Guid id in ids)
            {
                AddVariable(id);
            }

            // Reset after a batch add for the same reason as in RemoveAllVariables.
            _draggedVariable = null;
        }

        private void InitializePreferences()
        {
            IVariablePreferences variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            int styleKey = VariablePreferences.GetKey("style");
            string style = variablePreferences.Find(styleKey);
            // "symbol" puts only the second placeholder in the format, "textandsymbol" both, and
            // any other or missing style only the first; the format without symbol is always the
            // first placeholder.
            if (style == "symbol")
            {
                _nameFormatWithSymbol = "\\f0 {1}";
            }
            else if (style == "textandsymbol")
            {
                _nameFormatWithSymbol = "\\f0 {0} : {1}";
            }
            else
            {
                _nameFormatWithSymbol = "{0}";
            }
            _nameFormatWithoutSymbol = "{0}";
        }

        private void PositionLabels()
        {
            // Vertical stack, first label at the bottom: the start is the bottom of the centered
            // block. With Height 200 and two 30-pixel labels, labelSpace is 70, the start is 135,
            // label 0 goes to y 105 and label 1 to y 65, so the block spans 65 to 135 around the
            // middle at 100.
            if (Angle != 0)
            {
                //Vertical
                int labelSpace = 0;
                for (int i = 0; i < _labels.Count; i++)
                {
                    labelSpace += _labels[i].Height;
                    if (i != _labels.Count - 1)
                    {
                        labelSpace += Spacing;
                    }
                }
                int vertPosition = (Height + labelSpace) / 2;
                for (int i = 0; i < _labels.Count; i++)
                {
                    vertPosition -= _labels[i].Height;
                    _labels[i].Location = new Point(5, vertPosition);
                    vertPosition -= Spacing;
                }
            }
            else
            {
                //Horizontal
                int labelSpace = 0;
                for (int i = 0; i < _labels.Count; i++)
                {
                    labelSpace += _labels[i].Width;
                    if (i != _labels.Count - 1)
                    {
                        labelSpace += Spacing;
                    }
                }
                // Row centered across the width: with Width 300 and labels 80 and 60 wide,
                // labelSpace is 150 and the labels go to x 75 and 165. Each label is also centered
                // vertically; if the labels are wider than the control, the start is negative.
                int position = (Width - labelSpace) / 2;
                for (int i = 0; i < _labels.Count; i++)
                {
                    _labels[i].Location = new Point(position, Height / 2 - _labels[i].Height / 2);
                    position += _labels[i].Width + Spacing;
                }
            }
            // The background caption shows only while the zone is empty; Refresh repaints at once
            // rather than waiting for the next paint.
            BackgroundImage = _labels.Count == 0 ? _backgroundImage : null;
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Selected)
            {
                // When selected, a 2-pixel dashed rounded border is drawn just inside the clipped
                // region.
                Rectangle rect = new Rectangle(1, 1, Width - 2, Height - 2);
                using (Pen pen = new Pen(Color.DarkBlue) { Width = 2f, DashStyle = DashStyle.Dash })
                {
                    using (GraphicsPath roundedrect = RoundedRectangle.CreateRoundedRectangle(rect.X + 1, rect.Y + 1, rect.Width - 3, rect.Height - 3, 7, RoundedRectangle.RectangleCorners.All))
                    {
                        Graphics g = e.Graphics;
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.DrawPath(pen, roundedrect);
                    }
                }
            }
        }

        private void SetRegion()
        {
            DeleteRegionHandle();
            // The corner ellipse is 15x15; the handle is kept in _regionHandle so it can be
            // deleted on the next resize or on Dispose.
            _regionHandle = CreateRoundRectRgn(1, 1, Width, Height, 15, 15);
            Region = System.Drawing.Region.FromHrgn(_regionHandle);
        }

        private void DeleteRegionHandle()
        {
            if (_regionHandle != IntPtr.Zero)
            {
                DeleteObject(_regionHandle);
            }
        }

        /// <summary>
        /// Removes any dragged variable from the underlying axis. Used from the parent form.
        /// </summary>
        public void RemoveAnyDraggedVariable()
        {
            if (_draggedVariable != null)
            {
                // The DragLeave handler ignores its arguments, so nulls are passed.
                GraphVariableSelectionAxis_DragLeave(null, null);
            }
        }

        #region Label events

        private void label_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseDownPoint = e.Location;
            // A left press clears the recorded label, so a release only opens the menu after a
            // right press on that same label.
            _rightClickMouseDownLabel = e.Button == MouseButtons.Right ? sender : null;
        }

        private void label_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender == _rightClickMouseDownLabel)
            {
                if (sender is RotatingLabel && (sender as RotatingLabel).Tag is IVariableDisplay)
                {
                    _contextMenuVariable = (sender as RotatingLabel).Tag as IVariableDisplay;
                    foreach (ToolStripMenuItem item in contextMenuStripLabel.Items)
                    {
                        // The item whose Name equals this zone's Tag is hidden, so a variable
                        // isn't offered a move to the axis it is already on.
                        item.Visible = item.Name != this.Tag as string;
                    }
                    contextMenuStripLabel.Show(sender as RotatingLabel, e.Location);
                }
            }
        }

        private void label_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                int xSpace = e.X - _mouseDownPoint.X;
                int ySpace = e.Y - _mouseDownPoint.Y;

                // A drag starts only once the pointer moves the system double-click distance from
                // the press point, so plain clicks and double-clicks don't start drags.
                if (Math.Abs(xSpace) >= SystemInformation.DoubleClickSize.Width || Math.Abs(ySpace) >= SystemInformation.DoubleClickSize.Height)
                {
                    RotatingLabel label = sender as RotatingLabel;
                    if (label != null && label.Tag is IVariableDisplay)
                    {
                        _draggedVariable = label.Tag as IVariableDisplay;
                        // With _draggedVariable set, leaving this zone during the drag removes the
                        // variable here through DragLeave, and a drop elsewhere adds it there,
                        // which gives move behavior.
                        DoDragDrop(label.Tag, DragDropEffects.Copy | DragDropEffects.Move);
                    }
                }
            }
        }

        private void label_DoubleClick(object sender, EventArgs e)
        {
            RotatingLabel label = sender as RotatingLabel;
            if (label != null && label.Tag is IVariableDisplay && ActiveGraphTab != null)
            {
                // Removal goes through the graph tab rather than RemoveVariable, naming this axis
                // by its Tag.
                ActiveGraphTab.VariablesHelper.RemoveVariable((label.Tag as IVariableDisplay).Id, Tag as string);
            }
        }

        #endregion

        #region Axis Events

        private void GraphVariableSelectionAxis_Click(object sender, EventArgs e)
        {
            Selected = true;
        }

        private void GraphVariableSelectionAxis_SizeChanged(object sender, EventArgs e)
        {
            // The region and image must match the new size before PositionLabels, which also
            // assigns the image as BackgroundImage when the zone is empty.
            SetRegion();
            CreateBackgroundImage();
            PositionLabels();
        }

        private void GraphVariableSelectionAxis_DragEnter(object sender, DragEventArgs e)
        {
            // Variable and UserDefinedVariable data are accepted, but a variable list is accepted
            // only in single-variable mode.
            if (e.Data.GetDataPresent(typeof(Variable)) || e.Data.GetDataPresent(typeof(UserDefinedVariable)))
            {
                bool canDrag = true;

                if (e.Data.GetDataPresent(typeof(Variable)))
                {
                    Variable variable = e.Data.GetData(typeof(Variable)) as Variable;
                    if (variable != null)
                    {
                        if (variable.IsVariableList)
                        {
                            canDrag = SingleVariableMode;
                        }
                    }
                }
                e.Effect = canDrag ? DragDropEffects.Copy : DragDropEffects.None;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        private void GraphVariableSelectionAxis_DragDrop(object sender, DragEventArgs e)
        {
            // Variable data is preferred over UserDefinedVariable; the target axis here is named
            // by Name, not Tag.
            object data = e.Data.GetData(typeof(Variable)) ?? e.Data.GetData(typeof(UserDefinedVariable));
            if (data is IVariableDisplay && ActiveGraphTab != null)
            {
                // No effect is reported back to the drag source; the variable is added through the
                // graph tab.
                e.Effect = DragDropEffects.None;
                ActiveGraphTab.VariablesHelper.AddVariable(data as IVariableDisplay, this.Name);
            }
        }

        private void GraphVariableSelectionAxis_DragLeave(object sender, EventArgs e)
        {
            if (_draggedVariable != null && ActiveGraphTab != null)
            {
                // Removes the dragged variable from this axis once the pointer leaves it, then
                // clears the drag state so this happens only once.
                ActiveGraphTab.VariablesHelper.RemoveVariable(_draggedVariable.Id, Tag as string);
                _draggedVariable = null;
            }
        }

        #endregion

        #region ContextMenu

        private void GraphVariableSelectionDropZone_MouseUp(object sender, MouseEventArgs e)
        {
            // A right-click on the zone itself, not on a label, opens the clear-axis menu.
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStripBackground.Show(this, e.Location);
            }
        }

        private void context_Click(object sender, EventArgs e)
        {
            if (ActiveGraphTab != null && sender is ToolStripMenuItem)
            {
                // Moves the variable: removes it from this axis (its Tag), then adds it to the
                // axis named by the chosen item's Name, such as X1 or Y2.
                ActiveGraphTab.VariablesHelper.RemoveVariable(_contextMenuVariable.Id, Tag as string);
                ActiveGraphTab.VariablesHelper.AddVariable(_contextMenuVariable, (sender as ToolStripMenuItem).Name);
            }
        }

        private void clearAxisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveGraphTab != null)
            {
                // Clears every variable on this axis through the graph tab; labels aren't removed
                // here directly.
                ActiveGraphTab.VariablesHelper.RemoveVariables(Tag as string);
            }
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveGraphTab != null)
            {
                ActiveGraphTab.VariablesHelper.RemoveVariable(_contextMenuVariable.Id, Tag as string);
            }
        }

        #endregion

        private void VariablePreferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            // Rebuilds the format strings first so the new wrappers use the changed style.
            InitializePreferences();

            IVariablePreferences variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            foreach (RotatingLabel label in _labels)
            {
                // Labels whose Tag isn't a Variable keep their current text.
                Variable variable = label.Tag as Variable;
                if (variable != null)
                {
                    VariableWrapper wrapper = new VariableWrapper(variable, variablePreferences, null, true, Font) { NameFormatWithSymbol = _nameFormatWithSymbol, NameFormatWithoutSymbol = _nameFormatWithoutSymbol };
                    label.RichTextPackage = wrapper.ToString();
                }
            }

            // Lays the labels out again around their new texts.
            PositionLabels();
        }

        protected override void Dispose(bool disposing)
        {
            // The preference subscription and region handle are released only in this branch,
            // before the base disposes the control.
            if (disposing && components != null)
            {
                (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferences_PreferenceChanged;
                components.Dispose();
                DeleteRegionHandle();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GraphVariableSelectionDropZone));
            contextMenuStripLabel = new ContextMenuStrip(components);
            removeToolStripMenuItem = new ToolStripMenuItem();
            X1 = new ToolStripMenuItem();
            Y1 = new ToolStripMenuItem();
            Y2 = new ToolStripMenuItem();
            Y3 = new ToolStripMenuItem();
            Y4 = new ToolStripMenuItem();
            contextMenuStripBackground = new ContextMenuStrip(components);
            clearAxisToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStripLabel.SuspendLayout();
            contextMenuStripBackground.SuspendLayout();
            SuspendLayout();

            contextMenuStripLabel.Items.AddRange(new ToolStripItem[] { removeToolStripMenuItem, X1, Y1, Y2, Y3, Y4 });
            contextMenuStripLabel.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStripLabel, "contextMenuStripLabel");

            removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            resources.ApplyResources(removeToolStripMenuItem, "removeToolStripMenuItem");
            removeToolStripMenuItem.Click += removeToolStripMenuItem_Click;

            X1.Name = "X1";
            resources.ApplyResources(X1, "X1");
            X1.Click += context_Click;

            Y1.Name = "Y1";
            resources.ApplyResources(Y1, "Y1");
            Y1.Click += context_Click;

            Y2.Name = "Y2";
            resources.ApplyResources(Y2, "Y2");
            Y2.Click += context_Click;

            Y3.Name = "Y3";
            resources.ApplyResources(Y3, "Y3");
            Y3.Click += context_Click;

            Y4.Name = "Y4";
            resources.ApplyResources(Y4, "Y4");
            Y4.Click += context_Click;

            contextMenuStripBackground.Items.AddRange(new ToolStripItem[] { clearAxisToolStripMenuItem });
            contextMenuStripBackground.Name = "contextMenuStripBackground";
            resources.ApplyResources(contextMenuStripBackground, "contextMenuStripBackground");

            clearAxisToolStripMenuItem.Name = "clearAxisToolStripMenuItem";
            resources.ApplyResources(clearAxisToolStripMenuItem, "clearAxisToolStripMenuItem");
            clearAxisToolStripMenuItem.Click += clearAxisToolStripMenuItem_Click;

            AllowDrop = true;
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.Highlight;
            Name = "GraphVariableSelectionDropZone";
            resources.ApplyResources(this, "$this");
            SizeChanged += GraphVariableSelectionAxis_SizeChanged;
            Click += GraphVariableSelectionAxis_Click;
            DragDrop += GraphVariableSelectionAxis_DragDrop;
            DragEnter += GraphVariableSelectionAxis_DragEnter;
            DragLeave += GraphVariableSelectionAxis_DragLeave;
            MouseUp += GraphVariableSelectionDropZone_MouseUp;

            contextMenuStripLabel.ResumeLayout(false);
            contextMenuStripBackground.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
