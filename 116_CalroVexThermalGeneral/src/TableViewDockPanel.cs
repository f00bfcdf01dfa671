/*
 * Dock panel registered under KeyStr that hosts a table-view form for the running queue. The
 * constructor creates that form with this panel and the given accessor and shows it; Dispose
 * closes it if it is still one of the panel's controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral
{
    public class TableViewDockPanel : DockCntrlBase
    {
        public const string KeyStr = "TableView";

        readonly TATableViewForm tableView;

        public TableViewDockPanel(iiAccessor accessor) : base(KeyStr)
        {
            InitializeComponent();

            ImageName = "TAGears";
            Title = Resources.TableViewDockPanel_TableViewDockPanel_Experiment_Table_View;
            // The panel itself is passed to the form together with the accessor and the
            // RunningQueue view type.
            tableView = new TATableViewForm(this, SyteRobleDoc.TableViewType.RunningQueue, accessor);
            tableView.Show();
        }

        protected override void Dispose( bool disposing )
        {
            // Close runs only while the form is still a child control of this panel, and it
            // happens before components and the base are disposed.
            if (Controls.Contains(tableView)) tableView.Close();

            if( disposing && components!=null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        
        #region Component Designer generated code

        IContainer components = null;
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            SuspendLayout();
            // 
            // TableViewDockPanel
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.LimitInDocument;
            Margin = new Padding(2);
            Name = "TableViewDockPanel";
            Size = new Size(180, 228);
            ResumeLayout(false);
        }
        #endregion
    }
}
