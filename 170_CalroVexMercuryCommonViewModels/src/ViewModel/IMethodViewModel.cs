/*
 * Method editing contract over ITestService. Segments are added one at a time through AddSegment,
 * and DefaultCollection holds a replaceable SegmentCollection.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IMethodViewModel : IViewModel<ITestService>
	{
		void AddSegment(Segment segment);

		SegmentCollection DefaultCollection { get; set; }
	}
}
