using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Common.FormHelper;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    partial class TartPanelBase
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ///<summary> 
        /// Initializes component designer.
        ///</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TartPanelBase));
            this.uiTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // uiTimer
            // 
            this.uiTimer.Interval = 500;
            this.uiTimer.Tick += new System.EventHandler(this.onUITimerTick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = TartPanelBase.KeyStr;
            this.SizeChanged += new System.EventHandler(this.onSizeChanged);
            this.ResumeLayout(false);

        }
    }
}
