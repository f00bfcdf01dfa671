using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryDSCTestService
{
    /// <summary>
    /// DSC definition of the DSC Procedure.
    /// </summary>
    public interface IDscProcedure : IProcedure, INotifyPropertyChanged, IDeepCopyableFrom
    {
        /// <summary>
        /// Minimum load temperature
        /// </summary>
        IValidatableVariableProperty MinLoadTemperature { get; }

        /// <summary>
        /// Maximum load temperature
        /// </summary>
        IValidatableVariableProperty MaxLoadTemperature { get; }

        /// <summary>
        /// Minimum unload temperature
        /// </summary>
        IValidatableVariableProperty MinUnloadTemperature { get; }

        /// <summary>
        /// Maximum unload temperature
        /// </summary>
        IValidatableVariableProperty MaxUnloadTemperature { get; }

        /// <summary>
        /// True if DSC is to discard the pan at end of test.
        /// </summary>
        bool EndOfTestDiscardPan { get; set; }
        /// <summary>
        /// Test is to use sample data in Pan A for the thermal analysis
        /// </summary>
        bool UseSampleA { get; set; }

        /// <summary>
        /// Test is to use sample data in Pan B for the thermal analysis
        /// </summary>
        bool UseSampleB { get; set; }

        /// <summary>
        /// Test is to use sample data in Pan C for the thermal analysis
        /// </summary>
        bool UseSampleC { get; set; }
    }
}
