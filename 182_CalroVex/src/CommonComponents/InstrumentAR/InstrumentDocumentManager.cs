using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>
	/// Manages the documents related to instrument calibration and configuration
	/// </summary>
	public class InstrumentDocumentManager : ICmdConsumer, IDisposable, ICalibrationDocuments
	{
		#region Fields

		#region Disposal pattern

		bool _alreadyDisposed;

		#endregion

		readonly object _key = new object();
		readonly List<InstrumentBaseDoc> _documents = new List<InstrumentBaseDoc>();
		readonly List<CalibrationDocumentSettings> _settings = new List<CalibrationDocumentSettings>();
		#endregion

		#region Properties

		#endregion

		#region Public Methods

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="instrument"></param>
		public InstrumentDocumentManager(ArInstrument instrument)
		{
			ArInstrument = instrument;
			// The instrument calibration entry is always listed; it is the only one when a user
			// guard exists and the current user lacks the calibrate setting, so Count is 1 in that
			// case and 4 otherwise.
			_settings.Add(new CalibrationDocumentSettings((int)ArInstrumentDocumentType.InstrumentCalibrations, InstrumentCalibrationDoc.DocumentTitle,InstrumentCalibrationDoc.DocumentDescription,instrument.IsDhrInstrument?InstrumentCalibrationDoc.DhrDocumentImage:InstrumentCalibrationDoc.ArDocumentImage));
			// No guardian means no access control, so all four documents are offered; the inner
			// null check repeats what the first condition already settled.
			if (MainApp.App.Guardian == null || (MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting)))
			{
				_settings.Add(new CalibrationDocumentSettings((int)ArInstrumentDocumentType.TemperatureSystemCalibrations, TemperatureSystemsCalibrationDoc.DocumentTitle, TemperatureSystemsCalibrationDoc.DocumentDescription, TemperatureSystemsCalibrationDoc.DocumentImage));
				_settings.Add(new CalibrationDocumentSettings((int)ArInstrumentDocumentType.AccessoryCalibrations, AccessoriesCalibrationDoc.DocumentTitle, AccessoriesCalibrationDoc.DocumentDescription, AccessoriesCalibrationDoc.DocumentImage));
				_settings.Add(new CalibrationDocumentSettings((int)ArInstrumentDocumentType.Service, ServiceDoc.DocumentTitle, ServiceDoc.DocumentDescription, ServiceDoc.DocumentImage));
			}

			// Subscription happens only when the application is an IDocViewApp; Dispose
			// unsubscribes through ApplicationHelper.DocViewApp, so both must refer to the same
			// application object.
			var docViewApp = MainApp.App as IDocViewApp;
			if (docViewApp != null)
			{
				docViewApp.DocumentViewClosed += AppDocumentViewClosed;
			}
		}

		/// <summary>
		/// Notifies calibration state changed in the docs
		/// </summary>
		public event EventHandler<CalibrationDocumentStateChangedEventArgs> CalibrationStateChanged;

		/// <summary>
		/// Instrument associated to the documents
		/// </summary>
		public ArInstrument ArInstrument { get; protected set; }

		#region ICalibrationDocuments Interface

		/// <summary>
		/// Number of documents managed
		/// </summary>
		public int Count
		{
			// Count reflects the settings list built in the constructor, not the number of
			// documents currently open.
			get { return _settings.Count; }
		}

		IInstrument ICalibrationDocuments.Instrument
		{
			get { return ArInstrument; }
		}

		/// <summary>
		/// Gets the settings of a document
		/// </summary>
		/// <param name="index"></param>
		public ICalibrationDocumentSettings this[int index]
		{
			get
			{
				// Valid indexes run from 0 to Count - 1; with Count 1 only index 0 is accepted.
				CheckParameter.ForOutOfRange(index, 0, Count - 1, null);
				return _settings[index];
			}
		}

		#endregion

		#region Document management
		/// <summary>
		/// Shows the document
		/// </summary>
		/// <param name="type">The document to be shown</param>
		public void ShowDocument(ArInstrumentDocumentType type)
		{
			ShowDocument(type, string.Empty);
		}

		/// <summary>
		/// Gets a value indicating if the document is calibrating
		/// </summary>
		/// <param name="type">The document type</param>
		/// <returns></returns>
		public bool IsDocumentCalibrating(ArInstrumentDocumentType type)
		{
			bool res = false;
			// A document that has never been opened, or has been closed, is reported as not
			// calibrating.
			InstrumentBaseDoc doc = FindDocument(type);
			if (doc != null) {
				res = doc.IsCalibrating;
			}
			return res;
		}
		/// <summary>
		/// Returns the calibrating document if any
		/// </summary>
		/// <returns>The calibrating document or null if no calibration is in progress</returns>
		public InstrumentBaseDoc GetCalibratingDocument()
		{
			InstrumentBaseDoc res = null;
			// Returns the first open document flagged as calibrating, in the order documents were
			// first shown.
			foreach (var doc in _documents) {
				if (doc.IsCalibrating) {
					res = doc;
					break;
				}
			}
			return res;
		}

		/// <summary>
		/// Called when the calibration is started
		/// </summary>
		/// <param name="type">The document</param>
		public void OnCalibrationStarted(ArInstrumentDocumentType type, IActivityHandler handler)
		{
			// Has effect only if a document of this type is open; otherwise the state is dropped
			// and no event is raised.
			SetCalibrationState(type, true, handler);
		}

		/// <summary>
		/// Called when the calibration is ended
		/// </summary>
		/// <param name="type"></param>
		public void OnCalibrationCompleted(ArInstrumentDocumentType type)
		{
			SetCalibrationState(type, false, null);
		}

		#endregion

		#region IHandleCmd Interface

		/// <summary>
		/// Tweak the menu button
		/// </summary>
		/// <param name="mi"></param>
		/// <returns></returns>
		public bool TweakMenuItem(MenuItemWrapper mi)
		{
			// Menu tweaking and command handling share one lock, so enable state and execution are
			// not evaluated concurrently.
			lock (_key)
			{
				bool ret = true;
				switch (mi.MenuCmd)
				{
					case "ShowInstrumentCalibrations":
					case "ShowTemperatureSystemCalibrations":
					case "ShowAccessoriesCalibrations":
					case "ShowService":
						// No guardian means no access control, as in the constructor.
						mi.Enabled = ArInstrument.IsOnline &&
							(MainApp.App.Guardian == null || MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting));
						break;
					case "AROscillatoryMappingButton":
						// The oscillatory mapping button is hidden on instruments without support,
						// but its enabled state is still computed.
						mi.Visible = ArInstrument.SupportsOscillatoryMapping;
						mi.Enabled = ArInstrument.CanPerformCommand(mi.MenuCmd) &&
							(MainApp.App.Guardian == null || MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting));
						break;
					case "ARRotationalMapping":
							mi.Enabled = ArInstrument.CanPerformCommand(mi.MenuCmd);
						break;
					default:
						ret = false;
						break;
				}
				return ret;
			}
		}

		/// <summary>
		/// Does not handle the command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public bool HandleCmd (string command, string parameter)
		{
			return false;
		}

		//Toolbar/context button handling

		/// <summary>
		/// Handle a menu item
		/// </summary>
		/// <param name="mi"></param>
		/// <returns></returns>
		public bool HandleCmd(MenuItemWrapper mi)
		{
			lock (_key)
			{
				bool ret = true;
				switch (mi.MenuCmd)
				{
					case "ShowInstrumentCalibrations":
						ShowInstrumentCalibrations();
						break;
					case "ShowTemperatureSystemCalibrations":
						ShowTemperatureSystemCalibrations();
						break;
					case "ShowAccessoriesCalibrations":
						ShowAccessoriesCalibrations();
						break;
					case "ShowService":
						ShowService();
						break;
					case "AROscillatoryMapping":
						ShowInstrumentCalibrations(mi.MenuCmd);
						break;
					case "ARRotationalMapping":
						// On DHR instruments rotational mapping opens the current geometry view;
						// on other instruments it opens the instrument calibrations document at
						// the section named by the command.
						if (ArInstrument.IsDhrInstrument) {
							var geometryManager = ArInstrument.GeometryManager as ArGeometryManager;
							if (geometryManager != null) {
								geometryManager.ViewCurrentGeometry(mi.MenuCmd);
							}
						} else {
							ShowInstrumentCalibrations(mi.MenuCmd);
						}
						break;
					case "ARAxialMapping":
						// Axial mapping does nothing on non-DHR instruments but still reports the
						// command as handled.
						if (ArInstrument.IsDhrInstrument) {
							var geometryManager = ArInstrument.GeometryManager as ArGeometryManager;
							if (geometryManager != null) {
								geometryManager.ViewCurrentGeometry(mi.MenuCmd);
							}
						}
						break;
					default:
						// Returning false lets other command consumers handle commands not listed
						// here.
						ret = false;
						break;
				}
				return ret;
			}
		}
		#endregion

		#region Disposal pattern
		/// <summary>
		/// Frees up controls on the API
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Shows a document
		/// </summary>
		/// <param name="type"></param>
		public void ShowDocument(int type)
		{
			ShowDocument((ArInstrumentDocumentType) type, string.Empty);
		}
		/// <summary>
		/// Asks if the doument is calibrating
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public bool IsDocumentCalibrating(int type)
		{
			return IsDocumentCalibrating((ArInstrumentDocumentType) type);
		}
		/// <summary>
		/// Disposal pattern
		/// </summary>
		/// <param name="isDisposing"></param>
		protected virtual void Dispose(bool isDisposing)
		{
			if (_alreadyDisposed)
				return;
			if (isDisposing)
			{
				// Dispose clears only the view-closed subscription; documents still in the list
				// are not disposed here.
				ApplicationHelper.DocViewApp.DocumentViewClosed -= AppDocumentViewClosed;
			}
			_alreadyDisposed = true;
		}
		#endregion

		#endregion

		#region Private

		void ShowInstrumentCalibrations(String sectionToOpen = null)
		{
			ShowDocument(ArInstrumentDocumentType.InstrumentCalibrations, sectionToOpen);
		}

		void ShowTemperatureSystemCalibrations(String sectionToOpen = null)
		{
			ShowDocument(ArInstrumentDocumentType.TemperatureSystemCalibrations, sectionToOpen);
		}

		void ShowAccessoriesCalibrations(String sectionToOpen = null)
		{
			ShowDocument(ArInstrumentDocumentType.AccessoryCalibrations, sectionToOpen);
		}

		void ShowService(String sectionToOpen = null)
		{
			ShowDocument(ArInstrumentDocumentType.Service, sectionToOpen);
		}

		/// <summary>
		/// Shows a calibration document
		/// </summary>
		/// <param name="type">The document type</param>
		private void ShowDocument(ArInstrumentDocumentType type, String sectionToOpen)
		{
			// At most one document per type is kept; a second request reuses and reactivates the
			// existing one.
			InstrumentBaseDoc doc = FindDocument(type);
			if (doc == null)
			{
				doc = CreateDocument(type);
				if (doc != null)
				{
					_documents.Add(doc);
				}
			}
			if (doc != null)
			{
				// A null or empty section is passed through for plain menu opens; only mapping
				// commands name a section.
				doc.OpenSection(sectionToOpen);
				ApplicationHelper.DocViewApp.ActiveDoc = doc;
			}
		}

		private InstrumentBaseDoc CreateDocument(ArInstrumentDocumentType type)
		{
			InstrumentBaseDoc doc = null;
			// Types without a case yield null, and ShowDocument then does nothing.
			switch (type)
			{
				case ArInstrumentDocumentType.InstrumentCalibrations:
					doc = new InstrumentCalibrationDoc(ArInstrument);
					break;
				case ArInstrumentDocumentType.TemperatureSystemCalibrations:
					doc = new TemperatureSystemsCalibrationDoc(ArInstrument);
					break;
				case ArInstrumentDocumentType.AccessoryCalibrations:
					doc = new AccessoriesCalibrationDoc(ArInstrument);
					break;
				case ArInstrumentDocumentType.Service:
					doc = new ServiceDoc(ArInstrument);
					break;
			}
			return doc;
		}

		private InstrumentBaseDoc FindDocument(ArInstrumentDocumentType type)
		{
			InstrumentBaseDoc doc = null;
			foreach (var instrumentDoc in _documents)
			{
				if (instrumentDoc.InstrumentDocumentType == type)
				{
					doc = instrumentDoc;
					break;
				}
			}
			return doc;
		}

		/// <summary>
		/// Sets the calibration state on a document
		/// </summary>
		/// <param name="type"></param>
		/// <param name="calibrating"></param>
		private void SetCalibrationState(ArInstrumentDocumentType type, bool calibrating, IActivityHandler handler)
		{
			InstrumentBaseDoc doc = FindDocument(type);
			if (doc != null)
			{
				doc.IsCalibrating = calibrating;
				doc.ActiveHandler = handler;
				// The handler is copied to a local so a concurrent unsubscribe cannot null it
				// between the check and the call.
				var handle = CalibrationStateChanged;
				if (handle != null)
				{
					handle(this,CalibrationDocumentStateChangedEventArgs.NoData);
				}
			}
		}

		/// <summary>
		/// Removes references to the a closed document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void AppDocumentViewClosed(object sender, ClosedViewEventArgs e)
		{
			// Closed views whose document is not an InstrumentBaseDoc are ignored, since they
			// belong to other owners.
			if (e.Window != null)
			{
				InstrumentBaseDoc doc = e.Window.Doc as InstrumentBaseDoc;
				if (doc != null)
				{
					// The window is disposed before the document it shows, and the document is
					// removed from the list so the next ShowDocument creates a fresh one.
					var disposable = e.Window as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
					_documents.Remove(doc);
					doc.Dispose();
				}
			}
		}
		#endregion

	}
}
