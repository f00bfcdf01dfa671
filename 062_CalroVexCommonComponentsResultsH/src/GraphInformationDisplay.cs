/*
 * Bit flags that choose which parts of the information a graph shows, combined with bitwise OR.
 * None is 0, and Top is an alias of Header, so Title | Top gives 3.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
	[Flags]
	public enum GraphInformationDisplay : int
	{
		Title = 1,
		Header = 2,
		Footer = 4,
		InformationText = 8,
		Legend = 16,
		Sample = 32,
		Method = 64,
		Instrument = 128,
		InstrumentCalibration = 256,
		Procedure = 512,
		Default = 1024,
		Left = 2048,
		ConditionAndSummary = 4096,
		None = 0,
		AsOnScreen = 8192,
		CurveInformationOnly = 16384,
		Main = 32768,
		Zone = 65536,
		CurrentValue = 131072,
		Nothing = 262144,
		UseFont3 = 524288,
		WholeStringOnBottomLeft = 1048576,
		nothing = 2097152,
		Top = Header,
	}
}
