namespace CalroVex.Common.ReportViews.Classes.Views
{
    using CalroVex.Common.ReportViews.Classes.Adapters;
    
    partial class ReportControl
    {
        // Required designer variable.
        System.ComponentModel.IContainer components = null;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportControl));
            _horizontalRulerBar = new TXTextControl.RulerBar();
            _statusBar = new TXTextControl.StatusBar();
            _verticalRulerBar = new TXTextControl.RulerBar();
            _textControl = new CalroVex.Common.ReportViews.Classes.Adapters.TextControlAdapter();
            SuspendLayout();
            // 
            // _horizontalRulerBar
            // 
            resources.ApplyResources(_horizontalRulerBar, "_horizontalRulerBar");
            _horizontalRulerBar.Name = "_horizontalRulerBar";

            // 
            // _statusBar
            // 
            _statusBar.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(_statusBar, "_statusBar");
            _statusBar.Name = "_statusBar";
            // 
            // _verticalRulerBar
            // 
            _verticalRulerBar.Alignment = TXTextControl.RulerBarAlignment.Left;
            resources.ApplyResources(_verticalRulerBar, "_verticalRulerBar");
            _verticalRulerBar.Name = "_verticalRulerBar";
            // 
            // _textControl
            // 
            resources.ApplyResources(_textControl, "_textControl");
            _textControl.HideSelection = false;
            _textControl.Name = "_textControl";
            _textControl.RulerBar = _horizontalRulerBar;
            _textControl.StatusBar = _statusBar;
            _textControl.VerticalRulerBar = _verticalRulerBar;
            // 
            // ReportControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_textControl);
            Controls.Add(_statusBar);
            Controls.Add(_verticalRulerBar);
            Controls.Add(_horizontalRulerBar);
            Name = "ReportControl";
            ResumeLayout(false);

        }

        TXTextControl.RulerBar _horizontalRulerBar;
        TXTextControl.RulerBar _verticalRulerBar;
        TXTextControl.StatusBar _statusBar;
        TextControlAdapter _textControl; 
    }
}
