/*
 * A Windows Forms control that lists graph variables as labels the user can add to the active
 * graph tab, by double-click, by dragging, or through a per-axis context menu. SetVariableIds
 * supplies the ids, and UpdateList rebuilds the labels from them after filtering by the search box
 * and the content drop-down. The mouse handlers share the press point and the right-clicked label
 * between MouseDown, MouseMove and MouseUp. The right-clicked variable is then kept for the axis
 * menu's Click handler. Preference changes re-render the existing label text without rebuilding
 * the list, and layout-menu clicks are passed on through public events.
 */
namespace Trios.Graph
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using CalroVex.CommonComponents.GeneralUI;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Utils;
    using Trios.DocTabs;
    using CalroVex.Common.ReportViews.Classes.Extenders;



    /// <summary>
    /// The variable ids are kept as a merged list plus a separate standard list, because the
    /// standard list decides both the Standard/Extended filter and the group a label is placed in.
    /// </summary>
    public class GraphVariableSelection : UserControl
    {

        #region Events

        /// <summary>
        /// These five events carry only the originating menu click's EventArgs; the control itself
        /// does nothing with layouts or defaults.
        /// </summary>
        public event EventHandler OnSetAsDefaults;
        public event EventHandler OnResetToDefaults;
        public event EventHandler OnResetToFactoryDefaults;
        public event EventHandler OnLoadLayout;
        public event EventHandler OnSaveLayout;

        #endregion

        #region Private Fields
        private string _searchText;
        private List<Guid> _variableIds = new List<Guid>();
        private readonly List<Guid> _standardVariableIds = new List<Guid>();
        /// <summary>
        /// Set by label_MouseUp before the context menu opens and read by context_Click, so a menu
        /// click always acts on the label that was last right-clicked.
        /// </summary>
        private IVariableDisplay _contextMenuVariable;
        /// <summary>
        /// Holds the label that received a right-button press, or null after any other press.
        /// MouseUp opens the menu only when it is released over that same label.
        /// </summary>
        private object _rightClickMouseDownLabel;
        private Point _mouseDownPoint;
        private string _nameFormatWithSymbol;
        private string _nameFormatWithoutSymbol;
        private GraphVariableSelectionContent _content;
        /// <summary>
        /// Guard raised while the combo box index is set from code, so
        /// comboBoxContent_SelectedIndexChanged neither overwrites _content nor rebuilds the list.
        /// </summary>
        private bool _dontRespondToContentChange;
        private IContainer components = null;
        #endregion

        #region Constructors

        public GraphVariableSelection()
        {
            InitializeComponent();

            (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;
            InitializePreferences();

            // Syncs the drop-down with _content's initial default value without triggering a
            // rebuild; the list stays empty until SetVariableIds is called.
            InitializeContentDropList();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Standard ids are added before extended ones and duplicates removed, keeping the first
        /// occurrence. An id in both lists is therefore treated as standard. Display order is
        /// decided later by sorting, not by this order.
        /// </summary>
        public void SetVariableIds(List<Guid> extended, List<Guid> standard)
        {
            _variableIds.Clear();
            _variableIds.AddRange(standard);
            _variableIds.AddRange(extended);
            _variableIds = _variableIds.Distinct().ToList();
            _standardVariableIds.Clear();
            _standardVariableIds.AddRange(standard);
            UpdateList();
        }

        #endregion

        #region Public Methods

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds the panel from scratch: unhooks and disposes the old labels, filters each id,
        /// groups the survivors, sorts each group and lays them out. Ids that VariablesManager
        /// cannot resolve are silently skipped.
        /// </summary>
        private void UpdateList()
        {
            // Redraw is suspended for the whole rebuild and resumed in finally, so an exception
            // part-way through still leaves the panel repainting.
            panelVariableList.SuspendRedraw();
            try
            {
                // Handlers are removed before the labels are disposed, so no disposed label keeps
                // a reference back to this control.
                DisconnectFromLabels();
                List<Control> oldLabels = panelVariableList.Controls.Cast<Control>().ToList();
                panelVariableList.Controls.Clear();
                oldLabels.ForEach(c => c.Dispose());
                List<VariableWrapper> extendedWrappers = new List<VariableWrapper>();
                List<VariableWrapper> standardWrappers = new List<VariableWrapper>();
                List<VariableWrapper> userWrappers = new List<VariableWrapper>();
                IVariablePreferences preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                int count = 0;
                foreach (Guid id in _variableIds)
                {
                    IVariableDisplay variable = VariablesManager.Instance.FindVariable(id);
                    if (variable != null)
                    {
                        bool addVariable = true;

                        // The search text is already lower-cased by textBox1_TextChanged. A name
                        // matches if it starts with the text, or, for searches of two or more
                        // characters, contains it anywhere. For example, "p" drops "speed", but
                        // "pe" keeps it.
                        if (!string.IsNullOrEmpty(_searchText))
                        {
                            string name = variable.GetCurrentName(preferences).ToLower();

                            if (!name.StartsWith(_searchText) && (_searchText.Length <= 1 || !name.Contains(_searchText)))
                            {
                                addVariable = false;
                            }
                        }

                        // The content filter is applied after the search filter and can only clear
                        // addVariable. Standard keeps non-user ids in the standard list, Extended
                        // keeps non-user ids outside it, User keeps only user-defined variables,
                        // and any other value keeps everything.
                        switch (_content)
                        {
                            case GraphVariableSelectionContent.Standard:
                                    if (!_standardVariableIds.Contains(id) || variable is UserDefinedVariable)
                                    {
                                        addVariable = false;
                                    }
                                    break;
                            case GraphVariableSelectionContent.Extended:
                                    if (_standardVariableIds.Contains(id) || variable is UserDefinedVariable)
                                    {
                                        addVariable = false;
                                    }
                                    break;
                            case GraphVariableSelectionContent.User:
                                    if (!(variable is UserDefinedVariable))
                                    {
                                        addVariable = false;
                                    }
                                    break;
                            default:
                                break;
                        }

                        if (addVariable)
                        {
                            VariableWrapper wrapper = new VariableWrapper(variable, preferences, null, true, Font)
                            {
                                NameFormatWithSymbol = _nameFormatWithSymbol,
                                NameFormatWithoutSymbol = _nameFormatWithoutSymbol
                            };

                            // User-defined variables form their own group even when their id is
                            // also in the standard list.
                            if (variable is UserDefinedVariable)
                            {
                                userWrappers.Add(wrapper);
                            }
                            else if (_standardVariableIds.Contains(id))
                            {
                                standardWrappers.Add(wrapper);
                            }
                            else
                            {
                                extendedWrappers.Add(wrapper);
                            }

                        }
                    }
                }

                // Each group is sorted on its own and then concatenated, giving the displayed
                // order: standard first, then user-defined, then extended.
                standardWrappers.Sort(new VariableWrapperComparer());
                userWrappers.Sort(new VariableWrapperComparer());
                extendedWrappers.Sort(new VariableWrapperComparer());
                List<VariableWrapper> wrappers = new List<VariableWrapper>();
                wrappers.AddRange(standardWrappers);
                wrappers.AddRange(userWrappers);
                wrappers.AddRange(extendedWrappers);

                foreach (VariableWrapper wrapper in wrappers)
                {
                    // The label's Tag holds the variable itself; every handler reads the variable
                    // back from Tag. User-defined variables are drawn in the alternate colour.
                    RotatingLabel label = new RotatingLabel()
                    {
                        RichTextPackage = wrapper.ToString(),
                        Tag = wrapper.Variable,
                        UseAlternateColor = userWrappers.Contains(wrapper),
                    };
                    label.DoubleClick += label_DoubleClick;
                    label.MouseUp += label_MouseUp;
                    label.MouseDown += label_MouseDown;
                    label.MouseMove += label_MouseMove;
                    panelVariableList.Controls.Add(label);
                    // Labels are stacked 30 pixels apart starting at 10, so the third label sits
                    // at y = 70.
                    label.Location = new Point(10, 10 + count++ * 30);
                }

            }
            finally
            {
                panelVariableList.ResumeRedraw();
            }
        }

        /// <summary>
        /// Assumes every child of panelVariableList is a RotatingLabel, which holds as long as
        /// UpdateList is the only code adding to it.
        /// </summary>
        private void DisconnectFromLabels()
        {
            foreach (RotatingLabel control in panelVariableList.Controls)
            {
                control.DoubleClick -= label_DoubleClick;
                control.MouseDown -= label_MouseDown;
                control.MouseUp -= label_MouseUp;
                control.MouseMove -= label_MouseMove;
            }
        }

        /// <summary>
        /// Returns null whenever the active view is not a GraphTab. Every caller checks for null
        /// before using VariablesHelper.
        /// </summary>
        private GraphTab ActiveGraphTab
        {
            get
            {
                return EuphylliaAppWrap.Instance.ActiveView is GraphTab ? EuphylliaAppWrap.Instance.ActiveView as GraphTab : null;
            }
        }

        /// <summary>
        /// Both name formats are set to the same rich-text pattern, so labels render identically
        /// whether or not the variable has a symbol.
        /// </summary>
        private void InitializePreferences()
        {
            _nameFormatWithSymbol = @"\f0 {0} : {1}";
            _nameFormatWithoutSymbol = @"\f0 {0} : {1}";
        }

        private void InitializeContentDropList()
        {
            // The flag must wrap the assignment, because setting SelectedIndex raises
            // SelectedIndexChanged synchronously.
            _dontRespondToContentChange = true;
            comboBoxContent.SelectedIndex = (int)_content;
            _dontRespondToContentChange = false;
        }

        #endregion

        #region Event Handlers

        private void label_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the press point for the drag threshold, relative to the label. Any press
            // other than a right one clears the pending right-click label.
            _mouseDownPoint = e.Location;
            _rightClickMouseDownLabel = e.Button == MouseButtons.Right ? sender : null;
        }

        private void label_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int horizontalMove = e.X - _mouseDownPoint.X;
                int verticalMove = e.Y - _mouseDownPoint.Y;

                // A drag starts only once the pointer has moved at least the system double-click
                // size on either axis. With a 4×4 size, a 4-pixel move starts it and a 3-pixel
                // move does not, so a double-click is not mistaken for a drag.
                if (Math.Abs(horizontalMove) >= SystemInformation.DoubleClickSize.Width ||
                    Math.Abs(verticalMove) >= SystemInformation.DoubleClickSize.Height)
                {
                    RotatingLabel label = sender as RotatingLabel;
                    if (label != null && label.Tag is IVariableDisplay)
                    {
                        // The variable object itself is the drag data, allowing copy or move.
                        DoDragDrop(label.Tag, DragDropEffects.Copy | DragDropEffects.Move);
                    }
                }
            }
        }

        private void label_DoubleClick(object sender, EventArgs e)
        {
            RotatingLabel label = sender as RotatingLabel;
            if (label != null && 
                label.Tag is IVariableDisplay && 
                ActiveGraphTab != null)
            {
                ActiveGraphTab.VariablesHelper.AddVariable(label.Tag as IVariableDisplay);
            }
        }

        private void label_MouseUp(object sender, MouseEventArgs e)
        {
            // The menu opens only when the button is released over the same label that got the
            // right-button press. A release after a left press fails this test because MouseDown
            // cleared the field.
            if (sender == _rightClickMouseDownLabel)
            {
                RotatingLabel label = sender as RotatingLabel;
                if (label != null && label.Tag is IVariableDisplay && ActiveGraphTab != null)
                {
                    _contextMenuVariable = label.Tag as IVariableDisplay;
                    List<string> assignedAxes = ActiveGraphTab.VariablesHelper.AxesShowingVariable(_contextMenuVariable);
                    // Menu item names are the axis identifiers, so an item is ticked exactly when
                    // the active graph already shows this variable on that axis.
                    foreach (ToolStripMenuItem item in contextMenuStripLabel.Items)
                    {
                        item.Checked = assignedAxes.Contains(item.Name);

                    }

                    bool isList = _contextMenuVariable.IsVariableList;

                    // For a variable list only the X1 item stays visible.
                    contextMenuStripLabel.Items["Y1"].Visible = !isList;
                    contextMenuStripLabel.Items["Y2"].Visible = !isList;
                    contextMenuStripLabel.Items["Y3"].Visible = !isList;
                    contextMenuStripLabel.Items["Y4"].Visible = !isList;

                    contextMenuStripLabel.Show(label, e.Location);
                }
            }
        }


        /// <summary>
        /// Typing always switches the content filter to All, so a search spans every group. The
        /// flag stops the combo box change from rebuilding twice.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            _searchText = textBox1.Text.ToLower();

            // Force it to display "All".
            _content = GraphVariableSelectionContent.All;
            InitializeContentDropList();

            UpdateList();

            buttonClearSearch.Visible = !string.IsNullOrEmpty(textBox1.Text);
        }

        private void buttonDone_Click(object sender, EventArgs e)
        {
            if (ActiveGraphTab != null)
            {
                ActiveGraphTab.VariablesHelper.IsVariableAdjustMode = false;
            }
        }

        /// <summary>
        /// Toggles the variable on the clicked axis: a ticked item removes it and an unticked one
        /// adds it. The item's Name gives the axis, and _contextMenuVariable was set by the
        /// preceding label_MouseUp.
        /// </summary>
        private void context_Click(object sender, EventArgs e)
        {
            if (ActiveGraphTab != null && sender is ToolStripMenuItem)
            {
                if ((sender as ToolStripMenuItem).Checked)
                {
                    ActiveGraphTab.VariablesHelper.RemoveVariable(_contextMenuVariable.Id, (sender as ToolStripMenuItem).Name);
                }
                else
                {
                    ActiveGraphTab.VariablesHelper.AddVariable(_contextMenuVariable, (sender as ToolStripMenuItem).Name);
                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (ActiveGraphTab != null)
            {
                ActiveGraphTab.VariablesHelper.CancelEdit();
            }
        }

        private void buttonClearSearch_Click(object sender, EventArgs e)
        {
            // Clearing the text raises TextChanged, which rebuilds the list and hides this button.
            textBox1.Text = string.Empty;
        }

        private void comboBoxContent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_dontRespondToContentChange)
            {
                // The combo index is cast directly to the content enum, so item order in the
                // drop-down must match the enum's order.
                _content = (GraphVariableSelectionContent)comboBoxContent.SelectedIndex;
                UpdateList();
            }
        }
        #endregion


        /// <summary>
        /// Only the rendered text of existing labels is refreshed; filtering and order are
        /// unchanged. Labels whose Tag is not a Variable instance keep their old text.
        /// </summary>
        private void VariablePreferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            InitializePreferences();
            IVariablePreferences preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            panelVariableList.SuspendRedraw();
            try
            {
                foreach (var label in panelVariableList.Controls)
                {
                    Variable variable = (label as RotatingLabel).Tag as Variable;
                    if (variable != null)
                    {
                        VariableWrapper wrapper = new VariableWrapper(variable, preferences, null, true, Font)
                        {
                            NameFormatWithSymbol = _nameFormatWithSymbol,
                            NameFormatWithoutSymbol = _nameFormatWithoutSymbol
                        };
                        (label as RotatingLabel).RichTextPackage = wrapper.ToString();
                    }
                }

            }
            finally
            {
                panelVariableList.ResumeRedraw();
            }
        }

        private void resetLayoutToMyDefaultsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OnResetToDefaults?.Invoke(this, e);
        }

        private void resetToFactoryDefaultsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OnResetToFactoryDefaults?.Invoke(this, e);
        }

        private void useAsMyDefaultsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OnSetAsDefaults?.Invoke(this, e);
        }

        private void loadLayoutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OnLoadLayout?.Invoke(this, e);
        }

        private void saveLayoutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OnSaveLayout?.Invoke(this, e);
        }

        /// <summary>
        /// Unhooks the label handlers and the preference subscription before disposing designer
        /// components, so the preferences object no longer holds a reference to this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                DisconnectFromLabels();
                (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferences_PreferenceChanged;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. It creates the two context menus, the search and content
        /// controls, and the buttons, and wires their events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphVariableSelection));
            this.panelVariables = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.menuButtonDefaults = new CalroVex.CommonComponents.GeneralUI.MenuButton();
            this.contextMenuStripLayouts = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetLayoutToMyDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToFactoryDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useAsMyDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.loadLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBoxContent = new System.Windows.Forms.ComboBox();
            this.buttonClearSearch = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDone = new System.Windows.Forms.Button();
            this.panelVariableList = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.labelContent = new System.Windows.Forms.Label();
            this.labelSearch = new System.Windows.Forms.Label();
            this.contextMenuStripLabel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.X1 = new System.Windows.Forms.ToolStripMenuItem();
            this.Y1 = new System.Windows.Forms.ToolStripMenuItem();
            this.Y2 = new System.Windows.Forms.ToolStripMenuItem();
            this.Y3 = new System.Windows.Forms.ToolStripMenuItem();
            this.Y4 = new System.Windows.Forms.ToolStripMenuItem();
            this.panelVariables.SuspendLayout();
            this.contextMenuStripLayouts.SuspendLayout();
            this.contextMenuStripLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelVariables
            // 
            resources.ApplyResources(this.panelVariables, "panelVariables");
            this.panelVariables.Controls.Add(this.label2);
            this.panelVariables.Controls.Add(this.menuButtonDefaults);
            this.panelVariables.Controls.Add(this.comboBoxContent);
            this.panelVariables.Controls.Add(this.buttonClearSearch);
            this.panelVariables.Controls.Add(this.buttonCancel);
            this.panelVariables.Controls.Add(this.buttonDone);
            this.panelVariables.Controls.Add(this.panelVariableList);
            this.panelVariables.Controls.Add(this.textBox1);
            this.panelVariables.Controls.Add(this.labelContent);
            this.panelVariables.Controls.Add(this.labelSearch);
            this.panelVariables.Name = "panelVariables";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label2.Name = "label2";
            // 
            // menuButtonDefaults
            // 
            resources.ApplyResources(this.menuButtonDefaults, "menuButtonDefaults");
            this.menuButtonDefaults.Menu = this.contextMenuStripLayouts;
            this.menuButtonDefaults.MenuPlacement = CalroVex.CommonComponents.GeneralUI.MenuButton.MenuPosition.BelowRight;
            this.menuButtonDefaults.Name = "menuButtonDefaults";
            this.menuButtonDefaults.UseVisualStyleBackColor = true;
            // 
            // contextMenuStripLayouts
            // 
            this.contextMenuStripLayouts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetLayoutToMyDefaultsToolStripMenuItem,
            this.resetToFactoryDefaultsToolStripMenuItem,
            this.useAsMyDefaultsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.loadLayoutToolStripMenuItem,
            this.saveLayoutToolStripMenuItem});
            this.contextMenuStripLayouts.Name = "contextMenuStripDefaults";
            resources.ApplyResources(this.contextMenuStripLayouts, "contextMenuStripLayouts");
            // 
            // resetLayoutToMyDefaultsToolStripMenuItem
            // 
            this.resetLayoutToMyDefaultsToolStripMenuItem.Name = "resetLayoutToMyDefaultsToolStripMenuItem";
            resources.ApplyResources(this.resetLayoutToMyDefaultsToolStripMenuItem, "resetLayoutToMyDefaultsToolStripMenuItem");
            this.resetLayoutToMyDefaultsToolStripMenuItem.Click += new System.EventHandler(this.resetLayoutToMyDefaultsToolStripMenuItem_Click);
            // 
            // resetToFactoryDefaultsToolStripMenuItem
            // 
            this.resetToFactoryDefaultsToolStripMenuItem.Name = "resetToFactoryDefaultsToolStripMenuItem";
            resources.ApplyResources(this.resetToFactoryDefaultsToolStripMenuItem, "resetToFactoryDefaultsToolStripMenuItem");
            this.resetToFactoryDefaultsToolStripMenuItem.Click += new System.EventHandler(this.resetToFactoryDefaultsToolStripMenuItem_Click);
            // 
            // useAsMyDefaultsToolStripMenuItem
            // 
            this.useAsMyDefaultsToolStripMenuItem.Name = "useAsMyDefaultsToolStripMenuItem";
            resources.ApplyResources(this.useAsMyDefaultsToolStripMenuItem, "useAsMyDefaultsToolStripMenuItem");
            this.useAsMyDefaultsToolStripMenuItem.Click += new System.EventHandler(this.useAsMyDefaultsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // loadLayoutToolStripMenuItem
            // 
            this.loadLayoutToolStripMenuItem.Name = "loadLayoutToolStripMenuItem";
            resources.ApplyResources(this.loadLayoutToolStripMenuItem, "loadLayoutToolStripMenuItem");
            this.loadLayoutToolStripMenuItem.Click += new System.EventHandler(this.loadLayoutToolStripMenuItem_Click);
            // 
            // saveLayoutToolStripMenuItem
            // 
            this.saveLayoutToolStripMenuItem.Name = "saveLayoutToolStripMenuItem";
            resources.ApplyResources(this.saveLayoutToolStripMenuItem, "saveLayoutToolStripMenuItem");
            this.saveLayoutToolStripMenuItem.Click += new System.EventHandler(this.saveLayoutToolStripMenuItem_Click);
            // 
            // comboBoxContent
            // 
            this.comboBoxContent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContent.FormattingEnabled = true;
            this.comboBoxContent.Items.AddRange(new object[] {
            resources.GetString("comboBoxContent.Items"),
            resources.GetString("comboBoxContent.Items1"),
            resources.GetString("comboBoxContent.Items2"),
            resources.GetString("comboBoxContent.Items3")});
            resources.ApplyResources(this.comboBoxContent, "comboBoxContent");
            this.comboBoxContent.Name = "comboBoxContent";
            this.comboBoxContent.SelectedIndexChanged += new System.EventHandler(this.comboBoxContent_SelectedIndexChanged);
            // 
            // buttonClearSearch
            // 
            resources.ApplyResources(this.buttonClearSearch, "buttonClearSearch");
            this.buttonClearSearch.Image = global::Trios.Properties.Resources.cross16;
            this.buttonClearSearch.Name = "buttonClearSearch";
            this.buttonClearSearch.UseVisualStyleBackColor = true;
            this.buttonClearSearch.Click += new System.EventHandler(this.buttonClearSearch_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonDone
            // 
            resources.ApplyResources(this.buttonDone, "buttonDone");
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.UseVisualStyleBackColor = true;
            this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
            // 
            // panelVariableList
            // 
            resources.ApplyResources(this.panelVariableList, "panelVariableList");
            this.panelVariableList.BackColor = System.Drawing.SystemColors.Window;
            this.panelVariableList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelVariableList.Name = "panelVariableList";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // labelContent
            // 
            resources.ApplyResources(this.labelContent, "labelContent");
            this.labelContent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelContent.Name = "labelContent";
            // 
            // labelSearch
            // 
            resources.ApplyResources(this.labelSearch, "labelSearch");
            this.labelSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelSearch.Name = "labelSearch";
            // 
            // contextMenuStripLabel
            // 
            resources.ApplyResources(this.contextMenuStripLabel, "contextMenuStripLabel");
            this.contextMenuStripLabel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.X1,
            this.Y1,
            this.Y2,
            this.Y3,
            this.Y4});
            this.contextMenuStripLabel.Name = "contextMenuStrip1";
            // 
            // X1
            // 
            this.X1.Name = "X1";
            resources.ApplyResources(this.X1, "X1");
            this.X1.Tag = "";
            this.X1.Click += new System.EventHandler(this.context_Click);
            // 
            // Y1
            // 
            this.Y1.Name = "Y1";
            resources.ApplyResources(this.Y1, "Y1");
            this.Y1.Tag = "";
            this.Y1.Click += new System.EventHandler(this.context_Click);
            // 
            // Y2
            // 
            this.Y2.Name = "Y2";
            resources.ApplyResources(this.Y2, "Y2");
            this.Y2.Tag = "";
            this.Y2.Click += new System.EventHandler(this.context_Click);
            // 
            // Y3
            // 
            this.Y3.Name = "Y3";
            resources.ApplyResources(this.Y3, "Y3");
            this.Y3.Tag = "";
            this.Y3.Click += new System.EventHandler(this.context_Click);
            // 
            // Y4
            // 
            this.Y4.Name = "Y4";
            resources.ApplyResources(this.Y4, "Y4");
            this.Y4.Click += new System.EventHandler(this.context_Click);
            // 
            // GraphVariableSelection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.panelVariables);
            this.Name = "GraphVariableSelection";
            this.panelVariables.ResumeLayout(false);
            this.panelVariables.PerformLayout();
            this.contextMenuStripLayouts.ResumeLayout(false);
            this.contextMenuStripLabel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Designer-created child controls. X1 and Y1 to Y4 are the axis items of the label context
        /// menu, and their Name values are used as axis identifiers.
        /// </summary>
        private Panel panelVariables;
        private TextBox textBox1;
        private Label labelSearch;
        private Panel panelVariableList;
        private Button buttonDone;
        private ContextMenuStrip contextMenuStripLabel;
        private ToolStripMenuItem X1;
        private ToolStripMenuItem Y1;
        private ToolStripMenuItem Y2;
        private ToolStripMenuItem Y3;
        private ToolStripMenuItem Y4;
        private Button buttonClearSearch;
        private ContextMenuStrip contextMenuStripLayouts;
        private ToolStripMenuItem useAsMyDefaultsToolStripMenuItem;
        private ToolStripMenuItem resetLayoutToMyDefaultsToolStripMenuItem;
        private Button buttonCancel;
        private ComboBox comboBoxContent;
        private Label labelContent;
        private MenuButton menuButtonDefaults;
        private ToolStripMenuItem resetToFactoryDefaultsToolStripMenuItem;
        private Label label2;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem loadLayoutToolStripMenuItem;
        private ToolStripMenuItem saveLayoutToolStripMenuItem;
    }
}
