using CalroVex.Instrument;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryInstrumentSupport;
using CalroVex.TmaInstrument;
using CalroVex.TmaTestService.Implementation;
using CalroVex.Common.PublicInterfaces.RestApi;

namespace CalroVex.TmaTestService
{
	/// <summary>
	/// A test of the thermomechanical analysis instrument, carrying temperature calibration limits
	/// on top of the common test contract.
	/// </summary>
	public interface ITmaTest : ITest, IRestStableExperimentId
	{
		string																TemperatureCalLowerLimit				{ get; set; }
		string																TemperatureCalUpperLimit				{ get; set; }

		/// <summary>
		/// Sets the temperature calibration checkbox flags to match the test's procedure.
		/// </summary>
		void																ReconcileTemperatureCalCheckboxFlagsFromProcedure();
	}
}
