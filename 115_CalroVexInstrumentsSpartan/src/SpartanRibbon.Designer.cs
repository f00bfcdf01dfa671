namespace CalroVex.Instruments.Spartan
{
    partial class SpartanRibbon
    {
        public Divelements.SandRibbon.Ribbon ribbonSpartan;

        private Divelements.SandRibbon.RibbonTab ribbonTabHome;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk1;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk2;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk3;

        private Divelements.SandRibbon.Button button2;
        private Divelements.SandRibbon.Button button3;
        private Divelements.SandRibbon.Button button1;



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



            this.ribbonSpartan = new Divelements.SandRibbon.Ribbon();
            this.ribbonTabHome = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk3 = new Divelements.SandRibbon.RibbonChunk();
            this.button2 = new Divelements.SandRibbon.Button();
            this.ribbonChunk1 = new Divelements.SandRibbon.RibbonChunk();
            this.button1 = new Divelements.SandRibbon.Button();
            this.ribbonChunk2 = new Divelements.SandRibbon.RibbonChunk();
            this.button3 = new Divelements.SandRibbon.Button();
            this.ribbonSpartan.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonSpartan
            // 
            this.ribbonSpartan.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("File", "Click here to see everything you can do with your document.", null, true);
            this.ribbonSpartan.ChunkAreaSize = 90;
            this.ribbonSpartan.Controls.Add(this.ribbonTabHome);
            this.ribbonSpartan.Location = new System.Drawing.Point(0, 0);
            this.ribbonSpartan.Name = "ribbonSpartan";
            this.ribbonSpartan.Size = new System.Drawing.Size(617, 145);
            this.ribbonSpartan.TabIndex = 1;
            this.ribbonSpartan.ToolBar = null;
            // 
            // ribbonTabHome
            // 
            this.ribbonTabHome.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk3,
            this.ribbonChunk1,
            this.ribbonChunk2});
            this.ribbonTabHome.Location = new System.Drawing.Point(1, 52);
            this.ribbonTabHome.Name = "ribbonTabHome";
            this.ribbonTabHome.Size = new System.Drawing.Size(615, 90);
            this.ribbonTabHome.TabIndex = 10;
            this.ribbonTabHome.Tag = "HomeTab";
            this.ribbonTabHome.Text = "&Home";
            // 
            // ribbonChunk3
            // 
            this.ribbonChunk3.Enabled = false;
            this.ribbonChunk3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button2});
            this.ribbonChunk3.Tag = "HomeTabExperimentChunk";
            this.ribbonChunk3.Text = "Experiment";
            this.button2.Image = global::CalroVex.Instruments.Spartan.Properties.Resource.control_panel1;
            this.button2.LabelAlignment = Divelements.SandRibbon.Alignment.Center;
            this.button2.Margin = new Divelements.SandRibbon.WidgetEdges(10, 0, 10, 0);
            this.button2.Activate += new System.EventHandler(this.item_Activate);
            // 
            // ribbonChunk1
            // 
            this.ribbonChunk1.Enabled = false;
            this.ribbonChunk1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button1});



            this.ribbonChunk1.Tag = "GeometryChunk";
            this.ribbonChunk1.Text = "Geometry";
            this.button1.Enabled = false;
            this.button1.Image = global::CalroVex.Instruments.Spartan.Properties.Resource.parallelplate21;
            // 
            // ribbonChunk2
            // 
            this.ribbonChunk2.Enabled = false;
            this.ribbonChunk2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            button3});



            this.ribbonChunk2.Tag = "HomeTabProcedureChunk";
            this.ribbonChunk2.Text = "Procedure";
            button3.Enabled = false;
            button3.Image = global::CalroVex.Instruments.Spartan.Properties.Resource.experiment_edit1;
            button3.Margin = new Divelements.SandRibbon.WidgetEdges(5, 0, 5, 0);
            button3.Activate += new System.EventHandler(this.item_Activate);
            // 
            // SpartanRibbon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(617, 262);
            this.Controls.Add(this.ribbonSpartan);
            this.Name = "SpartanRibbon";
            this.Text = "SpartanRibbon";

            this.ribbonSpartan.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion
    }
}
