/*
 * Declares the automatic weight calibration view model over IMercuryInstrument. It exposes
 * scheduling and application services, radio and check box flags, and localized status and step
 * text. It also holds validatable pan number and weight inputs for three fixtures plus validation
 * criteria.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    public interface IAutoWeightCalViewModel : IViewModel<IMercuryInstrument>
    {
        ISchedulingService SchedulingService { get; set; }

        bool AutoCalRadio { get; set; }

        bool VerifyAfterCheckBox { get; set; }
        /// <summary>
        /// The application service
        /// </summary>
        IApplicationService ApplicationService { get; set; }

        /// <summary>
        /// The manual weight cal text
        /// </summary>
        string LocalizedStatus { get; }

        string LocalizedStep { get; }

        /// <summary>
        /// Fixture inputs come in numbered pairs of pan number and weight, one pair for each of
        /// fixtures 1 to 3.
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
