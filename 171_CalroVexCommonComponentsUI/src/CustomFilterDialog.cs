/*
 * Provides a modal form for creating or editing a CustomFilter. The first constructor lists the
 * list view's column titles and the operators, and a second constructor loads an existing filter
 * into the controls. After the form closes, GetCustomFilter builds a new filter from the controls,
 * or SetCustomFilter copies them into an existing one. The chosen icon is kept as an index in
 * iconButton.Tag. The chosen color exists only as the fill of colorButton's bitmap and is read
 * back from pixel (0, 0).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.LightListView;
using CalroVex.Common.NotifyCtrl;
using CalroVex.CommonComponents.UI.Properties;


namespace CalroVex.CommonComponents.UI {
	public class CustomFilterDialog : Form {
		#region Class Data
		/// <summary>
		/// Supplies the column headers listed in fieldComboBox.
		/// </summary>
		private readonly LightListViewControl theListView;
        /// <summary>
        /// Images addressed by iconButton.Tag and by a filter's IconIndex.
        /// </summary>
        private readonly ImageList smallImageList;
        private Label naneLabel;
        private TextBox filterNameTextBox;
        private Label label1;
        private ComboBox fieldComboBox;
        private ComboBox operatorComboBox;
        private TextBox clauseTextBox;
        private CheckBox iconCheckBox;
        private CheckBox colorCheckBox;
        private Label label2;
        private CheckBox excludeCheckBox;
        private Button colorButton;
        private Button button2;
        private Button button3;
        private Button iconButton;
        // ReSharper disable once InconsistentNaming
        private System.ComponentModel.IContainer components = null;
		#endregion
		#region Public Methods
        public CustomFilterDialog(LightListViewControl listView, ImageList smallImages) {
            InitializeComponent();
            this.theListView = listView;
            this.smallImageList = smallImages;
            // Titles are added in header order, so a combo index doubles as the clause's
            // FieldNumber.
            foreach(LightListViewHeader lvh in theListView.LightHeaders) {
                fieldComboBox.Items.Add(lvh.Title);
            }
            // Stops at Undefined, so only members declared before it are offered. Casting
            // SelectedIndex to OpCode later relies on these items matching the enum's numeric
            // values counted from zero.
            foreach(OpCode op in (OpCode[])Enum.GetValues(typeof(OpCode))) {
                if(op == OpCode.Undefined) break;
                operatorComboBox.Items.Add(op.ToString());
            }
            // Selecting index 0 needs at least one header and one operator; otherwise the combo
            // throws ArgumentOutOfRangeException.
            fieldComboBox.SelectedIndex = 0;
            operatorComboBox.SelectedIndex = 0;
            clauseTextBox.Text = Resources.SampleString;
            // Icon 0 and the violet-red swatch are only defaults, and each counts only if its
            // check box is ticked.
            iconButton.BackgroundImage = smallImageList.Images[0];
            iconButton.Tag = 0;
            SetBitmapColor(colorButton, Color.MediumVioletRed);
            iconButton.Click += IconButtonClick;
            colorButton.Click += ColorButtonClick;
            CenterToParent();
        }
        /// <summary>
        /// Runs the basic constructor first, then overwrites its defaults with the filter's values.
        /// An IconIndex of -1 or an Empty LineColor leaves the matching check box cleared and the
        /// default in place.
        /// </summary>
        public CustomFilterDialog(LightListViewControl listView, ImageList smallImages, CustomFilter customFilter) : this(listView, smallImages) {
            filterNameTextBox.Text = customFilter.Name;
            fieldComboBox.SelectedIndex = customFilter.Clause.FieldNumber;
            operatorComboBox.SelectedIndex = (int)customFilter.Clause.OpCode;
            clauseTextBox.Text = customFilter.Clause.CompareText;            
            excludeCheckBox.Checked = customFilter.Exclusive;
            if(customFilter.IconIndex != -1) {
                iconCheckBox.Checked = true;
                iconButton.BackgroundImage = smallImageList.Images[customFilter.IconIndex];
                iconButton.Tag = customFilter.IconIndex;
            }
            if(customFilter.LineColor != Color.Empty) {
                colorCheckBox.Checked = true;
                SetBitmapColor(colorButton, customFilter.LineColor);
            }
        }

		private void ColorButtonClick(object sender, EventArgs e) {
            var colDlg = new ColorDialog {SolidColorOnly = true};
            using(DialogWrapper<ColorDialog> dlgWrapper = DialogWrapper.CreateFromCommonDialog(colDlg)) {
                // The wrapper returns a pair of dialog result and selected color; the last lambda
                // supplies a color from the located default-result provider.
                var resultPair = dlgWrapper.ShowDialog(this, (res, dlg) => dlg.Color, () => 
                                    ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                        .Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>().CommonComponents_UI_CustomFilterDialog_GetColor());
                var dlgRes = resultPair.Item1;
                var newColor = resultPair.Item2;
                // Only OK repaints the swatch; cancelling keeps the previous color.
                if(dlgRes == DialogResult.OK) {
                    SetBitmapColor(colorButton, newColor);
                }
            }
        }
        private void IconButtonClick(object sender, EventArgs e) {
            // Opens the picker on the current icon. The new index is stored and shown only on OK,
            // and only when it differs from the current one.
            var iconDialog = new IconSelectDialog(smallImageList) { SelectedIcon = (int)iconButton.Tag };
            using(DialogWrapper<IconSelectDialog> dlgWrapper = DialogWrapper.CreateFromForm(iconDialog)) {
                var resultPair = dlgWrapper.ShowDialog(this, (res, dlg) => dlg.SelectedIcon, () =>
                   ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>().CommonComponents_UI_CustomFilterDialog_GetSelectedIcon((int)iconButton.Tag));
                var dlgRes = resultPair.Item1;
                var iconNumber = resultPair.Item2;
                if(dlgRes == DialogResult.OK) {
                    if(iconNumber != (int)iconButton.Tag) {
                        iconButton.Tag = iconNumber;
                        iconButton.BackgroundImage = smallImageList.Images[iconNumber];
                    }
                }
            }
        }
        private void SetBitmapColor(Button buttonForColor, Color color) {
            // The old swatch is detached before it is disposed, so the button does not keep a
            // disposed image.
            if(buttonForColor.Image != null) {
                Image i = buttonForColor.Image;
                buttonForColor.Image = null;
                i.Dispose();
            }            
            var clrBmp = new Bitmap(16, 16);
            // Fills all 256 pixels with one color, so reading any pixel, such as (0, 0), gives
            // back that color.
            for(int x = 0; x < 16; x++)for(int y = 0; y < 16; y++)clrBmp.SetPixel(x, y, color);
            buttonForColor.Image = clrBmp;
         }
        
		/// <summary>
		/// Builds a fresh filter with its own new toolbar button and UserDefined set. An unticked
		/// icon box gives no image and index -1, and an unticked color box gives Color.Empty.
		/// </summary>
		public CustomFilter GetCustomFilter() {
            var clrBmp = colorButton.Image as Bitmap;
            var foundColor = Color.Empty;
            if(clrBmp != null && colorCheckBox.Checked) foundColor = clrBmp.GetPixel(0, 0);
            var filter = new CustomFilter(
                new ToolStripButton(),
                filterNameTextBox.Text,
                fieldComboBox.SelectedIndex,
                (OpCode)operatorComboBox.SelectedIndex,
                clauseTextBox.Text,
                iconCheckBox.Checked ? smallImageList.Images[(int)iconButton.Tag] : null,
                iconCheckBox.Checked ? (int)iconButton.Tag : -1,
                foundColor,
                excludeCheckBox.Checked) {UserDefined = true};
            return filter;
        }
        /// <summary>
        /// Edits the given filter in place rather than replacing it; the filter must already have a
        /// toolbar button.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "As is." )]
        public void SetCustomFilter(CustomFilter customFilter) {
            customFilter.Name = filterNameTextBox.Text;
            customFilter.Clause.FieldNumber = fieldComboBox.SelectedIndex;
            customFilter.Clause.OpCode = (OpCode)operatorComboBox.SelectedIndex;
            customFilter.Clause.CompareText = clauseTextBox.Text;
            customFilter.IconIndex = iconCheckBox.Checked?(int)iconButton.Tag:-1;
            // The line color changes only when the swatch is a bitmap; otherwise the filter keeps
            // its previous color.
            if(colorButton != null && colorButton.Image != null && colorButton.Image as Bitmap != null)
                customFilter.LineColor = colorCheckBox.Checked ? (colorButton.Image as Bitmap).GetPixel(0, 0) : Color.Empty;
            customFilter.Exclusive = excludeCheckBox.Checked;
            customFilter.ToolStripCustomButton.Image = iconCheckBox.Checked?smallImageList.Images[(int)iconButton.Tag]:null;
            // Sets the label to the bare name, without the count that the ItemCount setter adds.
            customFilter.ToolStripCustomButton.Text = customFilter.Name;
        }
		#endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
        	// Releases designer-created components only on explicit disposal; the base call then
        	// disposes the form itself.
        	if( disposing && ( components != null ) ) {
        		components.Dispose();
        	}
        	base.Dispose( disposing );
        }
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent() {
            this.naneLabel = new System.Windows.Forms.Label();
            this.filterNameTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.fieldComboBox = new System.Windows.Forms.ComboBox();
            this.operatorComboBox = new System.Windows.Forms.ComboBox();
            this.clauseTextBox = new System.Windows.Forms.TextBox();
            this.iconCheckBox = new System.Windows.Forms.CheckBox();
            this.colorCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.excludeCheckBox = new System.Windows.Forms.CheckBox();
            this.colorButton = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.iconButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // naneLabel
            // 
            this.naneLabel.AutoSize = true;
            this.naneLabel.Location = new System.Drawing.Point(8, 8);
            this.naneLabel.Name = "naneLabel";
            this.naneLabel.Size = new System.Drawing.Size(63, 13);
            this.naneLabel.TabIndex = 0;
            this.naneLabel.Text = "Filter Name:";
            // 
            // filterNameTextBox
            // 
            this.filterNameTextBox.Location = new System.Drawing.Point(73, 5);
            this.filterNameTextBox.Name = "filterNameTextBox";
            this.filterNameTextBox.Size = new System.Drawing.Size(214, 20);
            this.filterNameTextBox.TabIndex = 1;
            this.filterNameTextBox.Text = "UserFilter1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Clause:";
            // 
            // fieldComboBox
            // 
            this.fieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fieldComboBox.FormattingEnabled = true;
            this.fieldComboBox.Location = new System.Drawing.Point(11, 54);
            this.fieldComboBox.Name = "fieldComboBox";
            this.fieldComboBox.Size = new System.Drawing.Size(147, 21);
            this.fieldComboBox.TabIndex = 2;
            // 
            // operatorComboBox
            // 
            this.operatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.operatorComboBox.FormattingEnabled = true;
            this.operatorComboBox.Location = new System.Drawing.Point(164, 54);
            this.operatorComboBox.Name = "operatorComboBox";
            this.operatorComboBox.Size = new System.Drawing.Size(86, 21);
            this.operatorComboBox.TabIndex = 3;
            // 
            // clauseTextBox
            // 
            this.clauseTextBox.Location = new System.Drawing.Point(256, 55);
            this.clauseTextBox.Name = "clauseTextBox";
            this.clauseTextBox.Size = new System.Drawing.Size(191, 20);
            this.clauseTextBox.TabIndex = 4;
            // 
            // iconCheckBox
            // 
            this.iconCheckBox.AutoSize = true;
            this.iconCheckBox.Location = new System.Drawing.Point(11, 112);
            this.iconCheckBox.Name = "iconCheckBox";
            this.iconCheckBox.Size = new System.Drawing.Size(85, 17);
            this.iconCheckBox.TabIndex = 5;
            this.iconCheckBox.Text = "Custom Icon";
            this.iconCheckBox.UseVisualStyleBackColor = true;
            // 
            // colorCheckBox
            // 
            this.colorCheckBox.AutoSize = true;
            this.colorCheckBox.Location = new System.Drawing.Point(11, 136);
            this.colorCheckBox.Name = "colorCheckBox";
            this.colorCheckBox.Size = new System.Drawing.Size(73, 17);
            this.colorCheckBox.TabIndex = 7;
            this.colorCheckBox.Text = "Line Color";
            this.colorCheckBox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Clause Actions:";
            // 
            // excludeCheckBox
            // 
            this.excludeCheckBox.AutoSize = true;
            this.excludeCheckBox.Checked = true;
            this.excludeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.excludeCheckBox.Location = new System.Drawing.Point(11, 160);
            this.excludeCheckBox.Name = "excludeCheckBox";
            this.excludeCheckBox.Size = new System.Drawing.Size(167, 17);
            this.excludeCheckBox.TabIndex = 9;
            this.excludeCheckBox.Text = "Limit List To Only These Items";
            this.excludeCheckBox.UseVisualStyleBackColor = true;
            // 
            // colorButton
            // 
            this.colorButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.colorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colorButton.Location = new System.Drawing.Point(107, 137);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new System.Drawing.Size(16, 16);
            this.colorButton.TabIndex = 8;
            this.colorButton.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(361, 191);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(92, 22);
            this.button2.TabIndex = 11;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button3.Location = new System.Drawing.Point(256, 191);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(92, 22);
            this.button3.TabIndex = 10;
            this.button3.Text = "OK";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // iconButton
            // 
            this.iconButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.iconButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.iconButton.Location = new System.Drawing.Point(107, 113);
            this.iconButton.Name = "iconButton";
            this.iconButton.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.iconButton.Size = new System.Drawing.Size(16, 16);
            this.iconButton.TabIndex = 6;
            this.iconButton.UseVisualStyleBackColor = true;
            // 
            // CustomFilterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(465, 215);
            this.ControlBox = false;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.excludeCheckBox);
            this.Controls.Add(this.colorButton);
            this.Controls.Add(this.colorCheckBox);
            this.Controls.Add(this.iconButton);
            this.Controls.Add(this.iconCheckBox);
            this.Controls.Add(this.clauseTextBox);
            this.Controls.Add(this.operatorComboBox);
            this.Controls.Add(this.fieldComboBox);
            this.Controls.Add(this.filterNameTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.naneLabel);
            this.Name = "CustomFilterDialog";
            this.ShowIcon = false;
            this.Text = "Custom Filter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
