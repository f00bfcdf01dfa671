using System.Xml.Serialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	/// Used for smart swap serial numbers.
	/// </summary>
	public static class ArSmartSwapHelper
	{
		public const long SmartSwapSerialNumberUndefined = (long)SmartSwapSerialNumber.Undefined;
		public const long SmartSwapSerialNumberBetaUHP = (long)SmartSwapSerialNumber.Uhp;
		public const long SmartSwapSerialNumberBetaAdapter = (long)SmartSwapSerialNumber.Adapter;
		public const long SmartSwapSerialNumberBeta3rdGenDisposableShaft = (long)SmartSwapSerialNumber.EtcDisposableShaft;
		public const long SmartSwapSerialNumberSubmersionClamp = (long)SmartSwapSerialNumber.SubmersionClamp;
		public const long SmartSwapSerialNumberBetaDisposableShaft = (long)SmartSwapSerialNumber.StandardShaftDisposablePlate;

		/// <summary>
		/// Reserved Serial Numbers for geometries with Smart memory.
		/// </summary>
		public enum SmartSwapSerialNumber : long
		{
			/// <summary>
			/// Geometry is smart but settings disable (SPS or a scripts can set this)
			/// </summary>
			Disabled = -6,

			/// <summary>
			/// Could not read data but we have a fitted geometry.
			/// </summary>
			FailedReadData = -5,

			/// <summary>
			/// Could not turn the spindle to get smart barcode.
			/// </summary>
			CouldNotTurnSpindle = -4,

			/// <summary>
			/// Reading Geometry in progress.
			/// </summary>
			GeometryReadInProgress = -3,

			/// <summary>
			/// Could be geometry has been removed or nothing has been read.
			/// </summary>
			NoGeometryFitted = -2,

			/// <summary>
			/// Default unset value at startup.
			/// </summary>
			InstrumentStartup = -1,

			/// <summary>
			/// The serial number is unassigned/unlicensed.
			/// </summary>
			Undefined = 0,

			/// <summary>
			/// The UHP.
			/// </summary>
			Uhp = 1,

			/// <summary>
			/// The adapter.
			/// </summary>
			Adapter = 2,

			/// <summary>
			/// The etc disposable shaft.
			/// </summary>
			EtcDisposableShaft = 3,

			/// <summary>
			/// The submersion clamp.
			/// </summary>
			SubmersionClamp = 4,

			/// <summary>
			/// The StandardShaftWithDisposablePlateGeometry
			/// </summary>
			StandardShaftDisposablePlate = 5,

			/// <summary>
			/// The minimum adapter.
			/// </summary>
			MinAdapter = Uhp,

			/// <summary>
			/// The maximum adapter.
			/// </summary>
			MaxAdapter = StandardShaftDisposablePlate,

			/// <summary>
			/// Unique start.
			/// </summary>
			UniqueStart = 1000,

			/// <summary>
			/// Unique end.
			/// </summary>
			UniqueEnd = 999999,

			/// <summary>
			/// Barcode Unique start.
			/// </summary>
			BarcodeUniqueStart = 10000000,

			/// <summary>
			/// Barcode Unique end.
			/// </summary>
			BarcodeUniqueEnd = 999999999999,
			CannotTurn = CouldNotTurnSpindle,
			None = NoGeometryFitted,
			Off = Disabled,
			ReadingError = FailedReadData,
			StartingUp = InstrumentStartup,
			TempCorr = GeometryReadInProgress,
		}
	}
}
