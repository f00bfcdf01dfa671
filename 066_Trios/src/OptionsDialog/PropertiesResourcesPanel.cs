/*
 * Options panel of help and contact buttons with an about line. The constructor lays out the
 * controls from resources, then InitializeControls puts a version number into the about label and
 * gives all five buttons one width. Every button shares ResourcesButtonClick, which opens an about
 * box or hands a fixed address to the shell. The IOptionsPanel members report success without
 * doing any work, since the panel holds no editable settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Common.PublicInterfaces.Utils;

namespace Trios.OptionsDialog
{
	/// <summary>
	/// Summary description for PropertiesResourcesPanel.
	/// </summary>
	public class PropertiesResourcesPanel : Panel, IOptionsPanel
	{
		/// <summary>
		/// These four addresses are opened by ResourcesButtonClick, one for each button apart from
		/// the about button.
		/// </summary>
		const string GoOnlineUrl = "https://www.instrumentmaker.example/";
		const string ContactUsUrl = "https://www.instrumentmaker.example/contact/";
		const string UpdatesUrl = "https://www.instrumentmaker.example/support/downloads/";
		const string VideosUrl = "https://www.instrumentmaker.example/videos/";

		#region Controls
		private System.Windows.Forms.Button buttonUpdates;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button buttonContactUs;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button buttonGoOnline;
		private System.Windows.Forms.Label labelAbout;
		private System.Windows.Forms.Button buttonAboutUs;
		private CalroVex.Utils.OptionsBorderBox header1;
		private CalroVex.Utils.OptionsBorderBox header2;
		private CalroVex.Utils.OptionsBorderBox header3;
		private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
		private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonVideos;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// PanelName returns this value; the attribute keeps resource tooling from treating the
		/// string as text to translate.
		/// </summary>
		[System.ComponentModel.Localizable(false)]
		static public string panelName = "TRIOSResources";

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertiesResourcesPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeControls();
		}

		/// <summary>
		/// Must run after InitializeComponent, because it reads the label text and button widths
		/// that the resources set.
		/// </summary>
		public void InitializeControls()
		{
			//
			// Display version info in About section (Cannot put this in designer, update frequently)
			//
			string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			string TriosVersion=CalroVex.Utils.TRIOSVersionNumber.ToString();
			if (!String.IsNullOrEmpty(TriosVersion))
				version=TriosVersion;

			// The resource text acts as a format string with a {0} slot for the version; once it
			// has been filled, a second call finds no slot and leaves the text as it is.
			labelAbout.Text = String.Format(labelAbout.Text, version);

			// fix button sizes
			int maxWidth=0;
			// In two passes, the widest width is found and then applied to all five buttons;
			// widths 75, 90 and 110 all become 110, so no button shrinks.
			Button[] buttons = new Button[]{buttonUpdates,buttonContactUs,buttonGoOnline,buttonAboutUs,buttonVideos};
			foreach (Button b in buttons)
			{
				if (b.Width>maxWidth)
					maxWidth=b.Width;
			}
			foreach (Button b in buttons)
			{
				b.Width=maxWidth;
			}

			// make scrollable
			this.AutoScroll = true;
		}

		#region IOptionsPanel Implementation
		public string PanelName
		{
			get
			{
				return panelName;
			}
		}

		public bool Validate()
		{
			return true;
		}

		/// <summary>
		/// The flag is ignored; nothing is saved, so the panel always reports success.
		/// </summary>
		public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
		{
			return true;
		}
		#endregion

		/// <summary>
		/// Dispatches by comparing the sender's reference with each button; a sender that matches
		/// none does nothing.
		/// </summary>
		private void ResourcesButtonClick(object sender, System.EventArgs e)
		{
			if (sender == buttonAboutUs)
			{
				Trios.Dialogs.AboutBox aboutBox = new Trios.Dialogs.AboutBox();
				// Show is modeless, so each click opens another about box without blocking the
				// dialog.
				aboutBox.Show();
			}
			else if (sender == buttonGoOnline)
			{
				// Process.Start passes the address to the shell, which opens it in the default
				// handler.
				System.Diagnostics.Process.Start(GoOnlineUrl);	
			} 
			else if (sender == buttonContactUs)
			{
				System.Diagnostics.Process.Start(ContactUsUrl);					
			} 
			else if (sender == buttonUpdates)
			{
				System.Diagnostics.Process.Start(UpdatesUrl);					
			} 
			else if (sender == buttonVideos)
			{
				System.Diagnostics.Process.Start(VideosUrl);					
			} 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesResourcesPanel));
			this.buttonUpdates = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.buttonContactUs = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.buttonGoOnline = new System.Windows.Forms.Button();
			this.labelAbout = new System.Windows.Forms.Label();
			this.buttonAboutUs = new System.Windows.Forms.Button();
			this.header1 = new CalroVex.Utils.OptionsBorderBox();
			this.header2 = new CalroVex.Utils.OptionsBorderBox();
			this.header3 = new CalroVex.Utils.OptionsBorderBox();
			this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
			this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonVideos = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonUpdates
			// 
			resources.ApplyResources(this.buttonUpdates, "buttonUpdates");
			this.buttonUpdates.Name = "buttonUpdates";
			this.buttonUpdates.UseVisualStyleBackColor = true;
			this.buttonUpdates.Click += new System.EventHandler(this.ResourcesButtonClick);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// buttonContactUs
			// 
			resources.ApplyResources(this.buttonContactUs, "buttonContactUs");
			this.buttonContactUs.Name = "buttonContactUs";
			this.buttonContactUs.UseVisualStyleBackColor = true;
			this.buttonContactUs.Click += new System.EventHandler(this.ResourcesButtonClick);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// buttonGoOnline
			// 
			resources.ApplyResources(this.buttonGoOnline, "buttonGoOnline");
			this.buttonGoOnline.Name = "buttonGoOnline";
			this.buttonGoOnline.UseVisualStyleBackColor = true;
			this.buttonGoOnline.Click += new System.EventHandler(this.ResourcesButtonClick);
			// 
			// labelAbout
			// 
			resources.ApplyResources(this.labelAbout, "labelAbout");
			this.labelAbout.Name = "labelAbout";
			// 
			// buttonAboutUs
			// 
			resources.ApplyResources(this.buttonAboutUs, "buttonAboutUs");
			this.buttonAboutUs.Name = "buttonAboutUs";
			this.buttonAboutUs.UseVisualStyleBackColor = true;
			this.buttonAboutUs.Click += new System.EventHandler(this.ResourcesButtonClick);
			// 
			// header1
			// 
			resources.ApplyResources(this.header1, "header1");
			this.header1.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.SetColumnSpan(this.header1, 4);
			this.header1.Name = "header1";
			// 
			// header2
			// 
			resources.ApplyResources(this.header2, "header2");
			this.header2.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.SetColumnSpan(this.header2, 4);
			this.header2.Name = "header2";
			// 
			// header3
			// 
			resources.ApplyResources(this.header3, "header3");
			this.header3.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.SetColumnSpan(this.header3, 4);
			this.header3.Name = "header3";
			// 
			// optionsBorderBox2
			// 
			resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
			this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.SetColumnSpan(this.optionsBorderBox2, 4);
			this.optionsBorderBox2.Name = "optionsBorderBox2";
			// 
			// optionsBorderBox1
			// 
			resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
			this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.SetColumnSpan(this.optionsBorderBox1, 4);
			this.optionsBorderBox1.Name = "optionsBorderBox1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonVideos
			// 
			resources.ApplyResources(this.buttonVideos, "buttonVideos");
			this.buttonVideos.Name = "buttonVideos";
			this.buttonVideos.UseVisualStyleBackColor = true;
			this.buttonVideos.Click += new System.EventHandler(this.ResourcesButtonClick);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.header1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonAboutUs, 2, 9);
			this.tableLayoutPanel1.Controls.Add(this.labelAbout, 0, 9);
			this.tableLayoutPanel1.Controls.Add(this.optionsBorderBox2, 0, 8);
			this.tableLayoutPanel1.Controls.Add(this.buttonVideos, 2, 7);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 7);
			this.tableLayoutPanel1.Controls.Add(this.optionsBorderBox1, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.header2, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.label5, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.header3, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.buttonContactUs, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.buttonGoOnline, 2, 5);
			this.tableLayoutPanel1.Controls.Add(this.label6, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.buttonUpdates, 2, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// PropertiesResourcesPanel
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "PropertiesResourcesPanel";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
