/*
 * Segment selection contract for a running method over ITestService. It has a replaceable
 * observable collection of ISegment, an AddSegment method that takes a concrete Segment, and a
 * separate UpdateCollectionToTestService step.
 */
using System.Collections.ObjectModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IRunningMethodSegmentSelectionViewModel : IViewModel<ITestService>
	{
		void AddSegment(Segment segment);
		ObservableCollection<ISegment> Collection { get; set; }
		void UpdateCollectionToTestService();
    }
}
