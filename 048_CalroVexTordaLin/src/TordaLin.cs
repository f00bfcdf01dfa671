/*
 * Builds a scheduling service on the shared scheduling base, handing the instrument, test and
 * execution services to the base constructor. Its overrides for applying an item to the list and
 * for starting weight calibration from an item have empty bodies. The weight calibration item is
 * held in a private field.
 */
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonExecutionService;

namespace CalroVex.TordaLin
{
	public class TordaLin : SchedulingService, ITgaSchedulingService
	{
		private SavedWeightCal _weightCalItem;

		public TordaLin(IMercuryInstrument instrumentService, ITestService testService,
			IExecutionService executionService)
			: base(instrumentService, testService, executionService)
		{
		}

		protected override void OnApplyItemToList(object arg)
		{
		}

		protected override void StartWeightCalFromItem(IScheduleItem item)
		{
		}
		public SavedWeightCal WeightCalItem
		{
			get { return _weightCalItem; }
			set
			{
				_weightCalItem = value;
				// The notification runs only after the field is assigned, so a listener reading
				// the property gets the new item; it is raised on every set, even when the same
				// item is assigned again.
				RaisePropertyChanged("WeightCalItem");
        }
    }
  }
}
