/*
 * Shows a borderless in-place editor laid exactly over a tree node or list view subitem. Depending
 * on the control type, it uses a text box, combo box, check box or read-only path box with a
 * browse button. The constructor reads the item's NodeObj from its Tag and fills the chosen
 * editor; OnShown then positions the form and sets the flag that lets move, resize and leave
 * events act. Leaving, deactivating or pressing Enter closes the form, and OnClosed writes the
 * edited text back into the node text and NodeObj.nodeData. Children of a TADoubleArraySet node
 * take a separate path, which rebuilds or re-parses the point list and then triggers a method run
 * on the main form. After a normal commit, EditorClosed is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Media;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalDMCComponents
{
    // generic edit class to be used with Tree's and Lists in the VELLALORMainForm
    public class ParamEditForm<T> : Form
    {

		/// <summary>
		/// Static, so each closed generic type (TreeNode, ListViewSubItem) has its own subscriber
		/// list; OnClosed raises both lists regardless of T.
		/// </summary>
		public static event EventHandler<EventArgs> EditorClosed;

        private const int MOUSEEVENTF_LEFTDOWN = 0x02;
        private const int MOUSEEVENTF_LEFTUP = 0x04;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x08;
        private const int MOUSEEVENTF_RIGHTUP = 0x10;

        /// <summary>
        /// Chooses which editor InitialControls reveals and how updateForm lays it out; updateForm
        /// throws NotSupportedException for any other value.
        /// </summary>
        private controlType _ctrlType = controlType.textBox;
        private Rectangle _rect;
        /// <summary>
        /// The revealed editor control; its runtime type picks the commit branch in OnClosed.
        /// </summary>
        private object _retObj = null;
        /// <summary>
        /// False until OnShown has positioned the form, so earlier Move/Resize/Leave events do
        /// nothing. It is reset before Close so repeated leave events close only once.
        /// </summary>
        private bool _initilized = false;

        /// <summary>
        /// The TreeView or ListView hosting the edited item; it supplies screen coordinates and,
        /// for trees, the selected node checked for a TADoubleArraySet parent.
        /// </summary>
        private System.Windows.Forms.Control workingControl;
        /// <summary>
        /// Expected to be a TreeNode or ListViewItem.ListViewSubItem; every accessor below throws
        /// NotSupportedException for anything else.
        /// </summary>
        private T _selectedItem;
        private Form holdingForm; // the parent form where the TreeView or listview is displayed


        /// <summary>
        /// A null item closes the form immediately, without building controls. Otherwise the label
        /// shows the item's Name. It is overridden for children of a TADoubleArraySet: "Number of
        /// points" for the count node, and "Measured, Correct" for point nodes.
        /// </summary>
        public ParamEditForm(System.Windows.Forms.Control theControl, T controlItem, controlType ctrlType)
        {
            this.workingControl = theControl;
            this._selectedItem = controlItem;
            _ctrlType = ctrlType;


            this.holdingForm = theControl.FindForm();
            if (this._selectedItem == null)
                this.Close();
            else
            {
                InitializeComponent();
                this.lblText.Text = GetTreeNodeName();
				if ((theControl as TreeView).SelectedNode.Parent.Tag is TADoubleArraySet)
				{
					if (theControl is TreeView && (theControl as TreeView).SelectedNode.Text.Contains("Number of points = "))
						lblText.Text = "Number of points";
					else
						lblText.Text = "Measured, Correct";
				}

                this.InitialControls();

            }
        }

        /// <summary>
        /// Only one editor is made visible and enabled; the rest stay hidden as the designer left
        /// them.
        /// </summary>
        private void InitialControls()
        {
            NodeObj obj = getTreeNodeObject();

            if (_ctrlType == controlType.textBox)
            {
                textBox.Visible = true;
                textBox.Enabled = true;
                _retObj = textBox;
                if (obj!=null)
                {
                // Byte arrays are shown as hyphenated hex, e.g. {0x0A, 0xFF} becomes "0A-FF";
                // OnClosed strips the hyphens to parse it back.
                if (obj.nodeData.GetType() == typeof(Byte[]))
                    textBox.Text = BitConverter.ToString((Byte[])obj.nodeData);
                else
                    textBox.Text = obj.nodeData.ToString();

                }
                else if ((workingControl as TreeView).SelectedNode.Parent.Tag is TADoubleArraySet && !(workingControl as TreeView).SelectedNode.Text.Contains("Number of points = "))
                {
                    
                    // Point nodes have no NodeObj, so their existing "measured, correct" text is
                    // edited directly.
                    textBox.Text=(workingControl as TreeView).SelectedNode.Text;
                    
                }

                textBox.SelectionStart = 0;
            }
            else if (_ctrlType == controlType.comboBox)
            {
                comboBox.Visible = true;
                comboBox.Enabled = true;
                _retObj = comboBox;
                // Removes the designer's placeholder items. If nodeData is not a TACommandType,
                // the list stays empty and nothing is selected.
                comboBox.Items.Clear();

                if (obj.nodeData is TACommandType)
                {
                    TACommandType tmp = TACommandType.TAGET_VALUE;
                    // Reflection on an enum also returns its value__ instance field, whose type is
                    // the underlying integer; the type filter keeps only the named members.
                    FieldInfo[] fields = tmp.GetType().GetFields();
                    for (int i = 0; i < fields.Length; i++)
                        if (fields[i].FieldType == typeof(TACommandType))
                            comboBox.Items.Add(fields[i].GetValue(tmp));


                }

                if (comboBox.Items.Count > 0)
                {
                    // FindStringExact returns -1 when the current value has no matching entry,
                    // which leaves the combo box unselected.
                    int seti = comboBox.FindStringExact(obj.nodeData.ToString());
                    comboBox.SelectedIndex = seti;
                }
            }
            else if (_ctrlType == controlType.checkBox)
            {
                ckBox.Visible = true;
                ckBox.Enabled = true;
                _retObj = ckBox;
                // Throws InvalidCastException unless nodeData is a boxed bool.
                ckBox.Checked = (bool)obj.nodeData;
            }
            else if (_ctrlType == controlType.browseButton)
            {
                lblText.Visible = false;
                textBox.Visible = true;
                textBox.Enabled = true;
                textBox.ReadOnly = true;
                btBrowseFile.Visible = true;
                // The button is the result holder, so OnClosed commits textBox.Text as a path.
                _retObj = btBrowseFile;

                textBox.Text = obj.nodeData.ToString();
                textBox.SelectionStart = 0;
            }
        }
        
        private void OnLeave(object sender, System.EventArgs e)
        {
            // Staying on the browse button keeps the form open while the file dialog is used.
            if (_initilized && ActiveControl != btBrowseFile)
            {
                _initilized = false;
                Close();
            }
        }

        internal void OnLocationSizeChanged(object sender, System.EventArgs e)
        {
            if (_initilized == true)
                updateForm();
        }

        /// <summary>
        /// Covers the item's on-screen rectangle, one pixel higher and three taller. Example: at
        /// form width 200 with the label at left 2 and width 35, the editor starts at 41 and is 158
        /// wide, ending at 199.
        /// </summary>
        private void updateForm()
        {
            _rect = this.getTreeNodeRect();
            this.Left = _rect.Left;
            this.Top = _rect.Top - 1;
            this.Width = _rect.Width;
            this.Height = _rect.Height + 3;

            if (_ctrlType == controlType.textBox)
            {
                textBox.Left = lblText.Right + 4;
                textBox.Width = Width - lblText.Width - 7;
            }
            else if (_ctrlType == controlType.comboBox)
            {
                comboBox.Left = lblText.Right + 4;
                comboBox.Width = Width - lblText.Width - 7;
            }
            else if (_ctrlType == controlType.checkBox)
            {
                ckBox.Left = lblText.Right + 4;
                ckBox.Width = Width - lblText.Width - 7;
            }
            else if (_ctrlType == controlType.browseButton)
            {
                textBox.Left = lblText.Left;
                textBox.Width = Width - btBrowseFile.Width - 7;
            }
            else throw new NotSupportedException();
        }

        private NodeObj getTreeNodeObject()
        {
            if (this._selectedItem is System.Windows.Forms.TreeNode)
            {
                // ChangeType with the value's own type hands the object back unchanged, so this
                // acts as a cast. A Tag that is not a NodeObj throws here, and a null Tag yields
                // null.
                TreeNode treeNode = (TreeNode)Convert.ChangeType(_selectedItem, typeof(TreeNode));

                return (NodeObj)(treeNode.Tag);
            }
            else if (this._selectedItem is System.Windows.Forms.ListViewItem.ListViewSubItem)
            {
                ListViewItem.ListViewSubItem lvsi = (ListViewItem.ListViewSubItem)Convert.ChangeType(_selectedItem, typeof(ListViewItem.ListViewSubItem));
                return (NodeObj)(lvsi.Tag);
            }

            throw new NotSupportedException();
        }

        private string GetTreeNodeName()
        {
            if (this._selectedItem is System.Windows.Forms.TreeNode)
            {
                TreeNode treeNode = (TreeNode)Convert.ChangeType(_selectedItem, typeof(TreeNode));

                return treeNode.Name;
            }
            else if (this._selectedItem is System.Windows.Forms.ListViewItem.ListViewSubItem)
            {
                ListViewItem.ListViewSubItem lvsi = (ListViewItem.ListViewSubItem)Convert.ChangeType(_selectedItem, typeof(ListViewItem.ListViewSubItem));
                return lvsi.Name;
            }

            throw new NotSupportedException();
        }

        private string GetTreeNodeText()
        {
            if (this._selectedItem is System.Windows.Forms.TreeNode)
            {
                TreeNode treeNode = (TreeNode)Convert.ChangeType(_selectedItem, typeof(TreeNode));

                return treeNode.Text;
            }
            else if (this._selectedItem is System.Windows.Forms.ListViewItem.ListViewSubItem)
            {
                ListViewItem.ListViewSubItem lvsi = (ListViewItem.ListViewSubItem)Convert.ChangeType(_selectedItem, typeof(ListViewItem.ListViewSubItem));
                return lvsi.Text;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Finds the column under a probe point 2 pixels into the subitem by summing column widths.
        /// Example: widths 100 and 80 with the subitem at X 100 give probe 102, which falls in the
        /// second span (100 to 180), so 80 is returned. It returns -1 if no column contains the
        /// probe.
        /// </summary>
        private int GetColumnWidth(ListViewItem.ListViewSubItem lvsi)
        {
            int ret = -1;
            if (!(this.workingControl is ListView))
                throw new NotSupportedException();
            ListView lv = (ListView)this.workingControl;
            int x = lvsi.Bounds.X + 2, xEnd = 0;
            for (int i = 0; i < lv.Columns.Count; i++)
            {
                if ((x > xEnd) && (x < lv.Columns[i].Width + xEnd))
                {
                    return lv.Columns[i].Width;
                }
                xEnd += lv.Columns[i].Width;
            }
            return ret;
        }

        private Rectangle getTreeNodeRect()
        {
            if (this._selectedItem is System.Windows.Forms.TreeNode)
            {
                TreeNode treeNode = (TreeNode)Convert.ChangeType(_selectedItem, typeof(TreeNode));

                // A tree node's editor spans from the node's left edge to the control's right
                // client edge.
                Rectangle r = new Rectangle(treeNode.Bounds.Left, treeNode.Bounds.Top, workingControl.ClientSize.Width - treeNode.Bounds.Left, treeNode.Bounds.Height);

                r = workingControl.RectangleToScreen(r);
                return r;
            }
            else if (this._selectedItem is System.Windows.Forms.ListViewItem.ListViewSubItem)
            {
                ListViewItem.ListViewSubItem lvsi = (ListViewItem.ListViewSubItem)Convert.ChangeType(_selectedItem, typeof(ListViewItem.ListViewSubItem));
                Rectangle r = new Rectangle(lvsi.Bounds.Left, lvsi.Bounds.Top,GetColumnWidth(lvsi), lvsi.Bounds.Height);

                r = workingControl.RectangleToScreen(r);
                return r;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns false when the text is unchanged; OnClosed writes nodeData only on true, so an
        /// untouched edit leaves the value alone.
        /// </summary>
        private bool SetTreeNodeText(string text)
        {
            if (this._selectedItem is System.Windows.Forms.TreeNode)
            {
                TreeNode treeNode = (TreeNode)Convert.ChangeType(_selectedItem, typeof(TreeNode));
                if (treeNode.Text == text)
                    return false;
                treeNode.Text = text;
            }
            else if (this._selectedItem is System.Windows.Forms.ListViewItem.ListViewSubItem)
            {
                ListViewItem.ListViewSubItem lvsi = (ListViewItem.ListViewSubItem)Convert.ChangeType(_selectedItem, typeof(ListViewItem.ListViewSubItem));
                if (lvsi.Text == text)
                    return false;
                lvsi.Text = text;
            }
            else throw new NotSupportedException();
            return true;
        }

        private void OnClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            bool bUpdate = false;

            try
            {
                NodeObj obj = getTreeNodeObject();

                // TADoubleArraySet children are handled here and return early, so they never reach
                // the generic commit or EditorClosed below.
                if ((workingControl as TreeView).SelectedNode.Parent.Tag is TADoubleArraySet)
                {
                    TreeNode trn = (TreeNode)Convert.ChangeType(_selectedItem, typeof(TreeNode));
                    if (GetTreeNodeText().Contains("Number of points = "))
                    {
                        if (trn != null)
                        {
                            TADoubleArraySet tads = trn.Parent.Tag as TADoubleArraySet;
                            int val = 0;
                            // Unparsable input leaves val at 0.
                            int.TryParse(textBox.Text, out val);
                            tads.Points.value = val;

                            // On this early return Points.value has already been set, and the
                            // children are not rebuilt.
                            if (tads.Correct.Length > tads.Points.max)
                            {
                                MessageBox.Show("The number of point cannot exceed " + tads.Points.max + " set by the instrument");
                                return;
                            }

                            TreeNode t = trn.Parent;
                            // The parent's children are discarded and regenerated by the main form
                            // from the updated set.
                            t.Nodes.Clear();
                            (holdingForm as VELLALORMainForm).fillResultTree(t, tads);
                        }
                    }
                    else
                    {
                        string[] vals = textBox.Text.Split(',');
                        if (vals.Length != 2)
                        {
                            MessageBox.Show("Incorrect data format. The values need to be separated by a Comma.");
                            return;
                        }

                        double newMeasured;
                        double newCorrect;
                        // If either half fails to parse, the node text stays as it was, but the
                        // whole set is still re-read from all child texts.
                        if (double.TryParse(vals[0], out newMeasured) && double.TryParse(vals[1], out newCorrect))
                        {
                            trn.Text = String.Format(" {0}, {1}", newMeasured, newCorrect);
                        }
                        updateDoubleArraySet(trn.Parent);
                    }

                    (holdingForm as VELLALORMainForm).OnExecuteMethodR((holdingForm as VELLALORMainForm).butExeMiniR, EventArgs.Empty);
                    return;
                }

                // Decides the conversion below; a type not listed changes only the displayed text.
                Type objType = getTreeNodeObject().nodeData.GetType();

                if (_retObj is TextBox)
                {
                    // Named items are shown as "Name = value"; unnamed ones show the bare value.
                    if (GetTreeNodeName().Length > 0)
                        bUpdate = SetTreeNodeText(GetTreeNodeName() + " = " + ((TextBox)_retObj).Text);
                    else
                        bUpdate = SetTreeNodeText(((TextBox)_retObj).Text);
                    if (bUpdate)
                    {
                        if (objType == typeof(System.String))
                            obj.nodeData = ((TextBox)_retObj).Text;
                        else if (objType == typeof(bool))
                            obj.nodeData = ((TextBox)_retObj).Text == "true" ? true : false;

                        else if (objType == typeof(Byte[]))
                        {
                            string s = ((TextBox)_retObj).Text;
                            s = s.Replace("-", "");
                            obj.nodeData = BrivoTo.HexToBytes(s);
                        }
                        else if (objType == typeof(int))
                            obj.nodeData = Convert.ToInt32(((TextBox)_retObj).Text, CultureInfo.CurrentCulture);
                        else if (objType == typeof(double))
                            obj.nodeData = Convert.ToDouble(((TextBox)_retObj).Text, CultureInfo.CurrentCulture);
                        else if (objType == typeof(DateTime))
                            obj.nodeData = Convert.ToDateTime(((TextBox)_retObj).Text, CultureInfo.CurrentCulture);
                    }
                }
                else if (_retObj is ComboBox)
                {
                    if (((ComboBox)_retObj).SelectedItem != null)
                    {
                        bUpdate = SetTreeNodeText(GetTreeNodeName() + " = " + ((ComboBox)_retObj).SelectedItem.ToString());
                        if (bUpdate)
                        {
                            if (obj.nodeData.GetType() == typeof(TACommandType))
                            {
                                // Stores the index as an int rather than the enum item, so
                                // nodeData's type changes after this commit.
                                obj.nodeData = ((ComboBox)_retObj).SelectedIndex;
                            }
                            else
                            {
                                obj.nodeData = ((ComboBox)_retObj).SelectedItem.ToString();
                            }
                        }
                    }
                }
                else if (_retObj is CheckBox)
                {
                    bUpdate = SetTreeNodeText(GetTreeNodeName() + " = " + ((CheckBox)_retObj).Text);
                    if (bUpdate)
                        obj.nodeData = ((CheckBox)_retObj).Text == "true" ? true : false;
                }
                else if (_retObj is Button) // browse file button
                {
                    bUpdate = SetTreeNodeText(textBox.Text);
                    if (bUpdate && objType == typeof(System.String))
                        obj.nodeData = textBox.Text;
                }
            }
            catch (Exception ex)
            {
                // The error is shown, then rethrown out of the FormClosed handler; the events
                // below are skipped.
                MessageBox.Show(ex.ToString(), "ParamEditForm.OnClose()", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;
            }
            finally
            {
            }

            DialogResult = DialogResult.OK;
            // The ListView subscribers receive this form as sender, while the TreeView subscribers
            // below receive the edited item.
            if (ParamEditForm<ListViewItem.ListViewSubItem>.EditorClosed != null)
                ParamEditForm<ListViewItem.ListViewSubItem>.EditorClosed(this, System.EventArgs.Empty);

            if (ParamEditForm<TreeNode>.EditorClosed != null)
                ParamEditForm<TreeNode>.EditorClosed(this._selectedItem, EventArgs.Empty);
        }

        /// <summary>
        /// Child 0 is skipped, and child i fills array slot i-1. Example: child 3 with text " 1.5,
        /// 2.0" sets Measured[2] to 1.5 and Correct[2] to 2.0.
        /// </summary>
        private void updateDoubleArraySet(TreeNode treeNode)
        {
            TADoubleArraySet tads = treeNode.Tag as TADoubleArraySet;

            for (int i = 1; i < treeNode.Nodes.Count; i++)
            {
                string[] vals = treeNode.Nodes[i].Text.Split(',');
                // A malformed child stops the loop, leaving the earlier slots already written and
                // the later ones untouched.
                if (vals.Length != 2)
                {
                    MessageBox.Show("Incorrect data format. The values need to be separated by a Comma.");
                    return;
                }

                double newMeasured;
                double newCorrect;
                if (double.TryParse(vals[0], out newMeasured) && double.TryParse(vals[1], out newCorrect))
                {
					// if a value has been deleted - subtract one from
					// tads.Points.value
					if (newMeasured == 0 || newCorrect == 0)
					{
						// A zero in either value lowers the point count by one for every such
						// child on every pass.
						tads.Points.value -= 1;
					}
					tads.Measured[i - 1].value = newMeasured;
                  tads.Correct[i - 1].value = newCorrect;
                }
            }
        }

        /// <summary>
        /// Layout runs before the flag is set, so the form is placed before any leave or resize
        /// handling can close or move it.
        /// </summary>
        private void OnShown(object sender, System.EventArgs e)
        {
            updateForm();

            _initilized = true;
            this.Activate();
		}

        private void OnCheckChanged(object sender, EventArgs e)
        {
            // Keeps the text in step with Checked, since OnClosed commits the text, not Checked.
            ckBox.Text = ckBox.Checked ? "true" : "false";
        }

        private void OnBrowseFile(object sender, EventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.InitialDirectory = textBox.Text;
            openFileDlg.Filter = "C# source files (*.cs)|*.cs|All files (*.*)|*.*";
            openFileDlg.FilterIndex = 1;
            openFileDlg.RestoreDirectory = true;
            // A name that doesn't exist may be chosen, but the form closes only when the file
            // exists; otherwise focus returns to the text box for further editing.
            openFileDlg.CheckFileExists = false;
            openFileDlg.DefaultExt = "cs";

            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                textBox.Text = openFileDlg.FileName;
                textBox.Update();
                if (File.Exists(textBox.Text))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
            }
            this.ActiveControl = textBox;
            textBox.SelectionStart = 0;
        }

        private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter (key value 13) is handled like leaving, which commits and closes the editor.
            if (e.KeyValue == 13)
                OnLeave(sender, EventArgs.Empty);

        }
  

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.ComboBox comboBox;
        private System.Windows.Forms.CheckBox ckBox;
        private System.Windows.Forms.Button btBrowseFile;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All editors start hidden and disabled. Deactivate and Leave go to OnLeave; Move, Resize
        /// and ParentChanged go to OnLocationSizeChanged; FormClosed commits the edit.
        /// </summary>
        private void InitializeComponent()
        {
			this.lblText = new System.Windows.Forms.Label();
			this.ckBox = new System.Windows.Forms.CheckBox();
			this.textBox = new System.Windows.Forms.TextBox();
			this.comboBox = new System.Windows.Forms.ComboBox();
			this.btBrowseFile = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblText.AutoSize = true;
			this.lblText.Location = new System.Drawing.Point(2, 4);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(35, 13);
			this.lblText.TabIndex = 10;
			this.lblText.Text = "label1";
			// 
			// ckBox
			// 
			this.ckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.ckBox.AutoSize = true;
			this.ckBox.Enabled = false;
			this.ckBox.Location = new System.Drawing.Point(103, 3);
			this.ckBox.Name = "ckBox";
			this.ckBox.Size = new System.Drawing.Size(48, 17);
			this.ckBox.TabIndex = 3;
			this.ckBox.Text = "false";
			this.ckBox.UseVisualStyleBackColor = true;
			this.ckBox.Visible = false;
			this.ckBox.Leave += new System.EventHandler(this.OnLeave);
			this.ckBox.CheckedChanged += new System.EventHandler(this.OnCheckChanged);
			// 
			// textBox
			// 
			this.textBox.AcceptsReturn = true;
			this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox.Enabled = false;
			this.textBox.HideSelection = false;
			this.textBox.Location = new System.Drawing.Point(39, 1);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(18, 20);
			this.textBox.TabIndex = 1;
			this.textBox.Visible = false;
			this.textBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
			this.textBox.Leave += new System.EventHandler(this.OnLeave);
			// 
			// comboBox
			// 
			this.comboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox.Enabled = false;
			this.comboBox.FormattingEnabled = true;
			this.comboBox.Items.AddRange(new object[] {
            "abc",
            "123",
            "cdf"});
			this.comboBox.Location = new System.Drawing.Point(63, 0);
			this.comboBox.Name = "comboBox";
			this.comboBox.Size = new System.Drawing.Size(34, 21);
			this.comboBox.TabIndex = 2;
			this.comboBox.Visible = false;
			this.comboBox.Leave += new System.EventHandler(this.OnLeave);
			// 
			// btBrowseFile
			// 
			this.btBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btBrowseFile.Location = new System.Drawing.Point(162, -1);
			this.btBrowseFile.Name = "btBrowseFile";
			this.btBrowseFile.Size = new System.Drawing.Size(23, 23);
			this.btBrowseFile.TabIndex = 11;
			this.btBrowseFile.Text = "...";
			this.btBrowseFile.UseVisualStyleBackColor = true;
			this.btBrowseFile.Visible = false;
			this.btBrowseFile.Click += new System.EventHandler(this.OnBrowseFile);
			// 
			// ParamEditForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(184, 21);
			this.ControlBox = false;
			this.Controls.Add(this.btBrowseFile);
			this.Controls.Add(this.comboBox);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.ckBox);
			this.Controls.Add(this.lblText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParamEditForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Deactivate += new System.EventHandler(this.OnLeave);
			this.ParentChanged += new System.EventHandler(this.OnLocationSizeChanged);
			this.Shown += new System.EventHandler(this.OnShown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnClosed);
			this.Leave += new System.EventHandler(this.OnLeave);
			this.Move += new System.EventHandler(this.OnLocationSizeChanged);
			this.Resize += new System.EventHandler(this.OnLocationSizeChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

       }

        #endregion
    }
}
