/*
 * Keeps one calibration document for each document type and makes it the main app's active
 * document on request. Subclasses supply the documents by overriding CreateDocument and the
 * settings by overriding AddDocumentSettings; Count and the indexer read the settings list.
 * ShowDocument looks in the documents list first, creates and stores a document only when none
 * matches, and then activates it if the app supports document views.
 */
using System;
using System.Collections.Generic;              
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Calibrations
{
	public class CalibrationDocumentsManagerBase : ICalibrationDocuments
	{
		public event EventHandler<CalibrationDocumentStateChangedEventArgs> CalibrationStateChanged;

		public int Count { get { return settings.Count; } }

		public ICalibrationDocumentSettings this[int index] { get { return settings[index]; } }

		/// <summary>
		/// Returns null when the main app does not implement IHasInstrument.
		/// </summary>
		public IInstrument Instrument
		{
			get
			{
				var appInstrument = MainApp.App as IHasInstrument;
				if (appInstrument != null)
				{
					return appInstrument.Instrument;
				}

				return null;
			}
		}

		public List<ThermalCalibrationBaseDoc> documents = new List<ThermalCalibrationBaseDoc>();

		public List<CalibrationDocumentSettings> settings = new List<CalibrationDocumentSettings>();

		public CalibrationDocumentsManagerBase()
		{
			if (CalibrationStateChanged == null)
			{
				CalibrationStateChanged = null;
			}
		}

		/// <summary>
		/// Show the document 
		/// Create the document if not exist
		/// </summary>
		/// <param name="type"></param>
		public void ShowDocument(int type)
		{
			ShowDocument((ThermalCalibrationDocumentType)type, string.Empty);
		}

		public bool IsDocumentCalibrating(int type)
		{
			// Always returns false here, whatever type is passed.
			return false;
		}

		/// <summary>
		/// Create the calibration setting for the document
		/// Add it to settings list
		/// </summary>
		protected virtual void AddDocumentSettings() { }

		/// <summary>
		/// Show the document
		/// </summary>
		/// <param name="type"></param>
		/// <param name="sectionToOpen"></param>
		private void ShowDocument(ThermalCalibrationDocumentType type, string sectionToOpen)
		{
			// Storing a new document in the list means the next call for the same type finds and
			// reuses it instead of creating another.
			var doc = FindDocument(type);
			if (doc == null)
			{
				doc = CreateDocument(type);
				if (doc != null)
				{
					documents.Add(doc);
				}
			}

			if (doc != null)
			{
				var docApp = MainApp.App as IDocViewApp;
				if (docApp != null)
				{
					docApp.ActiveDoc = doc;
				}
			}
		}

		/// <summary>
		/// This base version returns null, so ShowDocument does nothing unless a subclass overrides
		/// it.
		/// </summary>
		protected virtual ThermalCalibrationBaseDoc CreateDocument(ThermalCalibrationDocumentType type)
		{
			return null;
		}

		/// <summary>
		/// Returns the first document whose type matches, or null if none does.
		/// </summary>
		private ThermalCalibrationBaseDoc FindDocument(ThermalCalibrationDocumentType type)
		{
			ThermalCalibrationBaseDoc foundDoc = null;

			foreach (ThermalCalibrationBaseDoc doc in documents)
			{
				if (doc.DocumentType == type)
				{
					foundDoc = doc;
					break;
				}
			}
			return foundDoc;
		}

	}
}
