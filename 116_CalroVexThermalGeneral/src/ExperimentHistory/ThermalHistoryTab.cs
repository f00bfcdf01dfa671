/*
 * Hosts a thermal experiment history table view inside a document tab and exposes that view's
 * settings to a properties panel. The constructor builds and shows the view only when it is given
 * SyteRobleViewSettings, and it forwards the settings' PropertiesChanged through the tab's own
 * event. Loading, saving and resetting settings are passed to the hosted view when it implements
 * ITATableView, and each of these commands then raises PropertiesChanged. When the tab becomes
 * visible, its document's file name is recorded as the active document name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;

using CalroVex;
using CalroVex.Utils;


namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    public class ThermalHistoryTab : Utils.DocTabBase, Utils.IPropertiesView
    {
        /// <summary>
        /// Stays null unless the constructor received SyteRobleViewSettings; the ITATableView
        /// checks below are false for null, so those commands then only raise PropertiesChanged.
        /// </summary>
        readonly object viewObject;
        readonly SyteRobleViewSettings viewSettings;
        /// <summary>
        /// Only a SyteRobleViewSettings gets a view built; with any other settings type
        /// viewSettings and viewObject stay null, the tab shows nothing, and the settings calls do
        /// nothing but raise PropertiesChanged.
        /// </summary>
        public ThermalHistoryTab(Utils.IAppDoc doc, Utils.IAppViewSettings settings) :
            base(doc, settings)
        {
            this.Title = ThermalResources.Properties.Resources.tableView;
            this.Image = ThermalResources.Properties.Resources.TableView16;

            // The as-cast gives null for any other settings type, and that null skips the whole
            // view setup.
            viewSettings = settings as SyteRobleViewSettings;
            if (viewSettings != null)
            {
                viewSettings.ConnectView(this);
                // Settings changes come back through viewSettings_PropertiesChanged and are
                // re-raised with this tab as the sender.
                viewSettings.PropertiesChanged += new EventHandler(viewSettings_PropertiesChanged);

                InitializeComponent();
                // The document must be a ThermalHistoryDoc here, because its instrument accessor
                // is read without a null check.
                viewObject = new ExperimentHistory.TAHistoryView(this, (doc as ThermalHistoryDoc).Instrument.Accessor);
                // The settings keep a reference to the hosted view, and that view is shown
                // straight away.
                viewSettings.TVForm = viewObject as TAHistoryView;
                viewSettings.TVForm.Show();
            }
            // This handler is attached even when no view was built.
            VisibleChanged += new EventHandler(ThermalHistoryTab_VisibleChanged);
        }

        void ThermalHistoryTab_VisibleChanged(object sender, EventArgs e)
        {
            DocTabBase tabDoc = sender as DocTabBase;
            // The file name is copied only when the tab turns visible and has a document, and that
            // document must implement IAppDocMain for the cast to succeed.
            if (tabDoc != null && Visible == true && tabDoc.Doc != null)
                ThermalHistoryBaseDoc.ActiveDocumentName = ((IAppDocMain)(sender as DocTabBase).Doc).FileName;
        }

        /// <summary>
        /// Gets the actual view (windows form object) contained inside the tab
        /// </summary>
        public object ViewObject
        {
            get { return viewObject; }
        }

        #region IPropertiesView Members

        public string GetLanguage()
        {
            return "English";
        }

        /// <summary>
        /// Create the default view settings object.
        /// </summary>
        public static IAppViewSettings CreateDefaultViewSettings(AppViewType viewType)
        {
            return new SyteRobleViewSettings(viewType);
        }

        /// <summary>
        /// The array holds the settings object, which is null when the tab was built with another
        /// settings type.
        /// </summary>
        public object[] GetSelectedObjects()
        {
            return new object[]{viewSettings};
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
            if (viewObject is ITATableView)
            {
                // LoadLayout returning false shows an error message; otherwise an information
                // message confirms the load.
                if (!(viewObject as ITATableView).LoadLayout())
                    TAMessageBox.Show((IWin32Window)CalroVex.Utils.MainApp.App.MainForm, (ThermalResources.Properties.Resources.SettingsFileLoadTitle),
                        (ThermalResources.Properties.Resources.SettingsFileLoadFail), MessageBoxIcon.Error);
                else
                    TAMessageBox.Show((IWin32Window)CalroVex.Utils.MainApp.App.MainForm, (ThermalResources.Properties.Resources.SettingsFileLoadTitle),
                        (ThermalResources.Properties.Resources.SettingsFileLoaded), MessageBoxIcon.Information);
            }

            OnPropertiesChanged(EventArgs.Empty);
        }

        public void SaveSettingsFile()
        {
            if (viewObject is ITATableView)
                (viewObject as ITATableView).SaveLayout();

            TAMessageBox.Show((IWin32Window)CalroVex.Utils.MainApp.App.MainForm, (ThermalResources.Properties.Resources.SettingFileSavedTitle),
                (ThermalResources.Properties.Resources.SettingsFileSaved), MessageBoxIcon.Information);

            OnPropertiesChanged(EventArgs.Empty);
        }

        public void ResetToDefaults()
        {
            if (viewObject is ITATableView)
                (viewObject as ITATableView).ResetToDefaultProperties();
            
            OnPropertiesChanged(EventArgs.Empty);
        }

        #endregion

        #region IPropertiesView Members


        public event EventHandler<SelectedObjectEventArgs> SelectedObjectChanged;

        public void OnSelectedObjectChanged(SelectedObjectEventArgs e)
        {
            // With no subscribers the event field is null, so this call does nothing.
            if (SelectedObjectChanged != null)
            {
                SelectedObjectChanged(this, e);
            }
        }

        #endregion

        #region IPropertiesView Members


        public event EventHandler AvailableObjectsChanged;

        public void OnAvailableObjectsChanged( EventArgs e)
        {
            if (AvailableObjectsChanged != null)
            {
                AvailableObjectsChanged(this, e);
            }
        }

        #endregion

        #region IPropertiesView Members


        public event EventHandler PropertiesChanged;

        public void OnPropertiesChanged(EventArgs e)
        {
            if (PropertiesChanged != null)
            {
                PropertiesChanged(this, e);
            }
        }

    
        /// <summary>
        /// Only relays the event, so listeners on the tab hear about changes made directly to the
        /// settings object.
        /// </summary>
        void viewSettings_PropertiesChanged(object sender, EventArgs e)
        {
            OnPropertiesChanged(e);
        }

        #endregion


        /// <summary>
        /// Does the same as ResetToDefaults: it resets the hosted view's properties, if there is a
        /// view, and then raises PropertiesChanged.
        /// </summary>
        public void ResetCurrentObjectToDefaults()
        {
            if (viewObject is ITATableView)
                (viewObject as ITATableView).ResetToDefaultProperties();

            OnPropertiesChanged(EventArgs.Empty);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager c = new ComponentResourceManager(typeof(ThermalHistoryTab));
            this.SuspendLayout();
            // 
            // ThermalHistoryTab
            // 
            c.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.BackColor = SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "ThermalHistoryTab";
            this.ResumeLayout(false);
        }

        #endregion
    }


}
