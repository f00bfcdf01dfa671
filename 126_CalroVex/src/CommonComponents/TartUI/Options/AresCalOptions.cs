using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3;


namespace CalroVex.CommonComponents.TartUI.G3.Options
{
	/// <summary>
	/// Panel with info about all available Calibrations
	/// Like ListView with a list of Calibration dates.
	/// </summary>
	public sealed class AresCalOptions : AresOptionsBase
	{
		#region Data Members

		[System.ComponentModel.Localizable ( false )]
		public static string PanelName = "ARESCalOptions";

		private AresOptionsPanel aresOptionsPanel1;
		private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ListView calList;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
        #endregion

        #region Constructors and Dispose

        /// <summary>
        /// With no instrument given, InitFields is not called, so the list stays empty.
        /// </summary>
        public AresCalOptions()
        {
            InitializeComponent();
        }

        public AresCalOptions(IAresG3Instrument aresG3)
            : base(aresG3)
        {
            InitializeComponent();

            this.InitFields();

            // This must follow InitializeComponent, which resets ParentPanel and PanelName to
            // null.
            this.aresOptionsPanel1.ParentPanel = this;
            this.aresOptionsPanel1.PanelName = PanelName;
        }

        #endregion

        #region Properties

		public override void InitFields()
		{
			base.InitFields ();
			this.initCalList();
		}
		
		public override Panel	 OptionForm
			{
				get
					{
					// The list is rebuilt each time the panel is fetched, so the dates reflect the
					// current control scalars.
					InitFields ();
					return aresOptionsPanel1;
					}
			}

			public override string ComboListString 
			{
				get { return CalroVex.CommonComponents.TartUI.Properties.Resources.ARESG2CalOptions; }
			}

			public override string LabelHeaderBase
			{
				get{return CalroVex.CommonComponents.TartUI.Properties.Resources.ARESG2CalOptionstitle;}
			}
		#endregion

		#region Initialization

		private void initCalList()
		{
            InstrumentInfo iv = new InstrumentInfo(this.aresG3);
			// Clearing first keeps rows from being duplicated, since InitFields runs again on
			// every OptionForm access.
			calList.Items.Clear();
			foreach (TocDef td in iv.CalTDs)
			{
				if (iv.ValidCalTD(td))
				{
					string calStr = GetCalString(td);
					Guid ssg = TartScalar.toGuid(td);
                    long ss = this.aresG3.ControlScalars[ssg].GetLong();
					string name = TartScalar.GetName(td);
					// Only the part after the "InfoDate" prefix is passed into the
					// InfoDateCalibration format; other names are passed whole.
					if (name.StartsWith("InfoDate"))
						name = name.Substring("InfoDate".Length);
					name =string.Format(CalroVex.CommonComponents.TartUI.Properties.Resources.InfoDateCalibration,calStr,name);

					System.Windows.Forms.ListViewItem lvi = new ListViewItem(new 
						string[] {InstrumentInfo.FromLongDT(ss),name});
					// The scalar Guid is kept on the row so each row can be matched back to its
					// calibration scalar.
					lvi.Tag = ssg;
					calList.Items.Add(lvi);
				}
			}
		
			// Width -1 sizes the date column to its longest entry; -2 on the last column makes it
			// fill the remaining width.
			calList.Columns[0].Width = -1;
			calList.Columns[1].Width = -2;
		}
	        
		/// <summary>
		/// The calibration's display text is the resource named after its TocDef; a calibration
		/// with no such resource shows the TocDef name itself.
		/// </summary>
		public static string GetCalString(TocDef td)
		{
			string str = CalroVex.CommonComponents.TartUI.Properties.Resources.ResourceManager.GetString(td.ToString());
			return string.IsNullOrEmpty(str) ? td.ToString() : str;
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresCalOptions));
			this.aresOptionsPanel1 = new AresOptionsPanel();
			this.calList = new System.Windows.Forms.ListView();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
			this.aresOptionsPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// aresOptionsPanel1
			// 
			resources.ApplyResources(this.aresOptionsPanel1, "aresOptionsPanel1");
			this.aresOptionsPanel1.Controls.Add(this.calList);
			this.aresOptionsPanel1.Controls.Add(this.optionsBorderBox2);
			this.aresOptionsPanel1.Name = "aresOptionsPanel1";
			this.aresOptionsPanel1.PanelName = null;
			this.aresOptionsPanel1.ParentPanel = null;
			// 
			// calList
			// 
			resources.ApplyResources(this.calList, "calList");
			this.calList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader3});
			this.calList.Name = "calList";
			this.calList.Scrollable = false;
			this.calList.UseCompatibleStateImageBehavior = false;
			this.calList.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader4
			// 
			resources.ApplyResources(this.columnHeader4, "columnHeader4");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// optionsBorderBox2
			// 
			resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
			this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
			this.optionsBorderBox2.Name = "optionsBorderBox2";
			this.optionsBorderBox2.TabStop = false;
			// 
			// AresCalOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.aresOptionsPanel1);
			this.Name = "AresCalOptions";
			this.aresOptionsPanel1.ResumeLayout(false);
			this.aresOptionsPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
