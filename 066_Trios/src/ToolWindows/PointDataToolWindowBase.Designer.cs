namespace Trios.ToolWindows
{
    partial class PointDataToolWindowBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected PointDataToolWindowBase()
        {
            InitializeComponent();

            this.components = new System.ComponentModel.Container();
            this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.AllowDocking;
        }

        protected PointDataToolWindowBase(CalroVex.Utils.IMainApp app, string keyStr)
            : base(keyStr)
        {
            InitializeComponent();

            this.components = new System.ComponentModel.Container();
            this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.AllowDocking;

            _theApp = app;
        }

        protected void Initialize()
        {
            DockSize = Size;

            ActiveDocument = CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.DocViewApp.ActiveDoc;
            CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.DocViewApp.ActiveDocumentChanged += new System.EventHandler<CalroVex.Utils.DocumentEventArgs>(theApp_ActiveDocumentChanged);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointDataToolWindowBase));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PointDataToolWindowBase";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
