/*
 * Calibration document for the experiment calibration tab, bound to the TGA view factory and
 * reporting the Test document type. Static title, description and image feed menus and tabs, while
 * Image16 builds the tab icon from the same image.
 */
using System.Drawing;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
    class ExperimentCalibrationDoc : ThermalCalibrationBaseDoc
	{
		public ExperimentCalibrationDoc() : base(AppViewType.ExperimentCalibrationTab, typeof(TgaAppViewFactory)) {}
		public override ThermalCalibrationDocumentType DocumentType => ThermalCalibrationDocumentType.Test;
		/// <summary>
		/// Reading FileName always returns the resource title; a value set here only reaches the
		/// base class.
		/// </summary>
		public override string FileName
		{
			get => Resources.CalExperimentSetTitleCurie;
			set => base.FileName = value;
		}
		protected override AppViewType AppViewType => AppViewType.ExperimentCalibrationTab;		//to file - inside
		public static string DocumentTitle => Resources.CalExperimentSetTitleCurie;				//top tab
		public static string DocumentDescription => Resources.CalExperimentFlyOverCurie;		//flyover
		public static Image DocumentImage => Resources.General16;        // Menu Icon
		public override Image Image16 => MakeFullImage(DocumentImage);
	}
}
