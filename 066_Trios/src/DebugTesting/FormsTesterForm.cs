/*
 * Builds a debug window that lists the given Form, UserControl and Panel types in a tree grouped
 * by module. Double-clicking a type creates an instance by reflection and shows it beside this
 * window. Types without a public parameterless constructor are built by recursively creating
 * arguments for their constructors. Once a window is shown, its named controls whose Text property
 * carries BindableAttribute.Yes are listed in a checked list. Checking an item appends a padded
 * marker to that control's Text, and unchecking it restores the text captured when the list was
 * filled. The Form property is the one place that closes the previous window, wires up the new one
 * and refills the list.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using CalroVex.CommonComponents.Graph;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Timers;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ApplicationSupport;

namespace Trios.DebugTesting
{
    public class FormsTesterForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Candidate types passed to the constructor. WriteToTree copies, filters and sorts them on
        /// every rebuild, and the list itself keeps its order.
        /// </summary>
        private List<Type> _types;
        private Form _form;
        /// <summary>
        /// Kept parallel to _controls and to the checked list items, so index i in all three refers
        /// to the same control. ExpandText and ContractText rely on this alignment.
        /// </summary>
        private readonly List<string> _originalText = new List<string>();
        private readonly List<Control> _controls = new List<Control>();
        private const string TextPropertyName = "Text";
        
        /// <summary>
        /// Type last passed to ShowForm. The Reset button creates it again from scratch.
        /// </summary>
        private Type _lastType = null;
        /// <summary>
        /// Kept in a field so that each tree rebuild can dispose the previous bold font before
        /// creating a new one from the tree's current font.
        /// </summary>
        private System.Drawing.Font _boldFont;
        /// <summary>
        /// Types whose parameterized constructors InstantiateType is currently filling. Used to
        /// stop recursion when a constructor parameter needs a type that is already under
        /// construction further up.
        /// </summary>
        private readonly HashSet<Type> _instantiating = new HashSet<Type>();
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonClose;
		private TextBox textBoxLength;
        private CheckBox checkBoxForms;
        private CheckBox checkBoxUserControls;
        private CheckBox checkBoxPanels;

		/// <summary>
		/// Setting a value closes the window currently shown, then shows the new one owned by this
		/// window, hooks its Closing event, enables the buttons and lists its controls. Setting
		/// null only closes the current window.
		/// </summary>
		private Form Form
        {
            get
            {
                return _form;
            }
            set
            {
                // Close runs before _form is reassigned, so the old window's Closing handler
                // clears the checked list and the parallel lists before PopulateCheckedList
                // refills them for the new window.
                if (_form != null)
                {
                    _form.Close();
                }
                _form = value;
                if (_form != null)
                {
					_form.TopLevel = true;
					_form.Show(this);
					// Places the shown window's left edge at this window's right edge, with the
					// same top.
					_form.Location = new System.Drawing.Point(this.Left + this.Width, this.Top);
                    _form.Closing += new CancelEventHandler(_form_Closing);

                    buttonClose.Enabled = true;
                    buttonReset.Enabled = true;
                    buttonSelectAll.Enabled = true;

                    PopulateCheckedList();
                }
            }
        }

        /// <summary>
        /// The list is kept by reference, and the tree is built at once from the designer's
        /// checkbox states, where only Forms starts checked.
        /// </summary>
        public FormsTesterForm(List<Type> formTypes)
        {
            InitializeComponent();
            _types = formTypes;
         
            WriteToTree();
        }

        /// <summary>
        /// Rebuilds the tree from scratch: one root node per module name, and under it one node per
        /// matching type, with the Type stored in Tag for the double-click handler.
        /// </summary>
        private void WriteToTree()
        {
            treeView1.Nodes.Clear();
            // Sort treeview
            string[] keys = new string[_types.Count];
            int k = 0;
            foreach (Type type in _types)
            {
                keys[k++] = type.Name;
            }

            Type[] typesArray = _types.ToArray();

            // Sorts the names and reorders the copied type array in step, so the types follow
            // their simple Name. Array.Sort is not stable, so same-named types from different
            // namespaces end up adjacent but in no set order.
            Array.Sort(keys, typesArray);
            if (_boldFont != null)
            {
                _boldFont.Dispose();
            }
            _boldFont = new System.Drawing.Font(treeView1.Font, System.Drawing.FontStyle.Bold);
            var boldFont = _boldFont;
            bool forms = checkBoxForms.Checked;
            bool userControls = checkBoxUserControls.Checked;
            bool panels = checkBoxPanels.Checked;
            foreach (Type type in typesArray)
            {
                // IsSubclassOf excludes the base classes themselves. None of the three bases
                // derives from another, so a type can match at most one test. Types that match no
                // ticked box are skipped.
                if ((type.IsSubclassOf(typeof(Form)) && forms) || (type.IsSubclassOf(typeof(UserControl)) && userControls)
                    || (type.IsSubclassOf(typeof(Panel)) && panels))
                {
                    bool bold = false;
                    // Bold nodes for which there are resources, and the contained resources are not empty
                    try
                    {
                        // Looks for an embedded resource named "<full type name>.resources". The
                        // node is bold only when that stream exists and its reader yields at least
                        // one entry. Any failure while reading leaves the node in the normal font
                        // instead of stopping the rebuild.
                        var resourceName = string.Format("{0}.resources", type.FullName);
                        Assembly ass = type.Assembly;
                        var res = ass.GetManifestResourceStream(resourceName);
                        if (res != null)
                        {
                            using (IResourceReader reader = new ResourceReader(res))
                            {
                                IDictionaryEnumerator iterator = reader.GetEnumerator();
                                iterator.Reset();
                                if (iterator.MoveNext())
                                {
                                    bold = true;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // Make sure assembly DLL is still grouped
                    string assemblyModuleName = type.Module.Name;
                    // Reuses the module's root node if one with that key already exists, so types
                    // from the same module share one parent. The module name serves as both the
                    // key and the text.
                    System.Windows.Forms.TreeNode parentTreeNode = !treeView1.Nodes.ContainsKey(assemblyModuleName) ? treeView1.Nodes.Add(assemblyModuleName, assemblyModuleName) : treeView1.Nodes[assemblyModuleName];

                    System.Windows.Forms.TreeNode newNode = parentTreeNode.Nodes.Add(type.Name);
                    newNode.Tag = type;
                    if (bold)
                    {
                        // All bold nodes share this one font object. It is disposed and replaced
                        // on the next rebuild, after the tree has been cleared.
                        newNode.NodeFont = boldFont;
                    }
                }
            }
        }

        /// <summary>
        /// A Form instance is shown directly. Any other Control is placed inside a new
        /// FormsTesterBlankForm titled with the type name. An instance that is neither is dropped,
        /// and the current window stays.
        /// </summary>
        private void ShowForm(Type type)
        {
            _lastType = type;

            object instance = null;
            Exception exception;
            instance = InstantiateType(type, out exception);
            if (instance == null)
            {
                // InstantiateType returns null instead of throwing. exception holds the last error
                // it recorded and can be null, which the ?. handles.
                TAMessageBox.Show(MainApp.App.MainForm, "CalroVex TRIOS", "Failed to create form", 
                    MessageBoxIcon.Warning, exception?.ToString());
            }

            Form form = instance as Form;
            if (form != null)
            {
                Form = form;
            }
            else
            {
                var control = instance as Control;
                if (control != null)
                {
					FormsTesterBlankForm blankForm = new FormsTesterBlankForm();
                    blankForm.Text = type.Name;
                    blankForm.Controls.Add(control);
                    // Assigning through the Form property closes any previously shown window
                    // first.
                    Form = blankForm;
                }
            }
        }

        /// <summary>
        /// Empties the list box and both parallel lists together so their indexes stay aligned.
        /// </summary>
        private void ClearCheckedList()
        {
            checkedListBox1.Items.Clear();
            _originalText.Clear();
            _controls.Clear();
        }

        /// <summary>
        /// Appends each qualifying control in depth-first order: its Name as the list item, its
        /// current Text as the value to restore, and the control itself. Items are appended, so the
        /// list must be empty beforehand, which the old window's Closing handler ensures.
        /// </summary>
        private void PopulateCheckedList()
        {
            var container = new List<Control>();

            GetControls(_form, container);
            foreach (var control in container)
            {
                checkedListBox1.Items.Add(control.Name);
                _originalText.Add(control.Text);
                _controls.Add(control);
            }
        }

        /// <summary>
        /// Builds an instance by reflection and returns null on failure, leaving the error in
        /// exception. String and Guid get their empty values. A type with no public constructors
        /// gets an uninitialized object. A type with a public parameterless constructor uses it.
        /// Otherwise each public constructor is tried in the order GetConstructors returns them
        /// until one yields an instance, with every argument built by a recursive call.
        /// </summary>
        private object InstantiateType(Type type, out Exception exception)
        {
            object retval = null;
            exception = null;
            // String has specific handling, since it has no empty constructor, and a parameterized
            // constructor that only creates an empty string, but at runtime reports as the error,
            // "result was not create, was null or was a zero length string"
            if (type == typeof(string))
            {
                retval = string.Empty;
            }
            else if (type == typeof(Guid))
            {
                retval = Guid.Empty;
            }
            else
            {
                // Find the matching constructor and entorpolate paramter values
                ConstructorInfo[] constructors = type.GetConstructors();
                // If no constructors, take who's ever default instance that has no constructors
                // and let the instantiation fail after pre-initialization - Not recommended, since
                // it changes the behavior of the object being instantiated
                if (constructors.Length == 0)
                {
                    try
                    {
                        // Creates the object without running any constructor, so every field holds
                        // its default. For an int parameter, for example, GetConstructors is empty
                        // and this yields a boxed 0. Types that cannot be created this way throw,
                        // leaving retval null.
                        retval = FormatterServices.GetUninitializedObject(type);
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }
                else
                {
                    // Check for default constructor first
                    bool hasEmptyConstructor = false;
                    foreach (ConstructorInfo constructor in constructors)
                    {
                        ParameterInfo[] pars = constructor.GetParameters();
                        if (pars.Length == 0)
                        {
                            hasEmptyConstructor = true;
                        }
                    }

                    if (hasEmptyConstructor)
                    {
                        try
                        {
                            retval = Activator.CreateInstance(type);
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                        }
                    }
                    else
                    {
                        // Marks the type as under construction before recursing. A parameter of
                        // this type, directly or through a chain of constructors, is then passed
                        // as null instead of recursing without end. The mark is removed once every
                        // constructor has been tried.
                        _instantiating.Add(type);
                        int i = 0;
                        // The do-while needs at least one constructor, which holds because this
                        // branch runs only for a non-empty array. Example: for constructors (Foo
                        // a) and (int n, string s), if the first throws, the second is called with
                        // 0 and an empty string.
                        do
                        {
                            var pars = constructors[i++].GetParameters();

                            var parameters = new List<object>();
                            foreach (ParameterInfo par in pars)
                            {
                                // A parameter whose type is already being built further up is
                                // passed as null.
                                object p = _instantiating.Contains(par.ParameterType) ? null : InstantiateType(par.ParameterType, out exception);
                                // A failed recursive build also adds null, so the argument list
                                // always has one entry per parameter.
                                parameters.Add(p);
                            }
                            try
                            {
                                // Exceptions thrown inside the constructor arrive wrapped in
                                // TargetInvocationException. They are caught so the loop can move
                                // on to the next constructor.
                                retval = Activator.CreateInstance(type, parameters.ToArray());
                            }
                            catch (Exception ex)
                            {
                                exception = ex;
                            }
                        }
                        while ((retval == null) && (i < constructors.Length));
                        _instantiating.Remove(type);
                    }
                }
            }

            return retval;
        }

        #region Recursive helper functions

        /// <summary>
        /// Walks the control tree depth-first. Unnamed controls are skipped, but their children are
        /// still searched. If a control type exposes more than one public property named Text, any
        /// one of them carrying BindableAttribute.Yes qualifies the control.
        /// </summary>
        private void GetControls(Control from, List<Control> controls)
        {
            foreach (Control control in from.Controls)
            {
                if (!string.IsNullOrEmpty(control.Name))
                {
                    var controlType = control.GetType();
                    var properties = controlType.GetProperties();
                    bool isBindable = false;
                    foreach (var property in properties)
                    {
                        if (property.Name == TextPropertyName)
                        {
                            var attribute = Attribute.GetCustomAttribute(property, typeof(BindableAttribute)) as BindableAttribute;
                            if (attribute != null)
                            {
                                // BindableAttribute.Equals compares the Bindable value, so an
                                // attribute saying No leaves the control out, as does no attribute
                                // at all.
                                if (attribute.Equals(BindableAttribute.Yes))
                                {
                                    isBindable = true;
                                }
                            }
                        }
                    }
                    if (isBindable)
                    {
                        controls.Add(control);
                    }
                }

                if (control.Controls.Count > 0)
                {
                    GetControls(control, controls);
                }
            }
        }

        #endregion

        /// <summary>
        /// Appends a marker of the requested length to the control's current text, reading and
        /// writing Text by reflection. The length comes from textBoxLength and falls back to 30 if
        /// it does not parse. Example: 30 gives "START " plus 20 asterisks (padding stops at 26
        /// characters) plus " END", a 30-character suffix. Any length of 10 or less, including
        /// negative ones, still gives the 10-character "START  END".
        /// </summary>
        private void ExpandText(int index)
        {
            Control control = _controls[index];

            var controlType = control.GetType();
            var currentText = controlType.GetProperty(TextPropertyName).GetValue(control) as string;
            int length;

            if (!Int32.TryParse(textBoxLength.Text, out length))
            {
                length = 30;
            }
            var contractedText = new StringBuilder("START ");
            while (contractedText.Length < length - 4)
            {
                contractedText.Append("*");
            }
            contractedText.Append(" END");

            controlType.GetProperty(TextPropertyName).SetValue(control, currentText + contractedText);
        }

        /// <summary>
        /// Restores the Text captured when the list was filled, ignoring any other changes made
        /// since then.
        /// </summary>
        private void ContractText(int index)
        {
            Control control = _controls[index];

            var controlType = control.GetType();
            controlType.GetProperty(TextPropertyName).SetValue(control, _originalText[index]);
        }

        #region Event Handlers

        /// <summary>
        /// Runs when the shown window is closing, whether the user closed it, the Close button did,
        /// or the Form setter replaced it. It clears the checked list and disables the buttons that
        /// act on the shown window.
        /// </summary>
        void _form_Closing(object sender, EventArgs e)
        {
            _form.Closed -= new EventHandler(_form_Closing);
            ClearCheckedList();

            buttonClose.Enabled = false;
            buttonReset.Enabled = false;
            buttonSelectAll.Enabled = false;
        }

        private void treeView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var selectedNode = treeView1.SelectedNode;
            // Only type nodes carry a Type in Tag, so double-clicking a module root node does
            // nothing.
            if ((selectedNode != null) && (selectedNode.Tag is Type))
            {
                ShowForm(selectedNode.Tag as Type);
            }
        }

        /// <summary>
        /// Handles both Click and DoubleClick. It finds the item under the mouse, flips its check
        /// state itself, and expands or restores that control's text. Indeterminate counts as
        /// unchecked. A click outside every item rectangle changes nothing.
        /// </summary>
        private void checkedListBox1_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                if (checkedListBox1.GetItemRectangle(i).Contains(checkedListBox1.PointToClient(Control.MousePosition)))
                {
                    switch (checkedListBox1.GetItemCheckState(i))
                    {
                        case CheckState.Checked:
                            checkedListBox1.SetItemCheckState(i, CheckState.Unchecked);
                            ContractText(i);
                            break;

                        case CheckState.Unchecked:
                        case CheckState.Indeterminate:
                            checkedListBox1.SetItemCheckState(i, CheckState.Checked);
							ExpandText(i);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only unchecked items are checked and expanded, so items that are already checked are not
        /// given a second marker, and indeterminate items are left alone.
        /// </summary>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                CheckState checkState = checkedListBox1.GetItemCheckState(i);
                if (checkState == CheckState.Unchecked)
                {
                    checkedListBox1.SetItemCheckState(i, CheckState.Checked);
                    ExpandText(i);
                }
            }
        }

        /// <summary>
        /// Creates the last type again from scratch. The Form setter closes the current window, so
        /// every control starts with its initial text again.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            ShowForm(_lastType);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The button is enabled only between showing a window and that window's Closing, so
            // Form refers to an open window here.
            Form.Close();
        }

        /// <summary>
        /// Shared by all three filter checkboxes, so any change rebuilds the whole tree.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            WriteToTree();
        }

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.textBoxLength = new System.Windows.Forms.TextBox();
            this.checkBoxForms = new System.Windows.Forms.CheckBox();
            this.checkBoxUserControls = new System.Windows.Forms.CheckBox();
            this.checkBoxPanels = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView1.Location = new System.Drawing.Point(0, 30);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(320, 467);
            this.treeView1.TabIndex = 0;
            this.treeView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDoubleClick);
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(320, 30);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.checkedListBox1.Size = new System.Drawing.Size(339, 465);
            this.checkedListBox1.TabIndex = 1;
            this.checkedListBox1.Click += new System.EventHandler(this.checkedListBox1_Click);
            this.checkedListBox1.DoubleClick += new System.EventHandler(this.checkedListBox1_Click);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Enabled = false;
            this.buttonSelectAll.Location = new System.Drawing.Point(408, 1);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectAll.TabIndex = 2;
            this.buttonSelectAll.Text = "Select all";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Enabled = false;
            this.buttonReset.Location = new System.Drawing.Point(489, 1);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 2;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Enabled = false;
            this.buttonClose.Location = new System.Drawing.Point(570, 1);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // textBoxLength
            // 
            this.textBoxLength.Location = new System.Drawing.Point(328, 3);
            this.textBoxLength.Name = "textBoxLength";
            this.textBoxLength.Size = new System.Drawing.Size(74, 20);
            this.textBoxLength.TabIndex = 3;
            this.textBoxLength.Text = "30";
            // 
            // checkBoxForms
            // 
            this.checkBoxForms.AutoSize = true;
            this.checkBoxForms.Checked = true;
            this.checkBoxForms.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxForms.Location = new System.Drawing.Point(12, 5);
            this.checkBoxForms.Name = "checkBoxForms";
            this.checkBoxForms.Size = new System.Drawing.Size(54, 17);
            this.checkBoxForms.TabIndex = 4;
            this.checkBoxForms.Text = "Forms";
            this.checkBoxForms.UseVisualStyleBackColor = true;
            this.checkBoxForms.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxUserControls
            // 
            this.checkBoxUserControls.AutoSize = true;
            this.checkBoxUserControls.Location = new System.Drawing.Point(89, 5);
            this.checkBoxUserControls.Name = "checkBoxUserControls";
            this.checkBoxUserControls.Size = new System.Drawing.Size(86, 17);
            this.checkBoxUserControls.TabIndex = 4;
            this.checkBoxUserControls.Text = "UserControls";
            this.checkBoxUserControls.UseVisualStyleBackColor = true;
            this.checkBoxUserControls.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxPanels
            // 
            this.checkBoxPanels.AutoSize = true;
            this.checkBoxPanels.Location = new System.Drawing.Point(200, 5);
            this.checkBoxPanels.Name = "checkBoxPanels";
            this.checkBoxPanels.Size = new System.Drawing.Size(58, 17);
            this.checkBoxPanels.TabIndex = 4;
            this.checkBoxPanels.Text = "Panels";
            this.checkBoxPanels.UseVisualStyleBackColor = true;
            this.checkBoxPanels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // FormsTesterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(659, 496);
            this.Controls.Add(this.checkBoxPanels);
            this.Controls.Add(this.checkBoxUserControls);
            this.Controls.Add(this.checkBoxForms);
            this.Controls.Add(this.textBoxLength);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.treeView1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormsTesterForm";
            this.Text = "Forms Tester";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}

}
