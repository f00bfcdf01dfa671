namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// This is used by components that need to know the type of variable a component is.
    /// </summary>
    public enum VariableType
    {
        /// <summary>
        /// A normal variable - such as temperature, seconds, rate, etc. These variables can be overridden at the system and user-level.
        /// </summary>
        Normal,

        /// <summary>
        /// A local variable - this is for most practical purposes the same as Normal, except that local variables are not saved to disk. They are only meant to be
        /// temporary in nature. These are used right now primarily for column headers in damelvotor.
        /// </summary>
        Temporary,

        /// <summary>
        /// A user-defined variable, which requires range values and stuff.
        /// </summary>
        UserDefined,

        /// <summary>
        /// A variable holding a time in seconds; results columns of this type are not backed up.
        /// </summary>
        TimeSeconds,

        ConstantCollection,

        Scalar,

        String,
        Fundamental,
        Normalized,
        Instrument,
        Analytical,
        SYMBOLIC,
        Time = TimeSeconds,
        Standard = Normal,
        UserDefinedVariable = UserDefined,
        Result = Analytical,
    }
}
