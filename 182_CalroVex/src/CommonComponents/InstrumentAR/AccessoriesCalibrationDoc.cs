using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>Accessories calibration instrument document.</summary>
	internal class AccessoriesCalibrationDoc : InstrumentBaseDoc
	{
		public AccessoriesCalibrationDoc(ArInstrument instrument)
			: base(instrument)
		{
			// The view is created in the constructor so a new document always opens with its
			// calibration view.
			AddDefaultViews();
		}

		#region DocumentManager Overrides

		/// <inheritdoc />
		public override string FileName
		{
			get
			{
				// The getter always gives the fixed title, ignoring any value set, so the document
				// never shows a file name.
				return Resources.AccessoriesCalibrationsTitle;
			}

			set
			{
				base.FileName = value;
			}
		}

		/// <inheritdoc />
		public override ArInstrumentDocumentType InstrumentDocumentType
		{
			get => ArInstrumentDocumentType.AccessoryCalibrations;
		}

		/// <summary>The Decorator Icon</summary>
		public static Image DocumentImage
		{
			get
			{
				return Resources.accessories16;
			}
		}

		/// <summary>The document title (long). Used in Document Selector.</summary>
		public static string DocumentTitle
		{
			get
			{
				return Resources.AccessoriesCalibrationsTitle;
			}
		}

		/// <summary>The document description. Used in Document Selector.</summary>
		public static string DocumentDescription
		{
			get
			{
				return Resources.AccessoriesCalibrationsDescription;
			}
		}

		/// <summary>
		/// The title used for the message tool tip.
		/// </summary>
		public override string DocumentMessageTitle
		{
			get
			{
				return Resources.AccessoriesCalibrationsTitle;
			}
		}
		#endregion

		/// <inheritdoc />
		public override void OpenSection(string sectionToOpen)
		{
			// The cast throws if the first view of this type does not implement
			// ICalibrationViewSettings.
			ICalibrationViewSettings calibrationView = (ICalibrationViewSettings)FindFirstView((int)AppViewType.AccessoryCalibration);
			if (calibrationView != null)
			{
				calibrationView.OpenSection = sectionToOpen;
			}
		}

		/// <inheritdoc />
		public override void CreateDefaultViews()
		{
			AddDefaultViews();
		}

		/// <inheritdoc />
		public override Image Image16
		{
			get
			{
				return MakeFullImage(DocumentImage);
			}
		}

		/// <inheritdoc />
		public override string ToString()
		{
			return DocumentTitle;
		}

		/// <summary>Helper function that adds the default views for this document.</summary>
		private void AddDefaultViews()
		{
			// Each call adds another view, so calling CreateDefaultViews on a document that
			// already has one adds a second.
			var view = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.AccessoryCalibration);
			AddView(view);
			// The new view becomes the active one.
			ActiveView = view;
		}
	}
}
