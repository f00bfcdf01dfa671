using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Asphalt.Definitions;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Panels
{
    partial class ConfigureTestPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureTestPanel));
            tableLayoutPanel = new AsphaltAdd.TableLayoutPanelNoFlicker();
            hostPanel = new System.Windows.Forms.Panel();
            _testTitle = new System.Windows.Forms.Label();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel1");
            tableLayoutPanel.Controls.Add(hostPanel, 0, 1);
            tableLayoutPanel.Controls.Add(_testTitle, 0, 0);
            tableLayoutPanel.Name = "tableLayoutPanel1";
            // 
            // hostPanel
            // 
            hostPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(hostPanel, "hostPanel");
            hostPanel.Name = "hostPanel";
            // 
            // _testTitle
            // 
            resources.ApplyResources(_testTitle, "_testTitle");
            _testTitle.BackColor = System.Drawing.Color.Transparent;
            _testTitle.Name = "_testTitle";
            // 
            // ConfigureTestPanel
            // 
            Controls.Add(tableLayoutPanel);
            DoubleBuffered = true;
            resources.ApplyResources(this, "$this");
            Name = "ConfigureTestPanel";
            Load += new EventHandler(ConfigureTestPanelLoad);
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ResumeLayout(false);

        }

        #endregion

        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel;
        private Panel hostPanel;
        private Label _testTitle;
    }
}
