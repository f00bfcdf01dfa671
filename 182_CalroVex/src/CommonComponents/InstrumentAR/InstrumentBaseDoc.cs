using System.Windows.Forms;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.InstrumentAR
{
    ///<summary>
    /// Base class for all document shown in the devices node in Navigation Bar.
    ///</summary>
    public abstract class InstrumentBaseDoc : CalibrationBaseDoc
    {
        #region Construction

        /// <summary>
        /// Initialisaes a new instance of the <see cref="InstrumentBaseDoc"/> class.
        /// </summary>
        /// <param name="instrument">The instrument</param>
        protected InstrumentBaseDoc(ArInstrument instrument)
        {
            Instrument = instrument;
        }

        #endregion  Construction

        #region Interface

        /// <summary>
        /// Gets the AR ActiveHandler.
        /// </summary>
        public IActivityHandler ActiveHandler { get; set; }

        /// <summary>
        /// Gets or sets the instrument.
        /// </summary>
        public ArInstrument Instrument { get; set; }

        /// <summary>
        /// Gets type of instrument document.
        /// </summary>
        public abstract ArInstrumentDocumentType InstrumentDocumentType { get; }

        /// <summary>
        /// Opens a section.
        /// </summary>
        /// <param name="sectionToOpen">The section to open</param>
        public abstract void OpenSection(string sectionToOpen);

        #endregion  Interface

        #region CalibrationBaseDoc overrides

        /// <summary>
        /// Get the apps View factory.
        /// </summary>
        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            // Null when the instrument has been cleared, for example after Dispose, so subclasses
            // that add views must not run after disposal.
            return Instrument != null ? Instrument.UserInterfaceHandler.AppViewFactory : null;
        }

        /// <summary>
        /// Validates if the document can close.
        /// </summary>
        /// <param name="message">String indicating why the document couldn't close.</param>
        /// <returns>True if the document can close; otherwise,false.</returns>
        public virtual bool CanCloseDocument(string message)
        {
            bool canCloseDocument = true;
            // Outside calibration the document always closes without asking. During calibration it
            // asks, and on Yes it cancels the active handler before closing.
            if (IsCalibrating)
            {
                // The default-result provider answers the prompt when dialogs run unattended.
                canCloseDocument = TAMessageBox.ShowWithRequest(MainApp.App.MainForm,DocumentMessageTitle, message, MessageBoxButtons.YesNo, MessageBoxIcon.None, ()=> ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_InstrumentBaseDoc_PromptCanCloseDocument()) == DialogResult.Yes;
                if (canCloseDocument)
                {
                    if(ActiveHandler != null)
                    {
                        ActiveHandler.Cancel();
                    }
                }
            }
            return canCloseDocument;
        }

        ///<summary>Releases the unmanaged resources and disposes of the managed resources.</summary> 
        ///<param name="isDisposing">true if the object needs to be disposed.</param>
        protected override void Dispose(bool isDisposing)
        {
            try
            {
                // Only the reference to the instrument is released; the instrument itself is not
                // disposed here. The base dispose always runs.
                if (alreadyDisposed == false)
                {
                    if (isDisposing == true)
                    {
                        Instrument = null;
                    }
                }
            }
            finally
            {
                base.Dispose(isDisposing);
            }
        }

        #endregion
    }
}
