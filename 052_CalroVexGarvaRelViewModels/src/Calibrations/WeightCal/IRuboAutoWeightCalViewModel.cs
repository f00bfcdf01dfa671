/*
 * Defines a weight calibration view model over IMercuryInstrument with these members: settable
 * scheduling and application services, a radio flag, a checkbox flag, read-only localized status
 * and step text, and validatable pan number and weight inputs for three fixtures plus a validation
 * criterion.
 */
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
	public interface IRuboAutoWeightCalViewModel : IViewModel<IMercuryInstrument>, INotifyPropertyChanged
	{
		ISchedulingService SchedulingService { get; set; }
		bool AutoCalRadio { get; set; }
		bool VerifyAfterCheckBox { get; set; }
		IApplicationService ApplicationService { get; set; }
		string LocalizedStatus { get; }
		string LocalizedStep { get; }
		/// <summary>
		/// The three fixtures are separate numbered properties, so adding a fourth needs new
		/// members here and in every implementation.
		/// </summary>
		IValidatableProperty AutoFixture1PanNumber { get; set; }
		IValidatableProperty AutoFixture2PanNumber { get; set; }
		IValidatableProperty AutoFixture3PanNumber { get; set; }
		IValidatableProperty AutoFixture1Weight { get; set; }
		IValidatableProperty AutoFixture2Weight { get; set; }
		IValidatableProperty AutoFixture3Weight { get; set; }
		IValidatableProperty ValidationCriteria { get; set; }
	}
}
