/*
 * Hosts a tab of collapsible calibration sections, keeps them in step with the instrument and
 * opens the section named by the view settings. The settings constructor connects the view and
 * subscribes to the instrument's run-state and master events. Both events are marshalled onto the
 * UI thread and passed on to every section. On Load each section is connected to the instrument,
 * and if the settings name an open section, MenuCommandToSection maps it to an index whose section
 * is expanded while the others collapse. Dispose unsubscribes from the same instrument and
 * disconnects the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.RheologyGeneralUI.Properties;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;
using RunStateEventArgs = CalroVex.CommonComponents.ResultsHandler.RunStateEventArgs;

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
	public class CalibrationTabBase : DocTabBase
	{
		private readonly List<CalibrationSectionBase> _sections;
		private TriosHeaderControl triosHeaderControl1;
		private IInstrument _eventInstrument;

		public CalibrationTabBase(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.CalibrationTabName;
			ToolTipText = Resources.CalibrationTabName;
			// The cast yields null when settings does not implement ICalibrationViewSettings, so
			// the view is connected only when it does.
			ViewSettings = settings as ICalibrationViewSettings;
			CheckParameter.ForAsFailure(settings, null);
			if (ViewSettings != null)
			{
				ViewSettings.ConnectView(this);
			}
			InitializeComponent();
			_sections = new List<CalibrationSectionBase>();
			// Runs after _sections is created because the event handlers iterate that list.
			ConnectEvents();
		}

		/// <summary>
		/// This constructor subscribes to no instrument events and leaves ViewSettings null, so
		/// Dispose has nothing to detach or disconnect.
		/// </summary>
		public CalibrationTabBase()
		{
			InitializeComponent();
			_sections = new List<CalibrationSectionBase>();
		}

		protected ICalibrationViewSettings ViewSettings { get; private set; }

		protected ReadOnlyCollection<CalibrationSectionBase> Sections
		{
			// A new read-only wrapper is made on each call over the live list, so callers see
			// later additions but cannot add sections themselves.
			get { return new ReadOnlyCollection<CalibrationSectionBase>(_sections); }
		}

		[Localizable(true)]
		public string HeaderText
		{
			get { return triosHeaderControl1.HeaderText; }
			set { triosHeaderControl1.HeaderText = value; }
		}

		public Image HeaderImage
		{
			get { return triosHeaderControl1.HeaderImage; }
			set { triosHeaderControl1.HeaderImage = value; }
		}

		protected void AddSection(CalibrationSectionBase section)
		{
			_sections.Add(section);
		}

		private void ConnectEvents()
		{
			IInstrument instrument = ApplicationHelper.Instrument;
			CheckParameter.ForNull(instrument, null);
			// Kept so DisconnectEvents detaches from this same instance even if
			// ApplicationHelper.Instrument later returns another.
			_eventInstrument = instrument;
			instrument.RunStateChanged += InstrumentOnRunStateChanged;
			instrument.MasterChanged += InstrumentOnMasterChanged;
		}

		protected virtual void DisconnectEvents()
		{
			IInstrument instrument = _eventInstrument;
			if (instrument != null)
			{
				instrument.RunStateChanged -= InstrumentOnRunStateChanged;
				instrument.MasterChanged -= InstrumentOnMasterChanged;
			}
		}

		private void InstrumentOnRunStateChanged(object sender, RunStateEventArgs e)
		{
			// Instrument events may arrive on a non-UI thread; BeginInvoke queues the section
			// update on the UI thread without blocking the sender.
			if (InvokeRequired)
			{
				BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
			}
			else
			{
				OnRunStateChanged();
			}
		}

		protected void OnRunStateChanged()
		{
			foreach (CalibrationSectionBase section in _sections)
			{
				section.OnRunStateChanged();
			}
		}

		/// <summary>
		/// A master change is handled exactly like a run-state change, refreshing every section.
		/// </summary>
		private void InstrumentOnMasterChanged(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
			}
			else
			{
				OnRunStateChanged();
			}
		}

		protected void CloseOtherSections(CalibrationSectionBase openedSection)
		{
			foreach (CalibrationSectionBase section in _sections)
			{
				if (section != openedSection)
				{
					section.CloseExpander();
				}
			}
		}

		public void RefreshFromSettings(int sectionToOpen)
		{
			// Indexes outside the list, such as the -1 returned by the base MenuCommandToSection,
			// leave every section as it is.
			if (sectionToOpen >= 0 && sectionToOpen < _sections.Count)
			{
				CalibrationSectionBase section = Sections[sectionToOpen];
				section.OpenExpander();
				CloseOtherSections(section);
			}
		}

		public override void RefreshFromSettings()
		{
			RefreshFromSettings(MenuCommandToSection(ViewSettings.OpenSection));
		}

		/// <summary>
		/// The base mapping matches no command, so a subclass must override it for any section to
		/// be opened from the settings.
		/// </summary>
		protected virtual int MenuCommandToSection(string command)
		{
			return -1;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisconnectEvents();
				if (ViewSettings != null)
				{
					ViewSettings.DisconnectView();
				}
			}
			base.Dispose(disposing);
		}

		private void CalibrationTabBaseLoad(object sender, EventArgs e)
		{
			// Skipped in the designer so sections are not connected to an instrument there.
			if (!DesignMode)
			{
				IInstrument instrument = ApplicationHelper.Instrument;
				if (instrument != null)
				{
					foreach (CalibrationSectionBase calibrationSection in Sections)
					{
						calibrationSection.Connect(instrument);
					}
					// Sections are connected before the refresh so the opened section already has
					// its instrument.
					if (ViewSettings != null && ViewSettings.OpenSection != null)
					{
						RefreshFromSettings();
					}
				}
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CalibrationTabBase));
			this.triosHeaderControl1 = new TriosHeaderControl();
			this.SuspendLayout();
			// 
			// triosHeaderControl1
			// 
			resources.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
			this.triosHeaderControl1.HeaderImage = Resources.warning1;
			this.triosHeaderControl1.Name = "triosHeaderControl1";
			// 
			// CalibrationTabBase
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.triosHeaderControl1);
			this.Name = "CalibrationTabBase";
			this.Load += new EventHandler(this.CalibrationTabBaseLoad);
			this.ResumeLayout(false);
		}

		protected delegate void NoParametersDelegate();
	}
}
