/*
 * Defines the view model for automatic weight calibration on the Mercury instrument. It pairs a
 * scheduling service and an application service with two option flags, read-only localized status
 * and step text, and seven validatable inputs. Those inputs are a pan number and a weight for each
 * of three fixtures, plus a validation criterion. The services have setters here, so they can be
 * assigned after construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CalroVex.Common.VelroLio;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using Prism.Events;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryCommonCalibrationService;
using RequestCenter;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.Windows;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal
{
    public interface IAutoWeightCalViewModel : IViewModel<IMercuryInstrument>
    {
        ISchedulingService SchedulingService { get; set; }

        Boolean AutoCalRadio { get; set; }

        Boolean VerifyAfterCheckBox { get; set; }

        IApplicationService ApplicationService { get; set; }
        
        String LocalizedStatus { get; }

        String LocalizedStep { get; }

        /// <summary>
        /// Pan numbers and weights form pairs by fixture number, 1 to 3, each held as a validatable
        /// property rather than a plain value.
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
