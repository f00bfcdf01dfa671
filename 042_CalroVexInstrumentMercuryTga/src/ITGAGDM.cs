using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga
{
    /// <summary>
    /// Gas delivery contract; solenoid states are read-only and reflect instrument status.
    /// </summary>
    public interface ITGAGDM : IMercuryTransducer
    {


        #region public properties (general)
        /// <summary>
        /// The only settable gas type; sample and balance types are read-only.
        /// </summary>
        MercurySourceTwoGasType Gas1Type
        {
            get;
            set;
        }

        /// <summary>
        /// Get the sample gas type.
        /// </summary>
        /// <remarks>
        /// This property will be deprecated special manifolds are removed
        /// from use.
        /// </remarks>
        MercurySourceTwoGasType SampleGasType
        {
            get;
        }

        /// <summary>
        /// Get the balance gas type.
        /// </summary>
        MercurySourceTwoGasType BalanceGasType
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating the open/closed status of the Gas 1 Bridge
        /// solenoid.
        /// </summary>
        MercurySolenoidState Gas1BridgeSolenoidState
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating the open/closed status of the Gas 2 Drive
        /// solenoid.
        /// </summary>
        MercurySolenoidState Gas2DriveSolenoidState
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating the open/closed status of the Vacuum
        /// Drive solenoid.
        /// </summary>
        MercurySolenoidState VacuumDriveSolenoidState
        {
            get;
        }

        #endregion public properties (general)


    }
}
