/*
 * Declares the contract for this kind of test. It joins the common test contract with a stable
 * experiment id for the REST api, and adds temperature calibration limits and a way to apply
 * procedure segments sent through that api.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.RestApi;

namespace CalroVex.TmaTestService
{
	public interface ITmaTest : ITest, IRestStableExperimentId
	{
		string																TemperatureCalLowerLimit				{ get; set; }
		string																TemperatureCalUpperLimit				{ get; set; }

		void																ReconcileTemperatureCalCheckboxFlagsFromProcedure();

		/// <summary>
		/// Apply procedure segments from a rest api send
		/// </summary>
		/// <param name="segmentDefinitions"></param>
		void																ApplyProcedureSegmentsFromApi(IList<Dictionary<string, object>> segmentDefinitions);
	}
}
