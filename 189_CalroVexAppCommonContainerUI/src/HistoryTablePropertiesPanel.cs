/*
 * A dockable panel that shows a WPF element handed in by its creator inside one element host
 * filling the panel. The constructor registers the panel under a fixed key and builds the host. It
 * then inserts the child and sets the base class's dock preference, close behaviour and title, so
 * the base class receives the panel already configured.
 */
using System.Runtime.CompilerServices;
using Utils = CalroVex.Utils;
using ThermalResources = CalroVex.ThermalResources.Properties;

namespace CalroVex.AppCommonContainerUI
{
    /// <summary>
    /// Instrument History Table panel.
    /// </summary>
    public class HistoryTablePropertiesPanel : Utils.DockCntrlBase
    {
        /// <summary>
        /// Passed to the base constructor as the panel's key, so every instance registers under
        /// this same string.
        /// </summary>
        public const string KeyStr = "MercuryHistoryTablePropertiesPanel";
        private System.ComponentModel.IContainer components;
        private CalroVex.Utils.LifetimeProvidingElementHost elementHost1;

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="child">The panel to hold three different property panel.</param>
        public HistoryTablePropertiesPanel(System.Windows.UIElement child)
            : base(KeyStr)
        {
            base.ImageName = "history";

            // Must run before the next line, because elementHost1 is created only here; assigning
            // Child first would dereference null.
            InitializeComponent();
            elementHost1.Child = child;
            base.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Floating;
            // The base class is told not to dispose this panel when its tool window closes.
            base.DisposeOnToolWindowClosed = false;
            base.Title = ThermalResources.Properties.Resources.ProcedureInformation;
        }

        /// <summary>
        /// Panel's Dispose method.
        /// </summary>
        /// <param name="disposing">Indicates if the resources should be deleted.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        #endregion

        private void InitializeComponent()
        {
            elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
            SuspendLayout();
            // 
            // elementHost1
            // 
            elementHost1.AutoSize = true;
            elementHost1.BackColorTransparent = true;
            elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            elementHost1.Location = new System.Drawing.Point(0, 0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new System.Drawing.Size(377, 747);
            elementHost1.TabIndex = 1;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = null;
            // 
            // HistoryTablePropertiesPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(elementHost1);
            Name = "HistoryTablePropertiesPanel";
            Size = new System.Drawing.Size(377, 747);
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
