using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.PdfPrinting;

namespace CalroVex.Asphalt.Reports
{
	/// <summary>
	/// Builds and supplies the pages of a report for display and printing. The page count is asked
	/// for once, in the GetPageCount stage of ReportPrintStage, and each page is then built with
	/// GetReportPage. GetReportPage returns the heading and any error message through out
	/// parameters rather than throwing. AddReportScalars accepts a null ScalarHelper, and in that
	/// case it returns the list to add to the cache and build queries. Passing resultsFiles lets it
	/// reuse result files that are already open. GetDoShowReportPage decides from the same scalars
	/// whether a page is shown, so a hidden page can change the heading used.
	/// </summary>
	internal interface IReportHandler
	{
		/// <summary>
		/// Returns the number of pages of the report
		/// </summary>
		/// <returns>the number of pages for a report</returns>
		int GetReportPageCount();

		/// <summary>
		/// Method to build the display for a report page.
		/// </summary>
		/// <param name="index">Which report</param>
		/// <param name="pageIndex">Which page of the specified report.</param>
		/// <param name="pageSize">The size available to display pageIndex.</param>
		/// <param name="reportScalars">The specific items from the instruments to be used to build the document</param>
		/// <param name="dpiX">The width of a dot in inches, in printing this will be one so the image renders to the proper dpi</param>
		/// <param name="dpiY">The height of a dot in inches, in printing this will be one so the image renders to the proper dpi</param>
		/// <param name="heading">
		/// The title to be used for the page, this is obtained from the page definit with
		/// the ability to override it in some cases based upon if the page is actually displayed.
		/// </param>
		/// <param name="errorMessage">set if there is an error</param>
		/// <returns>The image of the report page scaled to the pageSize</returns>
		Panel GetReportPage(int index, int pageIndex, Size pageSize, ScalarHelper reportScalars, int dpiX, int dpiY, out string heading, out string errorMessage);

		/// <summary>
		/// Returns true if page report page will be displayed
		/// </summary>
		/// <param name="index">Which report</param>
		/// <param name="reportScalars">The specific items from the instruments to be used to build the document</param>
		/// <returns>true if the page is to be shown</returns>
		bool GetDoShowReportPage(int index, ScalarHelper reportScalars);

		/// <summary>
		/// Add report specific scalars to the collection
		/// </summary>
		/// <param name="scalars">null to return the list to add to the cache and build queries</param>
		/// <param name="resultsFiles">Result files that have already been opened. This parameter will default to null</param>
		void AddReportScalars(ScalarHelper scalars, List<IResultsDoc> resultsFiles = null);
	}

	/// <summary>
	/// This is used by the printing code so it only needs to query once than page specific after that
	/// </summary>
	internal enum ReportPrintStage
	{
		/// <summary>
		/// Count the number of pages in the report
		/// </summary>
		GetPageCount,

		/// <summary>
		/// Indicates the screen for selecting the printer name is next
		/// </summary>
		SelectPrinter,

		/// <summary>
		/// Build the FixedDocument for print
		/// </summary>
		GenerateDocument,

		/// <summary>
		/// Sending the document to the printer
		/// </summary>
		PrintReport,

		/// <summary>
		/// Creating a PDF of the page
		/// </summary>
		GeneratePdf,

		/// <summary>
		/// The printing has completed
		/// </summary>
		Completed,
	}
}
