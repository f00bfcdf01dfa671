/*
 * Shows five geometry scalars, two plate diameters and three backoff distances, in two group boxes
 * and leaves their editing and saving to a ConfigurationScalarsFormHelper. Handler must be set
 * before the Load event, because loading binds the controls only when a handler is present. An
 * owner calls SaveConfigurationSettingsIfChanged to store the edits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.Asphalt.Panels
{
	public class ConfigureGeometrySettingsPanel : UserControl, IConfigurationPanelSave
	{
		public ConfigureGeometrySettingsPanel()
		{
			// The helper is created first because the Handler property reads and writes through
			// it.
			ConfigurationScalarsHelper = new ConfigurationScalarsFormHelper();

			InitializeComponent();

			groupBox1.ForeColor = MainAsphaltForm.PrimaryButtonColor;
			groupBox2.ForeColor = MainAsphaltForm.PrimaryButtonColor;
		}

		private bool _alreadyDisposed;

		private IContainer components;
		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
		private Panel mainPanel;
		private GroupBox groupBox1;
		private AsphaltAdd.TableLayoutPanelNoFlicker geometryDimensionsPanel;
		private Label Link_Asphalt8mmParallelPlateDiameter_d;
		private TextBox Link_Asphalt8mmParallelPlateDiameter_E;
		private Label Link_Asphalt8mmParallelPlateDiameter_U;
		private Label Link_Asphalt25mmParallelPlateDiameter_D;
		private TextBox Link_Asphalt25mmParallelPlateDiameter_E;
		private Label Link_Asphalt25mmParallelPlateDiameter_U;
		private ErrorProvider errorProvider;
		private GroupBox groupBox2;
		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel2;
		private Label label1;
		private TextBox Link_AsphaltBackoffDistanceETC_E;
		private Label Link_AsphaltBackoffDistanceETC_U;
		private Label label3;
		private TextBox Link_AsphaltBackoffDistanceUHP_E;
		private Label Link_AsphaltBackoffDistanceUHP_U;
		private Label label5;
		private TextBox Link_AsphaltBackoffDistancePeltierPlate_E;
		private Label Link_AsphaltBackoffDistancePeltierPlate_U;

		public AsphaltConfigure Handler
		{
			get => ConfigurationScalarsHelper.Handler;
			set => ConfigurationScalarsHelper.Handler = value;
		}

		private ConfigurationScalarsFormHelper ConfigurationScalarsHelper { get; set; }

		/// <summary>
		/// Only these scalars are copied into the helper's local copy at load time.
		/// </summary>
		private readonly Guid[] _scalarIds =
		{
			AsphaltScalarIds.Asphalt8mmParallelPlateDiameter,
			AsphaltScalarIds.Asphalt25mmParallelPlateDiameter,
			AsphaltScalarIds.AsphaltBackoffDistanceEtc,
			AsphaltScalarIds.AsphaltBackoffDistanceUhp,
			AsphaltScalarIds.AsphaltBackoffDistancePeltierPlate
		};

		public void SaveConfigurationSettingsIfChanged()
		{
			ConfigurationScalarsHelper.SaveSettingsIfChanged();
		}

		private void ConfigureGeometrySettingsPanelLoad(object sender, EventArgs e)
		{
			if (Handler == null)
			{
				return;
			}

			// Passes true for keepTrailingZeroes.
			ConfigurationScalarsHelper.InitializePanelHelper(mainPanel, Handler.ConfigurationScalars.ScalarPool, this, errorProvider, _scalarIds, true);
		}

		private void DisposeMain(bool disposing)
		{
			if (disposing && !_alreadyDisposed)
			{
				// The flag is set before disposing the helper, so a repeated dispose cannot reach
				// it again.
				_alreadyDisposed = true;
				ConfigurationScalarsHelper?.Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
			}

			// Designer components go first, then the helper, and the base control last.
			DisposeMain(disposing);
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureGeometrySettingsPanel));
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.mainPanel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.geometryDimensionsPanel = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.Link_Asphalt8mmParallelPlateDiameter_d = new System.Windows.Forms.Label();
			this.Link_Asphalt8mmParallelPlateDiameter_E = new System.Windows.Forms.TextBox();
			this.Link_Asphalt8mmParallelPlateDiameter_U = new System.Windows.Forms.Label();
			this.Link_Asphalt25mmParallelPlateDiameter_D = new System.Windows.Forms.Label();
			this.Link_Asphalt25mmParallelPlateDiameter_E = new System.Windows.Forms.TextBox();
			this.Link_Asphalt25mmParallelPlateDiameter_U = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.label1 = new System.Windows.Forms.Label();
			this.Link_AsphaltBackoffDistanceETC_E = new System.Windows.Forms.TextBox();
			this.Link_AsphaltBackoffDistanceETC_U = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.Link_AsphaltBackoffDistanceUHP_E = new System.Windows.Forms.TextBox();
			this.Link_AsphaltBackoffDistanceUHP_U = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.Link_AsphaltBackoffDistancePeltierPlate_E = new System.Windows.Forms.TextBox();
			this.Link_AsphaltBackoffDistancePeltierPlate_U = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.geometryDimensionsPanel.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.mainPanel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// mainPanel
			// 
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.BackColor = System.Drawing.Color.Transparent;
			this.mainPanel.Controls.Add(this.groupBox1);
			this.mainPanel.Controls.Add(this.groupBox2);
			this.mainPanel.Name = "mainPanel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.geometryDimensionsPanel);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// geometryDimensionsPanel
			// 
			resources.ApplyResources(this.geometryDimensionsPanel, "geometryDimensionsPanel");
			this.geometryDimensionsPanel.Controls.Add(this.Link_Asphalt8mmParallelPlateDiameter_d, 0, 0);
			this.geometryDimensionsPanel.Controls.Add(this.Link_Asphalt8mmParallelPlateDiameter_E, 1, 0);
			this.geometryDimensionsPanel.Controls.Add(this.Link_Asphalt8mmParallelPlateDiameter_U, 2, 0);
			this.geometryDimensionsPanel.Controls.Add(this.Link_Asphalt25mmParallelPlateDiameter_D, 0, 1);
			this.geometryDimensionsPanel.Controls.Add(this.Link_Asphalt25mmParallelPlateDiameter_E, 1, 1);
			this.geometryDimensionsPanel.Controls.Add(this.Link_Asphalt25mmParallelPlateDiameter_U, 2, 1);
			this.geometryDimensionsPanel.Name = "geometryDimensionsPanel";
			// 
			// Link_Asphalt8mmParallelPlateDiameter_d
			// 
			resources.ApplyResources(this.Link_Asphalt8mmParallelPlateDiameter_d, "Link_Asphalt8mmParallelPlateDiameter_d");
			this.Link_Asphalt8mmParallelPlateDiameter_d.Name = "Link_Asphalt8mmParallelPlateDiameter_d";
			// 
			// Link_Asphalt8mmParallelPlateDiameter_E
			// 
			resources.ApplyResources(this.Link_Asphalt8mmParallelPlateDiameter_E, "Link_Asphalt8mmParallelPlateDiameter_E");
			this.Link_Asphalt8mmParallelPlateDiameter_E.Name = "Link_Asphalt8mmParallelPlateDiameter_E";
			// 
			// Link_Asphalt8mmParallelPlateDiameter_U
			// 
			resources.ApplyResources(this.Link_Asphalt8mmParallelPlateDiameter_U, "Link_Asphalt8mmParallelPlateDiameter_U");
			this.Link_Asphalt8mmParallelPlateDiameter_U.Name = "Link_Asphalt8mmParallelPlateDiameter_U";
			// 
			// Link_Asphalt25mmParallelPlateDiameter_D
			// 
			resources.ApplyResources(this.Link_Asphalt25mmParallelPlateDiameter_D, "Link_Asphalt25mmParallelPlateDiameter_D");
			this.Link_Asphalt25mmParallelPlateDiameter_D.Name = "Link_Asphalt25mmParallelPlateDiameter_D";
			// 
			// Link_Asphalt25mmParallelPlateDiameter_E
			// 
			resources.ApplyResources(this.Link_Asphalt25mmParallelPlateDiameter_E, "Link_Asphalt25mmParallelPlateDiameter_E");
			this.Link_Asphalt25mmParallelPlateDiameter_E.Name = "Link_Asphalt25mmParallelPlateDiameter_E";
			// 
			// Link_Asphalt25mmParallelPlateDiameter_U
			// 
			resources.ApplyResources(this.Link_Asphalt25mmParallelPlateDiameter_U, "Link_Asphalt25mmParallelPlateDiameter_U");
			this.Link_Asphalt25mmParallelPlateDiameter_U.Name = "Link_Asphalt25mmParallelPlateDiameter_U";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.tableLayoutPanel2);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltBackoffDistanceETC_E, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltBackoffDistanceETC_U, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.label3, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltBackoffDistanceUHP_E, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltBackoffDistanceUHP_U, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.label5, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltBackoffDistancePeltierPlate_E, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltBackoffDistancePeltierPlate_U, 2, 2);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// Link_AsphaltBackoffDistanceETC_E
			// 
			resources.ApplyResources(this.Link_AsphaltBackoffDistanceETC_E, "Link_AsphaltBackoffDistanceETC_E");
			this.Link_AsphaltBackoffDistanceETC_E.Name = "Link_AsphaltBackoffDistanceETC_E";
			// 
			// Link_AsphaltBackoffDistanceETC_U
			// 
			resources.ApplyResources(this.Link_AsphaltBackoffDistanceETC_U, "Link_AsphaltBackoffDistanceETC_U");
			this.Link_AsphaltBackoffDistanceETC_U.Name = "Link_AsphaltBackoffDistanceETC_U";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// Link_AsphaltBackoffDistanceUHP_E
			// 
			resources.ApplyResources(this.Link_AsphaltBackoffDistanceUHP_E, "Link_AsphaltBackoffDistanceUHP_E");
			this.Link_AsphaltBackoffDistanceUHP_E.Name = "Link_AsphaltBackoffDistanceUHP_E";
			// 
			// Link_AsphaltBackoffDistanceUHP_U
			// 
			resources.ApplyResources(this.Link_AsphaltBackoffDistanceUHP_U, "Link_AsphaltBackoffDistanceUHP_U");
			this.Link_AsphaltBackoffDistanceUHP_U.Name = "Link_AsphaltBackoffDistanceUHP_U";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// Link_AsphaltBackoffDistancePeltierPlate_E
			// 
			resources.ApplyResources(this.Link_AsphaltBackoffDistancePeltierPlate_E, "Link_AsphaltBackoffDistancePeltierPlate_E");
			this.Link_AsphaltBackoffDistancePeltierPlate_E.Name = "Link_AsphaltBackoffDistancePeltierPlate_E";
			// 
			// Link_AsphaltBackoffDistancePeltierPlate_U
			// 
			resources.ApplyResources(this.Link_AsphaltBackoffDistancePeltierPlate_U, "Link_AsphaltBackoffDistancePeltierPlate_U");
			this.Link_AsphaltBackoffDistancePeltierPlate_U.Name = "Link_AsphaltBackoffDistancePeltierPlate_U";
			// 
			// ConfigureGeometrySettingsPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.DoubleBuffered = true;
			this.Name = "ConfigureGeometrySettingsPanel";
			this.Load += new System.EventHandler(this.ConfigureGeometrySettingsPanelLoad);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.mainPanel.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.geometryDimensionsPanel.ResumeLayout(false);
			this.geometryDimensionsPanel.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
