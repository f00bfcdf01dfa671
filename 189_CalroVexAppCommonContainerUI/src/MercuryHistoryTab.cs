/*
 * A document tab that shows the history table. It takes its title and icon from resources and
 * links itself to its view settings when they are history settings. It then fills its only element
 * host with the HistoryTabPanel held by the bootstrapper of the document's instrument.
 * CreateDefaultViewSettings supplies the settings object that is later passed back into this
 * constructor.
 */
using System.Runtime.CompilerServices;
using AppCommonContainer = CalroVex.AppCommonContainer;
using ThermalResources = CalroVex.ThermalResources.Properties;

namespace CalroVex.AppCommonContainerUI
{
    /// <summary>
    /// The History Navigation Tab.
    /// </summary>
    public class MercuryHistoryTab : CalroVex.Utils.DocTabBase
    {
        /// <summary>
        /// Null when the settings given to the constructor are not AppHistoryViewSettings; it is
        /// set once and never replaced.
        /// </summary>
        private readonly AppCommonContainer.AppHistoryViewSettings _viewSettings;
        private CalroVex.Utils.LifetimeProvidingElementHost elementHost1;

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="doc">The document object.</param>
        /// <param name="settings">The settings object</param>
        public MercuryHistoryTab(CalroVex.Utils.IAppDoc doc, CalroVex.Utils.IAppViewSettings settings)
            : base(doc, settings)
        {
            base.Title = ThermalResources.Properties.Resources.tableView;
            base.Image = ThermalResources.Properties.Resources.TableView16;

            // The "as" cast gives null for any other settings type, so ConnectView is skipped
            // rather than throwing.
            _viewSettings = settings as AppCommonContainer.AppHistoryViewSettings;
            if (_viewSettings != null)
            {
                _viewSettings.ConnectView(this);
            }

            // Must precede the Child assignment, which also needs Doc to be an AppHistoryDoc whose
            // Instrument is an AppCommonInstrument, or a null dereference follows.
            InitializeComponent();

            // Set the WPF HistoryTabPanel
            elementHost1.Child = ((Doc as AppCommonContainer.AppHistoryDoc).Instrument as AppCommonContainer.AppCommonInstrument).Bootstrapper.HistoryTabPanel;
        }

        /// <summary>
        /// Creates the default view settings.
        /// </summary>
        /// <returns>The default view settings.</returns>
        public static CalroVex.Utils.IAppViewSettings CreateDefaultViewSettings()
        {
            // Returns a new settings object on every call.
            return new AppCommonContainer.AppHistoryViewSettings();
        }

        #region component designer generated code

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
            SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.AutoSize = true;
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(761, 709);
            this.elementHost1.TabIndex = 2;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // MercuryHistoryTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(elementHost1);
            this.Name = "MercuryHistoryTab";
            this.Size = new System.Drawing.Size(761, 709);
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
