namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
    /// <summary>
    /// Solenoid selection enum for the blending option gas delivery module
    /// </summary>
    public enum BlendingSolenoidSelectionEnum
    {
        /// <summary>
        /// Close Gas 3 & Gas 4 Safety Exhaust Valves.
        /// </summary>
        CloseAll = 0,

        /// <summary>
        /// Open Gas 3 & Gas 4 Safety Exhaust Valves.
        /// </summary>
        OpenAll = 4,

        /// <summary>
        /// Close Gas 3 Safety Exhaust Valve.
        /// </summary>
        CloseGas3Valve = 10,

        /// <summary>
        /// Open Gas 3 Safety Exhaust Valve.
        /// </summary>
        OpenGas3Valve = 11,

        /// <summary>
        /// Close Gas 4 Safety Exhaust Valve.
        /// </summary>
        CloseGas4Valve = 12,

        /// <summary>
        /// Open Gas 4 Safety Exhaust Valve.
        /// </summary>
        OpenGas4Valve = 13,
        // Names the blending GDM node uses for the same valve settings
        Gas3Off = CloseGas3Valve,
        Gas3On = OpenGas3Valve,
        Gas4Off = CloseGas4Valve,
        Gas4On = OpenGas4Valve
    }
}
