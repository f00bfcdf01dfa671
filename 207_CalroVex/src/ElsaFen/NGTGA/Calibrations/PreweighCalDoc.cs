/*
 * Calibration document for the TGA preweigh view, bound to the TGA view factory and reporting the
 * Preweigh document type. Reading FileName always returns the preweigh title resource, while
 * setting it only reaches the base class. The static description, title and image feed the menu
 * and tab.
 */
using System.Drawing;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	class PreweighCalDoc : ThermalCalibrationBaseDoc
	{
		public PreweighCalDoc() : base(AppViewType.Preweigh, typeof(TgaAppViewFactory)) {}
		public override ThermalCalibrationDocumentType DocumentType => ThermalCalibrationDocumentType.Preweigh;
		public override string FileName
		{
			get => Resources.TGAPreweighTitle;
			set => base.FileName = value;
		}
		public static string DocumentDescription => Resources.TGAPreweighDescription;
		protected override AppViewType AppViewType => AppViewType.Preweigh;
		public static string DocumentTitle => Resources.TGAPreweighItemName;		//Menu item, top tab title
		public static Image DocumentImage => Resources.scales__2_2;             // Menu item TabIcon
		public override Image Image16 => MakeFullImage(DocumentImage);      // Preview subview	Tab icon
	}
}
