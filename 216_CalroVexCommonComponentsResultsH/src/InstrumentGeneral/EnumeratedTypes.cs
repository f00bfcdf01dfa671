namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary> Downstream algorithms often need to know what type of test was performed to determine
    /// what actions to take.
    /// These constants do not match instrument types, but represent a 
    /// higher level categorization.  Each instrument contains several procedures, and each of these procedures
    /// can be classified into one of these categories.  For example, the 983's Isothermal procedure and the 
    /// 901's Isothermal procedure are both assigned the PT_RHEO types.
    /// </summary>
    public enum ProcedureType
    {
        /// <summary>
        /// This should be rarely used.  If it is encountered some aspect of the overall program
        /// did not assign a valid value.
        /// </summary>
        PT_UNDEFINED = 0,
        /// <summary>
        /// This type is used when most of the properties needed can be measured
        /// without performing deformations.  Tests in this category may use
        /// deformations to achieve the desired measurement, but at the cost of 
        /// accuracy.  All the ARES tests and the ball drop come under this umbrella.
        /// </summary>
        PT_RHEO,
        /// <summary>
        /// This type of test contains procedures that perform a Rheometric test and 
        /// then address a subtest.  An example is the transient creep - recovery test
        /// that is performed on ARES instruments.
        /// </summary>
        PT_SUBRHEO,
        /// <summary>
        /// This type is reserved for only pure Oscillation tests. 
        /// </summary>
        PT_OSC,
        /// <summary>
        /// This type is reserved for Oscillation tkests in which amplitudes are not measured
        /// but the integration is done over a single cycle.  Gretta 2000 is an example.
        /// </summary>
        PT_DSC_OSC,
        /// <summary>
        /// This type is used for tests that perform extensional deformations.
        /// </summary>
        PT_GENERAL_RATE,
        /// <summary>
        /// This type identifies procedures that do not measure properties during a ramp.
        /// The RST device is a good example of this type.
        /// </summary>
        PT_STATE_PERTURBATION,
        /// <summary>
        /// This type is reserved for situations in which a sample (whose mass or volume is constant) 
        /// changes size in re sponse to parasites.
        /// </summary>
        PT_VOLUME,
        /// <summary>
        /// This type is reserved for situations where a sample changes mass as a function of applied
        /// external stimuli.
        /// </summary>
        PT_MASS,
        /// <summary>
        /// This type is reserved for procedures that use a frequency ramp to evaluate malformations of thin
        /// films.  The ARES-IFT is a good example of an instrument that has used this type.
        /// </summary>
        PT_INTERFACIAL,
        /// <summary>
        /// This type is reserved for porcedures that evaluate magnetorheological properites.
        /// </summary>
        PT_GENERAL_DMA,
        /// <summary>
        /// Custom tests are homeless.
        /// </summary>
        PT_CUSTOM,
        /// <summary>
        /// This type is reserved for the standard Torsion Angle test. It can only be matched
        /// with the Rhios Torsion Instrument; no procedure from any other instrument type can use 
        /// this.
        /// </summary>
        PT_TORSION,
        /// <summary>
        /// This type is reserved for procedures that perform both Torsional ramps and ramps that 
        /// evaluate the three Rheological parameters.
        /// </summary>
        PT_RHEO_TORSION
    };

    /// <summary>
    /// Some plots are generic enough that, at least in past releases, the instrument could not
    /// tell from the result information alone what ramp-type of plot should be used to plot it.
    /// So, we need to store some information about the ramp.
    /// 
    /// Some ramps are so generic that I'm listing them here, but not using the constant in the algorithm.  It's
    /// enough to say everything else is custom.  
    /// </summary>
    public enum GenericRampType
    {
        /// <summary>
        /// Do not use this, except for errors.  Probably should be an assert so that someone will see an error.
        /// </summary>
        Undefined = 0,
    }

    /// <summary>
    /// Ramp kind stored with a flow result so the plot can be chosen when the result data alone
    /// cannot tell. Undefined is 0, matching the value an ARES file holds for an unknown ramp, so
    /// the order of members must not change.
    /// </summary>
    public enum FlowRampType
    {
        /// <summary>Unknown; used for errors. This value is also 0 in the ARES file.</summary>
        Undefined = 0,
        /// <summary>A generic flow ramp that may be logarithmic or linear</summary>
        Ramp,
        /// <summary>Not a frequency ramp, but a temperature ramp that is significant enough for
        /// reporting purposes.  This probably needs to be in the Flow Ramp type to match result files that 
        /// have been saved. <para> ARES Type</para> </summary>
        TemperatureRamp,
        /// <summary>A frequency ramp that is used primarily to measure properties of visco-elastic liquids.
        /// This gets special attention because it is a common ramp type to perform.</summary>
        Sweep,
        /// <summary>A low-speed rotational test that is used only in tension fixtures to establish the
        /// set of torques required to establish a predetermined sag for various materials.</summary>
        MotorTqCal,
        /// <summary>A low-speed rotational test that is used only in tension fixtures to determine
        /// if a vacuum sample is leaking.  Not the original purpose, it is currently used to determine motor torque
        /// friction at very low speeds.</summary>
        MotorTqChk,
        /// <summary>Used in tension fixtures</summary>
        MotorFricChk,
        /// <summary>Used primarily in tension fixtures, this type repeatedly stretches and releases a sample - typically to simulate
        /// real world extensional pulses.</summary>
        PeakHold,
        /// <summary>Exercises the motor at a relatively fast speed.  Used to break in a motor.</summary>
        BearingTest,
        /// <summary>
        /// New members must be appended after this one; inserting earlier shifts the implicit
        /// numbers of every later member and misreads saved values.
        /// </summary>
        RampLoop,
    };

    /// <summary>
    /// Members before Custom take implicit values from 0 upward, so their order is part of the
    /// stored meaning; Custom is pinned at 100 so new standard types can be added below it without
    /// colliding.
    /// </summary>
    public enum DSCStandardRampType
    {
        /// <summary>
        /// A simple temperature ramp in time with no cyling.  the ramp is done
        /// with a constant rate.
        /// </summary>
        Ramp,
        /// <summary>
        /// A standard three segment method where the test starts with a heating
        /// section followed by a cooling and then a second heating.  These events
        /// occur in time. 
        /// </summary>
        HeatCoolHeat,
        /// <summary>
        /// A test that proceeds by changing the temperature as a ramp over time
        /// that may then cycle in time.  An example is an MDSC heat/cool/hold
        /// method.
        /// </summary>
        Cyclic,
        /// <summary>
        /// A simple isothermal method that continues until the time expires.
        /// </summary>
        Isothermal,
        /// <summary>
        /// An exotic test that holds the temperature at a specific value and ends
        /// when a combination of heat flow or signal change occurs.
        /// </summary>
        OxidationInductionTime,
        /// <summary>
        /// A modulated method commonly used to measure the baseline aspects of
        /// an DSC test.
        /// </summary>
        ZeroBaseline,
        /// <summary>
        /// A test used to measure temperature calibration is often done in either
        /// a single or a multiple part.  The result file will contain the events
        /// including whether it was a melt or cold crystallization.
        /// </summary>
        TZeroData,
        /// <summary>
        /// A special test that ramps the temperture from Start to Stop and ends.
        /// </summary>
        HeatCapacityData,
        /// <summary>
        /// A special test that ramps and cycles the temperature from Start to Stop and ends.
        /// </summary>
        RevHeatCapacityData,
        /// <summary>
        /// A test used to measure temperature calibration is often done in either
        /// a single or a multiple part.  The result file will contain the events
        /// including whether it was a melt or cold crystallization.
        /// </summary>
        TemperatureData,
        /// <summary>
        /// A test used to measure temperature calibration is often done in either
        /// a single or a multiple part.  The result file will contain the events
        /// including whether it was a melt or cold crystallization.
        /// </summary>
        CellConstantData,

             /// <summary>
        /// This type of step is used when the user creates a pure temperature profile that is 
        /// not standard.
        /// </summary>
        Custom = 100
    }

    /// <summary>
    /// Values are explicit and sparse because they are persisted and matched by number; never
    /// renumber an existing member, and pick an unused value for a new one.
    /// </summary>
    public enum GeometryType
    {
        /// <summary>
        /// Negative so it can never collide with a real geometry, which all use 0 or above.
        /// </summary>
        Unknown = -1,
        ConeAndPlate = 0,
        ParallelPlate = 1,
        /// <summary>
        /// Kept only so stored values of 2 still map to a member; removing it would leave those
        /// files with an unnamed value.
        /// </summary>
        SolidSampleRectangular = 2,// Not used anymore.... Left in for backwards compatibility
        Couette = 3,
        ConicalConcentricCylinders = 4,
        RoundFiberTension = 5,
        ThinFilmTension = 6,
        DualCantileverSpring = 7,
        SinglePointBending = 8,
        SolidSampleCylindrical = 9,
        TensionCylindrical = 10,
        TensionRectangular = 11,
        Linear3ptBending = 12,
        ShearSandwichRectangular = 13,
        ShearManual = 14,
        DoubleWallCouette = 15,
        CouetteRotatingBob = 16,
        ConiCylinderRotatingBob = 17,
        DynamicPressureCellCouette = 18,
        /// <summary>
        /// Values jump here, leaving 19 to 24 unassigned; a new member should not take one of the
        /// skipped numbers casually, since other code may reserve ranges.
        /// </summary>
        ExtensionalFixture = 25,
        SERExtensional = 26,
        InterfacialAresBicone = 31,
        InterfacialAresDWR = 32,
        InterfacialAresDuNouy = 33,
        SolidSampleRectEnhanced = 34,
        DoubleWallOSP = 35,
        TensionCylindricalOSP = 36,
        TensionRectangularOSP = 37,
        CompressionCylindrical = 40,
        CompressionRectangular = 41,
        LinearManual = 42,
        ShearSandwichCylindrical = 43,
        DualCantilever = 44,
        SingleCantilever = 45,
        Linear1ptBending = 46,
        Linear2ptBending = 47,
        AnnularRingAndPlate = 48,
        /// <summary>
        /// DMA clamp geometries sit together from 60 upward.
        /// </summary>
        DualCantileverDMA = 60,
        SingleCantileverDMA = 61,
        Linear3ptBendingDMA = 62,
        FilmDMA = 63,
        FluidFilmDMA = 64,
        FiberDMA = 65,
        CompressionDMA = 66,
        FluidCompressionDMA = 67,
        ShearSandDMA = 68,
        PenetrationDMA = 69,
        FluidLinear3ptBendingDMA = 70,
        NoClampDMA = 71,
        Tribology = 80,

        MooneyEwart = 101,
        SolidSampleSubmersionClamps = 107,
        StarchCell = 108,
        PressureCell = 109,
        Interfacial = 110,
        ElectroRheologyParallelPlate = 111,
        ElectroRheologyConcentricCylinders = 112,
        HighSensitivityPressureCell = 113,
        HelicbrivoTo = 120,
        InterfacialDWR = 200,
        /// <summary>
        /// Base values at 300 and 400 mark the start of separate ranges rather than single
        /// geometries.
        /// </summary>
        DMAClampBase = 300,
        ElectroForceClampBase = 400,
    }

    /// <summary>
    /// Key used to group items in a list; Name is 0 and is the default.
    /// </summary>
    public enum GroupBy
    {
        Name,
        OperatorName,
        InstrumentType,
        InstrumentSerialNumber,
        ProcedureType,
    }

    /// <summary>
    /// Tells whether the end of a test came from the instrument or from an analysis step.
    /// </summary>
    public enum EndOfTestType
    {
        Instrument,
        Analysis,
    }

    public enum GeneralLimitsEventType
    {
        /// <summary>
        /// Hexadecimal event code, kept explicit so it stays stable for listeners that match on the
        /// number.
        /// </summary>
        LimitsGeometryChanged = 0x3001,
    }

    /// <summary>
    /// Defines what type of view to show when resuming from break or pausing for user prompt.
    /// </summary>
    public enum GraphViewsDuringRun
    {
        /// <summary>
        /// Shows the last open graph during the run and when resuming after break or pausing for user prompt.
        /// </summary>
        OneGraphOnly,
        /// <summary>
        /// Opens a graph for each procedure step in your test that generates instrument data.
        /// </summary>
        OneGraphPerStep,
        /// <summary>
        /// This setting will open one graph of each type of procedure. Each new procedure is added to the existing graph if they are the same type.
        /// </summary>
        OneGraphPerProcedureType,
        /// <summary>
        /// Opens a new graph for each step type in your procedure while using the type of analysis you select. For example, if you have a Linear Ramp for NT Onset and a Logarithmic Ramp for NT followed by an Analysis of the type NT Onset, that analysis is identical so it will not open a new graph window.
        /// </summary>
        OneGraphPerStepType,
    }
}
