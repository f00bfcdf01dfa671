/*
 * Hosts a table form inside a document tab. The constructor connects the tab to its
 * SyteRobleViewSettings and chooses a design or running-queue accessor from the document's view
 * type. It then builds the form, stores it in the settings as TVForm and shows it. Requests to
 * load, save and reset the layout go to the form when it implements ITATableView, and each of them
 * raises PropertiesChanged. The settings object is the one object offered for selection.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Utils;

namespace CalroVex.ThermalGeneral
{
	public class SyteRobleTab : DocTabBase, IPropertiesView
	{
		delegate void NoParametersDelegate();

		readonly object viewObject;
		readonly SyteRobleViewSettings viewSettings;

		public SyteRobleTab(IAppDoc doc, IAppViewSettings settings)
				: base(doc, settings)
		{
			Title = ThermalResources.Properties.Resources.tableView;
			Image = ThermalResources.Properties.Resources.TableView16;

			// When settings is not a SyteRobleViewSettings, all form setup is skipped and only the
			// VisibleChanged handler below is attached.
			viewSettings = settings as SyteRobleViewSettings;
			if (viewSettings != null)
			{
				viewSettings.ConnectView(this);
				// Changes raised by the settings object are raised again as this tab's
				// PropertiesChanged, with the tab as sender.
				viewSettings.PropertiesChanged += viewSettings_PropertiesChanged;
				InitializeComponent();
				SyteRobleDoc ttd = doc as SyteRobleDoc;
				if (ttd != null)
				{
                    var viewType = ttd.ViewType;
					switch (viewType)
					{
                        case SyteRobleDoc.TableViewType.DesignView:
                            // The design view asks iiAccessor.GetDesignAccessor for an accessor
                            // based on the instrument accessor's Startup, while the running queue
                            // below uses the instrument's accessor directly.
                            iiAccessor accessor = iiAccessor.GetDesignAccessor((doc as ThermalExperimentDoc).Instrument.Accessor.Startup);
                            if (accessor == null)
                            {
                                Debugger.Break();
                            }
                            viewObject = new TATableViewForm(this, viewType, accessor);
                            break;
                        case SyteRobleDoc.TableViewType.RunningQueue:
                            viewObject = new TATableViewForm(this, viewType, (doc as ThermalExperimentDoc).Instrument.Accessor);
                            break;
                        default:
                            throw new NotImplementedException(string.Format(ThermalResources.Properties.Resources.SyteRobleTab_SyteRobleTab_The_view_type__0__has_not_been_implemented_, viewType.ToString()));
					}
				}

				// TVForm must be set before Show is called below; if viewObject is still null
				// here, because the document was not a SyteRobleDoc, Show throws.
				if (viewObject is TATableViewForm)
				{
					viewSettings.TVForm = viewObject as TATableViewForm;
				}
                else if (viewObject is ExperimentHistory.TAHistoryView)
                {
                    viewSettings.TVForm = viewObject as ExperimentHistory.TAHistoryView;
                }

                viewSettings.TVForm.Show();
			}

			// Attached whether or not the settings matched, so every tab of this type reports the
			// active document when it becomes visible.
			VisibleChanged += SyteRobleTab_VisibleChanged;
		}

        void viewSettings_PropertiesChanged(object sender, EventArgs e)
        {
            OnPropertiesChanged(e);
        }
	    private void SyteRobleTab_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				// Store reference of the document active when this tab becomes hooked up
				DocTabBase dtb = sender as DocTabBase;
				if (dtb != null)
				{
					// The setter keeps the previous name while
					// iiAccessor.IsResultsManagerIgnoreDocChange() returns true, so this
					// assignment can have no effect.
					ThermalExperimentDoc.ActiveDocumentName = ((IAppDocMain)dtb.Doc).FileName;
				}
			}
		}

		public object ViewObject => viewObject;

		[System.ComponentModel.Localizable(false)]
		public string GetLanguage()
		{
			return "English";
		}

		/// <summary>
		/// The doc argument is not used; the settings are built from the view type alone.
		/// </summary>
		public static IAppViewSettings CreateDefaultViewSettings(IAppDoc doc, AppViewType viewType)
		{
			return new SyteRobleViewSettings(viewType);
		}

		/// <summary>
		/// Selection and availability both report the one settings object, and SelectObject below
		/// ignores its argument.
		/// </summary>
		public object[] GetSelectedObjects()
		{
			return new object[] { viewSettings };
		}

		public object[] GetAvailableObjects()
		{
			return new object[] { viewSettings };
		}

		public void SelectObject(object objectToSelect)
		{
		}

		public void OpenSettingsFile()
		{
			// The else belongs to the inner if. A false result from LoadLayout shows the error box
			// and a true result shows the loaded box. Without an ITATableView form no box appears,
			// but PropertiesChanged is still raised.
			if (viewObject is ITATableView)
				if (!(viewObject as ITATableView).LoadLayout())
					TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.SettingsFileLoadTitle,
									  ThermalResources.Properties.Resources.SettingsFileLoadFail, MessageBoxIcon.Error);
				else
					TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.SettingsFileLoadTitle,
									  ThermalResources.Properties.Resources.SettingsFileLoaded, MessageBoxIcon.Information);
			OnPropertiesChanged(new EventArgs());
		}

		public void SaveSettingsFile()
		{
			// The saved confirmation appears whether or not the form implements ITATableView.
			if (viewObject is ITATableView) (viewObject as ITATableView).SaveLayout();
			TAMessageBox.Show(MainApp.App.MainForm, ThermalResources.Properties.Resources.SettingFileSavedTitle, ThermalResources.Properties.Resources.SettingsFileSaved, MessageBoxIcon.Information);
			OnPropertiesChanged(new EventArgs());
		}

		public void ResetToDefaults()
		{
			if (viewObject is ITATableView) (viewObject as ITATableView).ResetToDefaultProperties();
			OnPropertiesChanged(new EventArgs());
		}

		/// <summary>
		/// Behaves the same as ResetToDefaults, resetting the whole form's properties.
		/// </summary>
		public void ResetCurrentObjectToDefaults()
		{
			if (viewObject is ITATableView) (viewObject as ITATableView).ResetToDefaultProperties();
			OnPropertiesChanged(new EventArgs());
		}

		public event EventHandler<SelectedObjectEventArgs> SelectedObjectChanged;

		public void OnSelectedObjectChanged(SelectedObjectEventArgs e)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// cannot make it null between the check and the call.
			EventHandler<SelectedObjectEventArgs> handler = SelectedObjectChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		public event EventHandler AvailableObjectsChanged;

		public void OnAvailableObjectsChanged(EventArgs e)
		{
			EventHandler handler = AvailableObjectsChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// 'new' hides the base class event. Code holding a DocTabBase reference subscribes to the
		/// hidden event, which OnPropertiesChanged does not raise.
		/// </summary>
		public new event EventHandler PropertiesChanged;

		public void OnPropertiesChanged(EventArgs e)
		{
			EventHandler handler = PropertiesChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#region Copy/Move

		public override bool CanCopy
		{
			get
			{
				// A table form makes copying available whatever the base class reports.
				if (viewObject is TATableViewForm) return true;
				return base.CanCopy;
			}
		}

		public override void Copy()
		{
			if (viewObject is TATableViewForm)
			{
				(viewObject as TATableViewForm).CopyTableForExcel();
			}
			else
			{
				// Don't know what to do, so do nothing.
			}
		}
		#endregion

		#region Designer controls

		/// <summary>
		/// Applies this control's resource values, then sets font scaling, validation, window
		/// background and a single border. Suspending layout around these changes avoids a layout
		/// pass after each one.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyteRobleTab));
            this.SuspendLayout();
            // 
            // SyteRobleTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "SyteRobleTab";
            this.ResumeLayout(false);

		}

		#endregion
    }
}
