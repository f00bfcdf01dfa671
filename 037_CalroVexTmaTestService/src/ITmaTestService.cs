/*
 * Declares the service contract for these tests, joining the test management, current and running
 * test support and queue interfaces, and adding the selected probe type and the sample shapes on
 * offer.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaTestService
{
	public interface ITmaTestService : ITestService, ITestsManagement, ITestSupport, ICurrenTestSupport, IRunningTestSupport, IQueueInfo
	{
		ProbeTypeEnum									Probe							{ get; set; }

		List<KeyValuePair<SampleShapesEnum, string>>	AvailableSampleShapes			{ get; }
	}
}
