using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	/// <summary>
	/// Calibration procedure template page, placed inside a calibration tab. It shows the test
	/// controls of the template procedure (read from a template file), and on Generate adds the
	/// procedure to the selected sequence and keeps a copy as the last used template.
	/// The method editor helpers find this form by its name "ProcedureTemplate" and call
	/// Editing, ErrorProvider, SampleInfo, GetControlObject, SetControlObject and
	/// RefreshSegmentList through reflection; pnlTest sits directly in pnlTemplate for them.
	/// </summary>
	public class ProcedureTemplate : Form
	{
		private readonly object template;
		private readonly string calibrationType;
		private readonly iiAccessor accessor;
		private readonly ErrorProvider errorProvider;
		private readonly ToolTip toolTip;
		private readonly Panel pnlTemplate;
		private readonly Panel pnlTest;
		private readonly Button btnGenerate;
		private List<ControlObj> layoutObjects;

		public ProcedureTemplate(object template, string calibrationType, iiAccessor accessor, Panel host)
		{
			this.template = template;
			this.calibrationType = calibrationType;
			this.accessor = accessor;

			Name = nameof(ProcedureTemplate);
			TopLevel = false;
			FormBorderStyle = FormBorderStyle.None;
			Dock = DockStyle.Fill;

			errorProvider = new ErrorProvider { ContainerControl = this };
			toolTip = new ToolTip();
			pnlTemplate = new Panel { Name = "pnlTemplate", Dock = DockStyle.Fill };
			pnlTest = new Panel { Name = "pnlTest", Dock = DockStyle.Fill, AutoScroll = true };
			btnGenerate = new Button { Name = "btnGenerate", Dock = DockStyle.Bottom, Text = Resources.CalibrationGeneratedTitle };
			btnGenerate.Click += OnGenerateClick;

			SuspendLayout();
			pnlTemplate.Controls.Add(pnlTest);
			Controls.Add(pnlTemplate);
			Controls.Add(btnGenerate);
			ResumeLayout(false);

			host.Controls.Add(this);
			LoadLayout();
		}

		/// <summary>
		/// Values can be changed, the layout itself is not edited here.
		/// </summary>
		public bool Editing
		{
			get { return false; }
		}

		public ErrorProvider ErrorProvider
		{
			get { return errorProvider; }
		}

		public object SampleInfo
		{
			get { return iiAccessor.GetObjectField("SampleInfo", template); }
		}

		private object Method
		{
			get { return iiAccessor.GetObjectField("Test", template); }
		}

		private void LoadLayout()
		{
			layoutObjects = TAMethodHelper.GetLayoutObjects(pnlTest, Method);
			TAMethodHelper.LoadControlLayout(pnlTest, layoutObjects, toolTip);
		}

		/// <summary>
		/// The layout entry of a control on the test panel, by control name.
		/// </summary>
		public ControlObj GetControlObject(Control ctrl)
		{
			if (ctrl == null || layoutObjects == null)
				return null;
			return TAMethodHelper.GetAControlObject(ctrl.Name, layoutObjects);
		}

		/// <summary>
		/// Takes a validated layout entry back and writes the test panel's layout to the template
		/// method.
		/// </summary>
		public void SetControlObject(ControlObj obj, Control container)
		{
			if (obj == null)
				return;
			if (layoutObjects != null)
			{
				int index = layoutObjects.FindIndex(o => o.Name == obj.Name);
				if (index >= 0)
					layoutObjects[index] = obj;
			}
			SaveLayout();
		}

		/// <summary>
		/// After a change on the test panel the template method is brought up to date, so the
		/// segments generated from it follow the panel.
		/// </summary>
		public void RefreshSegmentList()
		{
			SaveLayout();
		}

		private void SaveLayout()
		{
			string xmlString;
			layoutObjects = TAMethodHelper.SaveControlLayout(pnlTest, Method, toolTip, out xmlString);
		}

		private void OnGenerateClick(object sender, EventArgs e)
		{
			if (!ValidateChildren())
				return;
			SaveLayout();

			if (!accessor.AddProcedureUnderSequenceGuid(accessor.SelectedSequenceGuid, template))
				return;

			SaveLastUsedTemplate();

			TAMessageBox.Show(MainApp.App.MainForm, Resources.CalibrationGeneratedTitle, Resources.CalExperimentSetTitleCurie,
				MessageBoxButtons.OK, MessageBoxIcon.Information,
				() => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<Thermal.Discovery.NGTGA.IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider>().ElsaFen_NGTGA_ProcedureTemplate_ComfirmCalibrationGenerated());
		}

		/// <summary>
		/// The template as generated is kept per instrument, so the next calibration can start
		/// from it.
		/// </summary>
		private void SaveLastUsedTemplate()
		{
			if (string.IsNullOrEmpty(ExperimentCalibrationTab.lastUsedTemplateRoot))
				return;
			Directory.CreateDirectory(ExperimentCalibrationTab.lastUsedTemplateRoot);
			var xml = iiAccessor.SerializeObjectToXmlString(template, accessor.Startup.InstType, accessor.IsDataFileAccessor());
			File.WriteAllText(Path.Combine(ExperimentCalibrationTab.lastUsedTemplateRoot, calibrationType + ".tmp"), xml);
		}
	}
}
