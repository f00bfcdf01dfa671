namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Encapsulates the abilites of an instrument.
    /// </summary>
    public enum LimitType
    {
        /// <summary>
        /// A temperature limit.
        /// </summary>
        Temperature,
        /// <summary>
        /// A stress limit for this instrument and geometry.
        /// </summary>
        Stress,
        /// <summary>
        /// A stress limit for this instrument and geometry.
        /// </summary>
        StressInstrument,
        /// <summary>
        /// the stress limits for this geometry.
        /// </summary>
        StressFullRange,
        /// <summary>
        /// the stress limits for this geometry.
        /// </summary>
        StressFullRangeInstrument,
        /// <summary>
        /// A torque transducer limit.
        /// </summary>
        Torque,
        /// <summary>
        /// A dynamic stress limit.
        /// </summary>
        DynamicStress,
        /// <summary>
        /// A dynamic stress instrument limit.
        /// </summary>
        DynamicStressInstrument,
        /// <summary>
        /// A dynamic torque instrument limit.
        /// </summary>
        DynamicTorque,
        /// <summary>
        /// A dynamic equivalent axial force limit. This can be ignored by most mid to high end rheometers.
        /// 
        /// Corresponds to Q800 DMA and <see cref="IInstrControlLimits.GetMaxValue"/>(StressDynamic4).
        /// </summary>
        DynamicForce,
        /// <summary>
        /// A frequency maximum limit.
        /// </summary>
        Frequency,
        /// <summary>
        /// A velocity limit.
        /// </summary>
        Velocity,
        /// <summary>
        /// A displacement limit. on e.g. half maximum peak amplitude max. 
        /// </summary>
        Displacement,
        /// <summary>
        /// A axial force e.g tension compression max of the transducer.
        /// </summary>
        AxialForce,
        /// <summary>
        /// A maximum single gap distance (corresponding to a cone-plate cone for example).
        /// </summary>
        Gap,
        /// <summary>
        /// if constains the set {0...+number} uint only
        /// </summary>
        ZeroOrPositive,
        Force = 16,
        IsoTemp = 17,
        MaxDistDown = 18,
        Radians = 19,
        RadiansVelocity = 20,
        GapDist = 21,
        GapForceC = 22,
        MotorPosRel = 23,
        MotorVelo = 24,
        NormalForce = 25,
        Strain = 26,
        StrainRate = 27,
    };

    /// <summary>
    /// Describes a mechanism to query the limits of an instrument.  It assumes that any configuration issues that
    /// would affect these limits, such as the geometry, have been addressed when this interface is implemented.
    /// </summary>
    public interface IInstrControlLimits
    {
        /// <summary>
        /// Returns true if the passed enumerated type has a Max and Min type defined.
        /// </summary>
        /// <param name="limitType"></param>
        /// <returns></returns>
        bool HasLimit(LimitType limitType);
        /// <summary>
        /// Returns the maximum of the passed LimitType.
        /// </summary>
        /// <param name="limitType">A limit type.</param>
        /// <returns>The maximum value of the limit type.</returns>
        double GetMaxValue(LimitType limitType);
        /// <summary>
        /// Returns the minimum of the passed LimitType.
        /// </summary>
        /// <param name="limitType">LimitType</param>
        /// <returns>The minimum value of the limit type</returns>
        double GetMinValue(LimitType limitType);
        /// <summary>
        /// Returns true if the passed double is within the bounds of the given limit.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="limitType"></param>
        /// <returns></returns>
        bool InRange(double x, LimitType limitType);
        /// <summary>
        /// the limits of this objecct.
        /// </summary>
        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool Limits { get; }
    }
}
