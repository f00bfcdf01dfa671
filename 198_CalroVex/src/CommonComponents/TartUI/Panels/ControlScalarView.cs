#region Using Directives

using RUtils = CalroVex.Utils;
using GenInstr = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using SC = CalroVex.CommonComponents.ResultsHandler;
using ComLibrary = CalroVex.CommonComponents.InstrumentAresG2;
using LW = CalroVex.CommonComponents.Variables;
using General = CalroVex.Common;
using FormHelper = CalroVex.CommonComponents.FormHelper;
using LV = CalroVex.Common.LightListView;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

#endregion
namespace CalroVex.CommonComponents.TartUI.Panels
{
	/// <summary>
	/// This panel shows the scalars of the selected control bucket
	/// </summary>
	public sealed class ControlScalarView : TartPanelBase
	{
        private readonly CalroVex.CommonComponents.InstrumentAresG2.ITartInstrument instrument;
        private enum BucketSet { None, General, Stage, Motor, Xducer, Temp, Cal, RealTime};
		public const string KeyStr = "ControlScalarPanel";
		private BucketSet activeBucket = BucketSet.None;
		private readonly LW.IVariablePreferences varPrefs;

		/// <summary>
		/// Default constructor for designer support.
		/// </summary>
		public ControlScalarView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor with stuff needed to interpret the variables.
		/// </summary>
		/// <param name="instr">Instrument</param>
		/// <param name="varPrefs">Variable Preferences</param>
		public ControlScalarView(CalroVex.CommonComponents.InstrumentAresG2.ITartInstrument instr, CalroVex.CommonComponents.Variables.IVariablePreferences varPrefs)
			: base(KeyStr, instr.SuperTart)
		{
			// The instrument and preferences must be stored before init runs, because init reads
			// both.
			this.instrument = instr;
			this.varPrefs = varPrefs;
            InitializeComponent();
            // Calling init also calls setBucket, so the constructor's setBucket call below runs
            // the same selection a second time.
            this.init();

            //start off displaying the control scalars
            this.setBucket( BucketSet.None );
		}

		/// <summary>
		/// Initialize Control
		/// </summary>
		protected override void init()
		{
			this.Title = instrument.TartUI.InstrumentName + Properties.Resources.ControlScalarViewTitle;
			this.ImageName = "TAGears";

			base.init();

			this.scalarListView1.Preferences = varPrefs;
			// The GUID and variable name columns appear only at the ULTweak user level.
			this.scalarListView1.DisplayVariableGuidAndName = instrument.UserLevel == RUtils.UserLevels.ULTweak;
			this.scalarListView1.InitializeControl();
			this.scalarListView1.AlternateDataColor = true;
			this.scalarListView1.SizeToFitAllColumns();
			this.scalarListView1.StretchLast = true;

			// The combo item order must match the BucketSet order, because the selected index is
			// cast straight to and from the enum. Adding a bucket means adding a combo item at the
			// same position.
			this.scalarBucketCombo.SelectedIndex = ( int )this.activeBucket;

			this.setBucket( this.activeBucket );
		}




		/// <summary>
		/// Allows the underlying UI to modify a menu item
		/// </summary>
		/// <param name="mi">Item to modify</param>
		/// <returns>true to continue processing other Modify Handler on the list; false to stop processing</returns>
		/// <remarks>
		/// This method overrides the TartPanelBase method to add a handler for the print and print preview menu items.
		/// </remarks>
		public override bool TweakMenuItem( RUtils.MenuItemWrapper mi )
		{
			// Commands other than print and preview are left alone and return false.
			bool keepGoing = false;
			switch ( mi.MenuCmd )
			{
				case "FilePrint":
				case "FilePrintPreview":
					mi.Enabled = true;
					keepGoing = true;
					break;
			}
			return keepGoing;
		}

		/// <summary>
		/// Allows the underlying UI to process commands (handle menu CLICK events)
		/// </summary>
		/// <param name="mi">Menu item</param>
		/// <returns>True to continue processing other Command Handlers on the list; False if command handled</returns>
		/// <remarks>
		/// This method overrides the TartPanelBase method to add a handler for the print and print preview menu items.
		/// </remarks>
		public override bool HandleCmd( RUtils.MenuItemWrapper mi )
		{
			bool retval = false;
			switch (mi.MenuCmd)
			{
				case "FilePrint":
					retval = true;
					// This overload is always called with true. The choice of this overload and
					// the meaning of that flag belong to ScalarListView.
					this.scalarListView1.Print( true );
					break;

				case "FilePrintPreview":
					retval = true;
					this.scalarListView1.PrintPreview();
					break;
			}
			return retval;
		}


		/// <summary>
		/// Function to return the appropriate control bucket based on ind
		/// </summary>
		/// <param name="ind"></param>
		/// <returns></returns>
        private CalroVex.CommonComponents.General.ScalarBucket GetControlBucket( BucketSet ind )
        {
            // While offline, every choice, including RealTime, resolves to the main control
            // bucket.
            if ( !instrument.IsOnline ) //Use the same bucket if it's not online
                return ( this.instrument as IInstrumentScalars ).ControlScalars.MainBucket;

			switch ( ind )
			{
				case BucketSet.General:
					return instrument.GeneralScalars.Bucket;

				case BucketSet.Stage:
					return instrument.StageControl.Bucket;

				case BucketSet.Motor:
					return instrument.MotorControl.Bucket;

				case BucketSet.Xducer:
					return this.instrument.TransducerControl.Bucket;

				case BucketSet.Temp:
					return this.instrument.TempControl.Bucket;

				case BucketSet.Cal:
					return this.instrument.CalScalars.Bucket;

				case BucketSet.RealTime:
					return this.instrument.RealTimeParameters.ProcScalars( ProcedureType.RunTimeCal );

				case BucketSet.None:
				default:
					return ( this.instrument as IInstrumentScalars ).ControlScalars.MainBucket;
			}
        }

		/// <summary>
		/// Function to set the scalar list to display a bucket selected from the drop down list
		/// </summary>
		/// <param name="ind"></param>
		private void setBucket( BucketSet ind )
		{
			this.activeBucket = ind; //remember this so that we can figure out which scalars to edit when it's time

			// Clearing Scalars first stops the list from repainting while the bucket visibility
			// flags change below. It is assigned again only after every flag is set.
			this.scalarListView1.Scalars = null; //critical to stop the painting until we complete all this stuff related to setting the scalars (performance)

			// Only the buckets from General up to Cal get their visibility set; RealTime is never
			// touched here. The chosen bucket shows all its scalars and every other bucket in that
			// range hides them, so each General..Cal bucket keeps the state from the last
			// selection. When the instrument is offline, every index returns the same main bucket,
			// so it is made visible again after the loop.
			for ( int i = 0; i < ( int )BucketSet.RealTime; i++ ) //sets the visible states of the buckets before RealTime
			{
				GetControlBucket( (BucketSet)i ).SetAllScalarsVisible( i == ( int )activeBucket ); //sets all visible true if i==ind or false
			}
			if ( !instrument.IsOnline )
				GetControlBucket( this.activeBucket ).SetAllScalarsVisible( true );
			this.scalarListView1.Scalars = GetControlBucket( this.activeBucket );
		}

		/// <summary>
		/// EventHandler to change the bucket
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void onBucketChange( object sender, EventArgs e )
		{
			// SelectedIndex is -1 when nothing is selected. That value falls outside BucketSet, so
			// GetControlBucket returns the main bucket through its default branch.
			this.setBucket( ( BucketSet )this.scalarBucketCombo.SelectedIndex );
		}

        private void onDumpScalars(object sender, EventArgs e)
        {
            // The dump uses the bucket currently held in activeBucket, so offline it writes out
            // the main bucket whatever is shown in the combo.
            dumpBucket( GetControlBucket( this.activeBucket ));
        }

        void dumpBucket(CalroVex.CommonComponents.General.ScalarBucket sBuck)
        {
            StringBuilder sb = new StringBuilder();
            foreach ( CalroVex.CommonComponents.General.Scalar sBase in sBuck)
            {
                // The name is looked up by scalar Id. If no definition exists for that Id, reading
                // def.Name throws.
                CalroVex.CommonComponents.General.ScalarDefinition def = CalroVex.CommonComponents.General.ScalarManager2.Instance.GetScalarDefinition(sBase.Id);
                sb.Append(def.Name + " : ");
                // DOUBLE and SINGLE values are written with 5 significant digits, so 3.14159265
                // becomes 3.1416. UINT32 and UINT64 values are written as hex, so 255 becomes
                // 0xFF. Any other storage type is written only as its type name.
                if ( sBase.StorageType == CalroVex.CommonComponents.General.ValueStorageType.Double )
                    sb.Append(((CalroVex.CommonComponents.General.SuperValue) sBase).GetNumericValue().ToString("G5"));
                else if ( sBase.StorageType == CalroVex.CommonComponents.General.ValueStorageType.Single )
                    sb.Append( ((CalroVex.CommonComponents.General.SuperValue)sBase).GetNumericValue().ToString( "G5" ) );
                else if ( sBase.StorageType == CalroVex.CommonComponents.General.ValueStorageType.Int32 )
                    sb.Append(((CalroVex.CommonComponents.General.SuperValue)sBase).GetInt());
                else if ( sBase.StorageType == CalroVex.CommonComponents.General.ValueStorageType.String )
                    sb.Append(((CalroVex.CommonComponents.General.SuperValue) sBase).GetString());
                else if ( sBase.StorageType == CalroVex.CommonComponents.General.ValueStorageType.UInt32 )
                    sb.Append("0x" + ((CalroVex.CommonComponents.General.SuperValue)sBase).GetULong().ToString("X"));
                else if ( sBase.StorageType == CalroVex.CommonComponents.General.ValueStorageType.ULong )
                    sb.Append("0x" + ((CalroVex.CommonComponents.General.SuperValue)sBase).GetULong().ToString("X"));
                else
                    sb.Append( " Other: " + sBase.StorageType.ToString() );
                sb.AppendLine();
            }
            Trace.WriteLine(sb.ToString());

            IDataObject o = new DataObject();
            // The text goes on the clipboard as plain text with auto-convert set to true. Passing
            // true to SetDataObject keeps the data on the clipboard after the program exits.
            o.SetData(DataFormats.Text, true, sb.ToString() );
            Clipboard.SetDataObject(o, true);
        }

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Windows Form Designer generated code

		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private FormHelper.ScalarView.ScalarListView scalarListView1;
		private CalroVex.Utils.ToolStripNoDrag toolStrip1;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripComboBox scalarBucketCombo;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlScalarView));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.scalarListView1 = new CalroVex.CommonComponents.FormHelper.ScalarView.ScalarListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.scalarBucketCombo = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.scalarListView1);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // scalarListView1
            // 
            this.scalarListView1.AllowEditingValueColumn = true;
            this.scalarListView1.AllowUserScalars = false;
            this.scalarListView1.AlternateDataColor = false;
            resources.ApplyResources(this.scalarListView1, "scalarListView1");
            this.scalarListView1.CellSelected = new System.Drawing.Point(-1, -1);
            this.scalarListView1.ColumnSorted = 0;
            this.scalarListView1.ColumnsRearrangable = false;
            this.scalarListView1.ColumnsSizable = false;
            this.scalarListView1.ColumnsSortable = false;
            this.scalarListView1.ColumnWidths = null;
            this.scalarListView1.CustomDrawFilter = null;
            this.scalarListView1.DisableMouseSelection = false;
            this.scalarListView1.DisableSort = false;
            this.scalarListView1.DisplayCategories = false;
            this.scalarListView1.DisplayVariableGuidAndName = false;
            this.scalarListView1.FrozenView = null;
            this.scalarListView1.HasHyperLinkColumn = false;
            this.scalarListView1.HexOverride = false;
            this.scalarListView1.HideSelection = false;
            this.scalarListView1.HotTracking = false;
            this.scalarListView1.HyperLinkColumnID = 0;
            this.scalarListView1.LightData = ((System.Collections.ArrayList)(resources.GetObject("scalarListView1.LightData")));
            this.scalarListView1.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("scalarListView1.LightHeaders")));
            this.scalarListView1.Limits = null;
            this.scalarListView1.LockPaintingToImage = false;
            this.scalarListView1.MasterTitle = false;
            this.scalarListView1.Name = "scalarListView1";
            this.scalarListView1.Preferences = null;
            this.scalarListView1.RefillWhenVisibilityChanges = false;
            this.scalarListView1.ShowIcons = true;
            this.scalarListView1.SmallImageList = this.imageList1;
            this.scalarListView1.StretchLast = true;
            this.scalarListView1.Title = "";
            this.scalarListView1.UseTreeExpanders = true;
            this.scalarListView1.VariablesHandler = null;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "plus.bmp");
            this.imageList1.Images.SetKeyName(1, "minus.bmp");
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.scalarBucketCombo,
            this.toolStripButton1});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // scalarBucketCombo
            // 
            this.scalarBucketCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scalarBucketCombo.Items.AddRange(new object[] {
            resources.GetString("scalarBucketCombo.Items"),
            resources.GetString("scalarBucketCombo.Items1"),
            resources.GetString("scalarBucketCombo.Items2"),
            resources.GetString("scalarBucketCombo.Items3"),
            resources.GetString("scalarBucketCombo.Items4"),
            resources.GetString("scalarBucketCombo.Items5"),
            resources.GetString("scalarBucketCombo.Items6"),
            resources.GetString("scalarBucketCombo.Items7")});
            this.scalarBucketCombo.Name = "scalarBucketCombo";
            resources.ApplyResources(this.scalarBucketCombo, "scalarBucketCombo");
            this.scalarBucketCombo.SelectedIndexChanged += new System.EventHandler(this.onBucketChange);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.onDumpScalars);
            // 
            // ControlScalarView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "ControlScalarView";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
