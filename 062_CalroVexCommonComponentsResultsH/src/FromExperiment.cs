/*
 * Integer codes passed to calls such as AddZone and InsertZone. False, True, TrueValue and
 * StorageToMatrix are aliases of No or Yes, and the values from 1000 up form a separate block.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public enum FromExperiment : int
	{
		No = 0,
		Yes = 1,
		False = No,
		True = Yes,
		Analysis = 2,
		COPY_FROM_EXPERIMENT = 3,
		Radio = 4,
		Zone = 5,
		TrueValue = Yes,
		StorageToMatrix = Yes,
		CoordinateSystem = 6,
		Current = 7,
		// Members the main program's callers use.
		NormalRun = 1000,
		SeparateView = 1001,
		WasSet = 1002,
		Default = 1003,
		LocalPlot1 = 1004,
		PointValues = 1005,
		SetUpdateFromMemory = 1006,
		Value = 1007,
		Calculated = 1008,
		IGNORE_EXPERIMENT = 1009,
	}
}
