/*
 * Extends the shared form view model with a lookup from procedure parameter types to localized
 * display labels. The constructor passes its five services straight to FormViewModel, then fills
 * the lookup with strings read from Resources. The lookup is exposed through a property that
 * raises change notification when it is replaced, so bound views can refresh. Dispose only defers
 * to the base class.
 */
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using Prism.Services.Dialogs;


namespace CalroVex.TmaViewModels.ViewModels
{
    public class TmaFormViewModel : FormViewModel, ITmaFormViewModel
    {
        #region Constructors

        public TmaFormViewModel(IApplicationService applicationService, ICalibrationService calibrationService, IMercuryInstrument instrumentService, INotificationService notificationService, IDialogService dialogService)
            : base(applicationService, calibrationService, instrumentService, notificationService, dialogService)
        {
            // Only None, Force, Strain and Stress get entries, so indexing with any other enum
            // value throws KeyNotFoundException.
            ProcedureParamTypesWithLocalized = new Dictionary<ProcedureParameterTypeEnum, string>()
            {
                {ProcedureParameterTypeEnum.None, Resources.None},
                {ProcedureParameterTypeEnum.Force, Resources.Force},
                {ProcedureParameterTypeEnum.Strain, Resources.Strain},
                {ProcedureParameterTypeEnum.Stress, Resources.Stress}
            };
        }

        #endregion

        public Dictionary<ProcedureParameterTypeEnum, string> ProcedureParamTypesWithLocalized
        {
            get => _procedureParamTypesWithLocalized;
            // Raises PropertyChanged only when a whole new dictionary is assigned. Adding or
            // editing entries in the existing dictionary raises nothing, so bindings won't see
            // those changes.
            set
            {
                _procedureParamTypesWithLocalized = value;
                RaisePropertyChanged(nameof(ProcedureParamTypesWithLocalized));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #region Local Properties

        /// <summary>
        /// Backing field, set by the constructor and replaced only through the property setter.
        /// </summary>
        private Dictionary<ProcedureParameterTypeEnum, string> _procedureParamTypesWithLocalized;


        #endregion
    }
}
