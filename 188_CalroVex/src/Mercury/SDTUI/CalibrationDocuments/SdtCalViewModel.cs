using System.Globalization;
using System.Text;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.CalibrationDocuments
{
	/// <summary>
	/// View model of the SDT weight, baseline, heat flow and heat capacity calibration tabs: the
	/// base class loads the calibration summaries from the document, and the report lists them.
	/// </summary>
	public class SdtCalViewModel : CalibrationAnalysisBaseViewModel
	{
		public SdtCalViewModel(IAppDoc doc, string title) : base(doc)
		{
			Title = title;
		}

		public override string PrintString
		{
			get
			{
				var report = new StringBuilder();
				report.AppendLine(Title);
				if (CalibrationSummaries == null)
					return report.ToString();

				foreach (var summary in CalibrationSummaries)
				{
					report.AppendLine();
					report.AppendLine(summary.LocalizedType);
					report.AppendLine(summary.Name);
					report.AppendLine(summary.Description);
					report.AppendLine(summary.InstrumentSerial);
					report.AppendLine(summary.LowerTemp.ToString(CultureInfo.CurrentCulture) + " - " + summary.UpperTemp.ToString(CultureInfo.CurrentCulture));
					report.AppendLine(summary.HeatingRate.ToString(CultureInfo.CurrentCulture));
				}
				return report.ToString();
			}
		}
	}
}
