/*
 * Form view model contract over an ITestService model. It exposes only a map from procedure
 * parameter types to their localized text.
 */
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.TmaViewModels.ViewModels
{
    public interface ITmaFormViewModel : IViewModel<ITestService>
    {
        #region Partial-class files in Resources/LocalizeData.

        Dictionary<ProcedureParameterTypeEnum, string>
                       ProcedureParamTypesWithLocalized   { get; }

        #endregion
    }
}
