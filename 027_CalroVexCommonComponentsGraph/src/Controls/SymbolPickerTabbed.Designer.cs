using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Controls
{
    partial class SymbolPickerTabbed
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolPickerTabbed));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.standardTabPage = new System.Windows.Forms.TabPage();
            this.standardSymbolsControl = new SymbolsControl();
            this.digitsTabPage = new System.Windows.Forms.TabPage();
            this.digitSymbolsControl = new SymbolsControl();
            this.lettersTabPage = new System.Windows.Forms.TabPage();
            this.letterSymbolsControl = new SymbolsControl();
            this.customTabPage = new System.Windows.Forms.TabPage();
            this.customSymbolsControl = new SymbolsControl();
            this.checkBoxNoSymbol = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.standardTabPage.SuspendLayout();
            this.digitsTabPage.SuspendLayout();
            this.lettersTabPage.SuspendLayout();
            this.customTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.standardTabPage);
            this.tabControl1.Controls.Add(this.digitsTabPage);
            this.tabControl1.Controls.Add(this.lettersTabPage);
            this.tabControl1.Controls.Add(this.customTabPage);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // standardTabPage
            // 
            this.standardTabPage.Controls.Add(this.standardSymbolsControl);
            resources.ApplyResources(this.standardTabPage, "standardTabPage");
            this.standardTabPage.Name = "standardTabPage";
            this.standardTabPage.UseVisualStyleBackColor = true;
            // 
            // standardSymbolsControl
            // 
            resources.ApplyResources(this.standardSymbolsControl, "standardSymbolsControl");
            this.standardSymbolsControl.Name = "standardSymbolsControl";
            this.standardSymbolsControl.SymbolType = GraphSymbol.GraphSymbolTypes.Standard;
            this.standardSymbolsControl.SymbolSelected += new System.EventHandler(this.StandardSymbolsControlSymbolSelected);
            // 
            // digitsTabPage
            // 
            this.digitsTabPage.Controls.Add(this.digitSymbolsControl);
            resources.ApplyResources(this.digitsTabPage, "digitsTabPage");
            this.digitsTabPage.Name = "digitsTabPage";
            this.digitsTabPage.UseVisualStyleBackColor = true;
            // 
            // digitSymbolsControl
            // 
            resources.ApplyResources(this.digitSymbolsControl, "digitSymbolsControl");
            this.digitSymbolsControl.Name = "digitSymbolsControl";
            this.digitSymbolsControl.SymbolType = GraphSymbol.GraphSymbolTypes.Digit;
            this.digitSymbolsControl.SymbolSelected += new System.EventHandler(this.DigitSymbolsControlSymbolSelected);
            // 
            // lettersTabPage
            // 
            this.lettersTabPage.Controls.Add(this.letterSymbolsControl);
            resources.ApplyResources(this.lettersTabPage, "lettersTabPage");
            this.lettersTabPage.Name = "lettersTabPage";
            this.lettersTabPage.UseVisualStyleBackColor = true;
            // 
            // letterSymbolsControl
            // 
            resources.ApplyResources(this.letterSymbolsControl, "letterSymbolsControl");
            this.letterSymbolsControl.Name = "letterSymbolsControl";
            this.letterSymbolsControl.SymbolType = GraphSymbol.GraphSymbolTypes.Letter;
            this.letterSymbolsControl.SymbolSelected += new System.EventHandler(this.LetterSymbolsControlSymbolSelected);
            // 
            // customTabPage
            // 
            this.customTabPage.Controls.Add(this.customSymbolsControl);
            resources.ApplyResources(this.customTabPage, "customTabPage");
            this.customTabPage.Name = "customTabPage";
            this.customTabPage.UseVisualStyleBackColor = true;
            // 
            // customSymbolsControl
            // 
            resources.ApplyResources(this.customSymbolsControl, "customSymbolsControl");
            this.customSymbolsControl.Name = "customSymbolsControl";
            this.customSymbolsControl.SymbolType = GraphSymbol.GraphSymbolTypes.Custom;
            this.customSymbolsControl.SymbolSelected += new System.EventHandler(this.CustomSymbolsControlSymbolSelected);
            // 
            // checkBoxNoSymbol
            // 
            resources.ApplyResources(this.checkBoxNoSymbol, "checkBoxNoSymbol");
            this.checkBoxNoSymbol.Name = "checkBoxNoSymbol";
            this.checkBoxNoSymbol.UseVisualStyleBackColor = true;
            this.checkBoxNoSymbol.CheckedChanged += new System.EventHandler(this.checkBoxNoSymbol_CheckedChanged);
            // 
            // SymbolPickerTabbed
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxNoSymbol);
            this.Controls.Add(this.tabControl1);
            this.Name = "SymbolPickerTabbed";
            this.tabControl1.ResumeLayout(false);
            this.standardTabPage.ResumeLayout(false);
            this.standardTabPage.PerformLayout();
            this.digitsTabPage.ResumeLayout(false);
            this.digitsTabPage.PerformLayout();
            this.lettersTabPage.ResumeLayout(false);
            this.lettersTabPage.PerformLayout();
            this.customTabPage.ResumeLayout(false);
            this.customTabPage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage standardTabPage;
        private System.Windows.Forms.TabPage digitsTabPage;
        private System.Windows.Forms.TabPage lettersTabPage;
        private System.Windows.Forms.TabPage customTabPage;
        private SymbolsControl standardSymbolsControl;
        private SymbolsControl digitSymbolsControl;
        private SymbolsControl letterSymbolsControl;
        private SymbolsControl customSymbolsControl;
        private System.Windows.Forms.CheckBox checkBoxNoSymbol;
    }
}
