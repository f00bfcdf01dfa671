/*
 * Contract for a disposable, change-notifying procedure view model that exposes its scalar bucket,
 * the results document, the user level and typed lists of validatable, boolean, string and
 * double-list scalar properties.
 */
namespace CalroVex.VelroLio.SupportClasses.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using CommonComponents.General;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
    using Utils;

    public interface IBaseProcedureViewModel : INotifyPropertyChanged, System.IDisposable
    {
        ScalarBucket ProcedureScalarBucket { get; }
        ScalarPropertyList<IValidatableScalarProperty> ValidatableProperties { get; }
        IResultsDoc Doc { get; }
        /// <summary>
        /// Limits is the only member here with a setter, so callers can replace the whole list of
        /// limits pools.
        /// </summary>
        List<ILimitsPool> Limits { get; set; }
        ScalarPropertyList<IScalarBooleanProperty> BooleanProperties { get; }
        ScalarPropertyList<IScalarStringProperty> StringProperties { get; }
        UserLevels UserLevel { get; }

        List<Scalar> AllScalars { get; }

        ScalarPropertyList<IScalarDoubleListProperty> ListScalars { get; }
        string ThumbnailString { get; }
        ProcedureType ProcedureType { get; }

        int RampType { get; }
    }
}
