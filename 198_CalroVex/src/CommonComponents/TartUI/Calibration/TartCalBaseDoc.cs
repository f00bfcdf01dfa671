using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.AresLink.Toc09Def;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
	/// <summary>
	/// Carries the new run state to RunStateChanged handlers.
	/// </summary>
	public class CalDocRunStateEventArg : EventArgs
	{
		public CalDocRunStateEventArg(CalDocRunState rs)
		{
			State = rs;
		}

		public CalDocRunState State { get; set; }
	}

    /// <summary>
    /// Base Calibration Document for a Tart-based instrument (ARES/DMA/RSA)
    /// </summary>
    public class TartCalBaseDoc : CalibrationBaseDoc
	{
		#region Fields
		protected CalDocRunState docState;

        /// <summary>
        /// Zero means no TocDef; derived documents that name one override this.
        /// </summary>
        public virtual TocDef CalTD { get { return (TocDef)0; } }

		#endregion

		/// <summary>
		/// Sets the document state to idle and creates the default views
		/// </summary>
		protected	TartCalBaseDoc()
		{
			// The state is set before the views are created, so views already see Idle. No handler
			// can be attached yet, so no event is raised here.
			DocState			= CalDocRunState.Idle;
			// CreateDefaultViews reads the virtual CalType, so the most derived override answers
			// while this base constructor is still running.
			CreateDefaultViews();
		}
		#region Virtual Methods
		/// <summary>
		/// Should be Overloaded in Derived Classes
		/// </summary>
        public virtual string	Title				{ get { return "_Title"; } }
		/// <summary>
		/// Should be Overloaded in Derived Classes
		/// </summary>
		public virtual string	Description			{ get { return "_Description"; } }
		/// <summary>
		/// Should be Overloaded in Derived Classes
		/// </summary>
		public virtual string Header { get { return "This is the default Header Text"; } }
		#endregion

		#region Support Functions
		protected override Utils.IAppViewFactory GetOrCreateAppViewFactory()
		{
			return new AresG2AppViewFactory();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns the description for the documents tab, otherwise the title
		/// </summary>
		/// <param name="dispType">Where the file name is displayed</param>
		public override System.String DisplayFileName(DisplayFileNameType dispType)
		{
			if (dispType == DisplayFileNameType.DocsTab)
				return Description;

			return Title;
		}
		/// <summary>
		/// Renames a title by adding the current instrument field infront
		/// </summary>
		/// <param name="s">new title</param>
		/// <returns>returns the new title prefixed by the instrument</returns>
		protected string instrumentPrefixTitle(string s)
		{
            // Throws when no tart instrument is present, because TartInstr then returns null.
            return TartInstr.InstrumentTypeName + " : " + s;
		}

        /// <summary>
        /// Renames a title by adding the current instrument name/serial
        /// </summary>
        /// <param name="s">new title</param>
        /// <returns>returns the new title prefixed by the instrument name/serial</returns>
        protected string instrumentNameSerial(string s)
        {
            // The parts are joined with single spaces, so an empty name or serial leaves a double
            // space.
            return TartInstr.Name + " " + TartInstr.SerialNumber + " " + s;
        }

        /// <summary>
        /// Gets the Tart Instrument Pointure (or null if not supported
        /// </summary>
        protected ITartInstrument TartInstr
		{
			get
			{
				// Null when the application has no instrument or the instrument is not a tart
				// instrument.
				IHasInstrument ihi = MainApp.App as IHasInstrument ;
				if (ihi != null)
					if (ihi.Instrument != null)
						return ihi.Instrument as ITartInstrument ;
				return null ;
			}
		}
		#endregion

		#region DocState related methods and events
		/// <summary>
		/// DocState Property Changed Event for Notification to calling objects
		/// </summary>
		public virtual CalDocRunState DocState
		{
			get { return docState; }
			set
			{
				// Setting the same state again does nothing, so handlers see each state change
				// only once.
				if (value != docState)
				{
					docState = value;
					// IsCalibrating is true only in Run; every other state clears it.
					IsCalibrating = (docState == CalDocRunState.Run);
					if (RunStateChanged != null)
					{
						// Handlers run synchronously on the thread that set the state.
						RunStateChanged(this, new CalDocRunStateEventArg(docState));
					}
				}
			}
		}
		public event EventHandler<CalDocRunStateEventArg> RunStateChanged;

        /// <summary>
        /// Gets the calibration doc manager
        /// </summary>
		public IAresCalDocMgr DocMgr
		{
			get 
            {
                // Null when there is no tart instrument. The cast to TartUIWrapper throws if the
                // instrument's TartUI is some other type.
                if (MainApp.App is IHasInstrument)
                {
                    ITartInstrument instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                    if (instr != null)
                        return ((TartUIWrapper)instr.TartUI).CalDocMgr;
                }
                return null;
			}
		}
		#endregion

		#region Src and Dest results file
		/// <summary>
		/// Calibration document will store the source as calculations are performed
		/// </summary>
		public IResultsFile ResultsSrc {get; set; }
		/// <summary>
		/// Calibration document will store the destination as calcuations are updated
		/// </summary>
		public IResultsFile ResultsDest { get; set; }
		#endregion

		#region Doc Methods
		public bool CloseMe()
		{
			// Done is set before removal so listeners see the run end even when the manager does
			// not hold this document.
			DocState			= CalDocRunState.Done;
			// DocMgr is used without a null check, so this needs a tart instrument. The window is
			// closed only when the manager actually removed the document.
			if (DocMgr.Remove(this ))
				(MainApp.App as IDocViewApp).CloseDocumentWindow(this);
			// Always reports success, even when nothing was removed.
			return true;
		}
		#endregion

		#region IDisposable Functions
		protected override void Dispose(bool isDisposing)
		{
			// Moving to Done raises RunStateChanged before the base class releases resources; for
			// a DMA it also sets the LCD to Ready.
			DocState = CalDocRunState.Done;

			base.Dispose(isDisposing);
		}
		#endregion
		/// <summary>
		/// Calculates the calibration by updating the active calibration tab
		/// </summary>
		public virtual void DoCalc()
		{
			// Only a calibration tab is refreshed; any other active view is left alone.
			if (this.ActivePhysicalView is DocTabs.CalDocTab)
				(this.ActivePhysicalView as DocTabs.CalDocTab).UpdateUI();
		}
        #region ProtoCommon3 IBaseDoc Support Methods
        /// <summary>
        /// Image at 32x32 used for ribbon menu etc...
        /// </summary>
        public static System.Drawing.Image DocumentImage
        {
            get { return Properties.Resources.TartMan; }
        }

        public virtual System.Drawing.Image Image32
        {
            get { return DocumentImage ; }
        }

        public override System.Drawing.Image Image16
        {
            get { return Properties.Resources.TartManSmall; }
        }

        /// <summary>
        /// Support Mounting this Document as a Calibration Document
        /// </summary>
        public virtual AresCalDocType CalType
        {
            get { return AresCalDocType.Invalid; }
        }
        /// <summary>
        /// Creates a view of the given type, adds it to the document
        /// and makes it the active view
        /// </summary>
        void createView(AppViewType appViewType, AresCalDocType calType)
        {
            // The calType argument is not used; the factory picks the view from appViewType alone.
            IAppViewSettings view = GetOrCreateAppViewFactory().CreateViewSettings(appViewType);
            AddView(view);
            // The new view becomes active at once, replacing any previous active view.
            ActiveView = view;
        }
        /// <summary>
        /// Creates the default calibration view of the document
        /// </summary>
        public sealed override void CreateDefaultViews()
        {
            // Sealed so every calibration document starts with the same wave UI view.
            createView(AppViewType.CalWaveUI, CalType);
        }
        /// <summary>
        /// Allows all views to be removed
        /// </summary>
        public override bool CanRemoveAllViews()
        {
            return true;
        }
        /// <summary>
        /// Allows a specific view to be removed
        /// </summary>
        public override bool CanRemoveView(IAppViewSettings view)
        {
            return true;
        }
        /// <summary>
        /// Allows all views but one to be removed
        /// </summary>
        public override bool CanRemoveAllViewsButOne(IAppViewSettings view)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Gets the Current Geometry Definition held in the Instrument
        /// </summary>
        public IRheologyGeometry ActiveGeom
        {
            get
            {
                // again, need to ferret out the active geometry to use in the run
                ITartInstrument ares = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                if (ares != null)
                {
                    // Also throws for a tart instrument that is not an AresG2Instrument.
                    var gm = (ares as AresG2Instrument).GeometryManager ;
                    // Null when the selected geometry is not an IRheologyGeometry.
                    var activeG = gm.SelectedGeometry as IRheologyGeometry;
                    return activeG;
                }
                return null;
            }
        }
    }
}
