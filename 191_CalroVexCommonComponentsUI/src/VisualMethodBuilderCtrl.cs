/*
 * Dockable panel that fills its area with a WebBrowser, which shows index.html from the Blockly
 * folder after that folder is copied where needed.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces;
using ActiproSoftware.UIStudio.Dock;

namespace CalroVex.CommonComponents.UI
{
    public class VisualMethodBuilderCtrl : DockCntrlBase
    {
        /// <summary>
        /// Used as the dock key passed to the base, the image name and the control name.
        /// </summary>
        public const string KeyStr = "VisualMethodBuilder";

        //_____________________________________________________________________
        public VisualMethodBuilderCtrl()
            : base( KeyStr )
        {
            SetupControl();
        }

        //_____________________________________________________________________
        private void SetupControl()
        {
            DockSize = new System.Drawing.Size( 200, 200 );
            Title = "Visual Method Builder";
            ImageName = VisualMethodBuilderCtrl.KeyStr;
            InitializeComponent();
        }

        //_____________________________________________________________________
        private void InitializeComponent()
        {
            this.DockPref = DockOperationType.Fill;
            this._webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // _webBrowser
            // 
            this._webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this._webBrowser.Location = new System.Drawing.Point( 0, 0 );
            this._webBrowser.MinimumSize = new System.Drawing.Size( 20, 20 );
            this._webBrowser.Name = "_webBrowser";
            this._webBrowser.Size = new System.Drawing.Size( 1192, 584 );
            this._webBrowser.TabIndex = 0;
            // 
            // VisualMethodBuilderCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.Controls.Add( this._webBrowser );
            this.Name = VisualMethodBuilderCtrl.KeyStr;
            this.Size = new System.Drawing.Size( 1192, 584 );
            this.ResumeLayout( false );

            BlocklyCopySingleton.CopyFilesIfNecessary();
            _webBrowser.Navigate(new Uri(System.IO.Path.Combine(BlocklyCopySingleton.BlocklyRoot, "index.html")));
        }

        private System.Windows.Forms.WebBrowser _webBrowser;
    }
}
