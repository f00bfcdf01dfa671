using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using System;
using System.Diagnostics;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Stateless helpers for gap control. The two constants convert between metres and microns, so
    /// 0.001 m * MeterToMicron gives 1000 microns.
    /// </summary>
    public static class ArGapControlHelper
    {
        #region Constants

        /// <summary>
        /// Number to convert metres to microns
        /// </summary>
        public const double MeterToMicron = 1E6;

        /// <summary>
        /// Number to convert microns to metres
        /// </summary>
        public const double MicronToMeter = 1E-6;

        #endregion

        #region Public Properties

        /// <summary>
        /// The ID of the scalar holding the value of the current gap control mode
        /// </summary>
        public static Guid GapMonitorModeScalarId
        {
            // Only the first scalar of the gap monitor definition holds the mode; any further IDs
            // in that definition are not read here.
            get { return ArGapControl.GapMonitorModeValueDefinition.ScalarIds[0]; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts string dir from instrument to gap control action enum.
        /// </summary>
        public static GapControlCommand GetCommandFromTag(string tag)
        {
            // Any tag that does not parse falls back to None, so callers never see an exception
            // from this method.
            GapControlCommand cmd = GapControlCommand.None;
            try
            {
                // Enum.Parse is case sensitive here and also accepts numeric strings. A null tag
                // throws ArgumentNullException, which derives from ArgumentException and so also
                // ends up as None.
                cmd = (GapControlCommand)Enum.Parse(typeof(GapControlCommand), tag);
            }
            catch (ArgumentException)
            {
                Trace.WriteLine("ArGapControl.GetCommandFromTag - tag is not command " + tag);
            }
            return cmd;
        }

        /// <summary>
        /// Does the instrument think we are in a mode where normal force control is "ON"?
        /// </summary>
        public static bool IsControlNormalForceActive(GapMonitorMode mode)
        {
            // This depends on the enum order: every mode declared after GapControlDisabled counts
            // as active. Reordering GapMonitorMode changes the result.
            return (mode > GapMonitorMode.GapControlDisabled);
        }

        /// <summary>
        /// Gets the current gap monitor mode value
        /// </summary>
        public static GapMonitorMode GetGapMonitorValue(IInstrumentAr instrument)
        {
            IArInstrumentControllers controllers = instrument as IArInstrumentControllers;
            // An instrument that does not expose controllers is reported as a failure. If
            // execution continues past that report, None is returned instead of throwing.
            CheckParameter.ForAsFailure(controllers);
            if (controllers != null)
            {
                // The stored int is cast straight to GapMonitorMode, so a value outside the enum
                // passes through unchanged.
                return (GapMonitorMode)controllers.ControlScalars[GapMonitorModeScalarId].GetInt();
            }
            return GapMonitorMode.None;
        }

        #endregion
    }
}
