namespace CalroVex.CommonComponents.Graph
{
    partial class ZoomControl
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

            DisposeMain(disposing);

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomControl));
            this.buttonOpenClose = new System.Windows.Forms.Button();
            this.graph = new CalroVex.CommonComponents.Graph.ZoomHighlightGraphControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOpenClose
            // 
            resources.ApplyResources(this.buttonOpenClose, "buttonOpenClose");
            this.buttonOpenClose.Name = "buttonOpenClose";
            this.buttonOpenClose.UseVisualStyleBackColor = true;
            this.buttonOpenClose.Click += new System.EventHandler(this.ButtonOpenCloseClick);
            // 
            // graph
            // 
            resources.ApplyResources(this.graph, "graph");
            this.graph.AutoSizeAxes = true;
            this.graph.AxisToLabelSpacing = 800;
            this.graph.BackgroundArea = CalroVex.CommonComponents.Graph.BackgroundArea.PlotAreaSeparate;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Control;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Control;
            this.graph.BorderCurvesArea = CalroVex.CommonComponents.Graph.CurvesBorderStyle.None;
            this.graph.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            this.graph.IgnoreDataChangeIfWithinScaleRange = false;
            this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Left;
            this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Left;
            this.graph.IsPrinting = false;
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
            this.graph.YAxesLayout = CalroVex.CommonComponents.Graph.YAxesLayout.AllOutside;
            // 
            // ZoomControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.buttonOpenClose);
            this.Controls.Add(this.graph);
            this.Name = "ZoomControl";
            this.Load += new System.EventHandler(this.ZoomControlLoad);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ZoomControlPaint);
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOpenClose;
        private ZoomHighlightGraphControl graph;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
