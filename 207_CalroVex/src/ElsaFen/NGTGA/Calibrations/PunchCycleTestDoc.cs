/*
 * Calibration document for the punch cycle test view, bound to the TGA view factory and reporting
 * the PunchCycleTest document type. Reading FileName always returns the test's title resource, and
 * a set value goes only to the base class. The static title, description and punch icon serve the
 * menu item and tab.
 */
using System.Drawing;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
    class PunchCycleTestDoc : ThermalCalibrationBaseDoc
    {	//PunchCycleTestDoc
		public PunchCycleTestDoc() : base(AppViewType.PunchCycleTest, typeof(TgaAppViewFactory))
		{
		}

		public override ThermalCalibrationDocumentType DocumentType => ThermalCalibrationDocumentType.PunchCycleTest;
		public override string FileName
		{
			get => Resources.PunchCycleTestTitle;
			set => base.FileName = value;
		}
		public static string DocumentDescription => Resources.CycleTestDescription;
		protected override AppViewType AppViewType => AppViewType.PunchCycleTest;
		public static string DocumentTitle => Resources.PunchCycleTestItemName;		//Menu item, top tab title
		public static Image DocumentImage => Resources.punch16;             // Menu item TabIcon
		public override Image Image16 => MakeFullImage(DocumentImage);      // Preview subview	Tab icon
	}
}
