/*
 * Bit flags for where and when graph text shows. Always is 3, which is Screen | Printer, and
 * OnScreen and OnPrinter are aliases of those single bits.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
	[Flags]
	public enum GraphTextShow : int
	{
		Screen = 1,
		Printer = 2,
		SingleFileOnly = 4,
		IfAllSame = 8,
		NoItemName = 16,
		Always = 3,
		OnlyIfSet = 32,
		OnScreen = Screen,
		OnPrinter = Printer,
		Dialog = 64,
		OnlyOnePointActive = 128,
		PublishReportLegend = 0x100,
		GraphManagerLegend = 0x200,
		ResultsNode = 0x400,
		ShowOnEveryPage = 2048,
		OutputInput = 0x1000,
		PrintModuleOnce = 0x2000,
		PrintRangeOnce = 0x4000,
	}
}
