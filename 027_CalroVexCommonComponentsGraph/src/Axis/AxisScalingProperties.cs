using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Consolidate the scaling type control tick settings and sub tick settings, as a factory object that produces scaling details
    /// </summary>
    /// <remarks>
    /// Advantage of doing this consolidation:
    /// (1) One place to report the scale of the axis.
    /// (2) PropertyGrid code is managed and easier to understand.
    /// </remarks>
    public class AxisScalingProperties
    {

        /// <summary>
        /// Ctor gets references to the axis axisScaling and its tick mark calculation.
        /// Needed for (1) IsMaxScale property access and (2) TickSettings and SubTickSettings
        /// Note: This is the only place where axisScaling is referenced, don't need to know more about this.
        /// </summary>
        /// <param name="axisScaling">The axisScaling of interest</param>
        /// <param name="tickMarkCalculation">The axis axisScaling's tick mark calculation</param>
        public AxisScalingProperties(AxisScaling axisScaling, TickCalculation tickMarkCalculation)
        {
            // Both references are required. They are readonly after construction, so the ForNull
            // checks in the getters below can only pass.
            CheckParameter.ForNull(axisScaling, null);
            CheckParameter.ForNull(tickMarkCalculation, null);

            // Save the axis axisScaling and its tick mark calculation, so we can expose this in the property grid for the User.
            _axisScaling = axisScaling;
            _tickMarkCalculation = tickMarkCalculation;
        }

        private readonly AxisScaling _axisScaling;
        private readonly TickCalculation _tickMarkCalculation;

        /// <summary>
        /// Axis access for the property grid
        /// </summary>
        [Browsable(false)]
        public AxisDefinition Axis
        {
            get
            {
                CheckParameter.ForNull(_axisScaling, null);
                return _axisScaling.Axis;
            }
        }

        /// <summary>
        /// Axis scaling access for other code
        /// </summary>
        [Browsable(false)]
        public AxisScaling AxisScaling
        {
            get { return _axisScaling; }
        }

        /// <summary>
        /// Tick mark access for other code
        /// </summary>
        [Browsable(false)]
        public TickCalculation TickMarkCalculation
        {
            get { return _tickMarkCalculation; }
        }

        /// <summary>
        /// This reveals the ability to set the axis manual over-ride via the property grid in PropertyAxisScalingProperties.cs
        /// Decoupled from the scaling type
        /// </summary>
        [Browsable(false)]
        public bool IsManualScale
        {
            get
            {
                CheckParameter.ForNull(_axisScaling, null);
                return _axisScaling.IsManualScale;
            }
            set
            {
                CheckParameter.ForNull(_axisScaling, null);
                _axisScaling.IsManualScale = value;
            }
        }

        /// <summary>
        /// This reveals TickSettings via the axisScaling
        /// </summary>
        [Browsable(false)]
        public ITickSettings CurrentTickSettings
        {
            get
            {
                CheckParameter.ForNull(_axisScaling, null);
                // The tick settings are resolved on every read through the scaling, so the result
                // reflects the current scaling type rather than a cached value.
                return _axisScaling.GetCurrentTickSettings(_tickMarkCalculation);
            }
        }

        /// <summary>
        /// This reveals SubTickSettings via the axisScaling
        /// </summary>
        [Browsable(false)]
        public ISubTickSettings CurrentSubTickSettings
        {
            get
            {
                CheckParameter.ForNull(_axisScaling, null);
                return _axisScaling.GetCurrentSubTickSettings(_tickMarkCalculation);
            }
        }

        /// <summary>
        /// Normally we tell the user about the axis scaling, including the tick mark and sub tick settings.
        /// But, for manual over-ride, we get behaviour that is not clear, so indicate this with an asterisk.
        /// </summary>
        /// <returns>
        /// Even though the caller is the PropertyGrid,
        /// and it re-displays the string value in the grid,
        /// we still think the return value to be required so as to remain compatible.
        /// </returns>
        public override string ToString()
        {
            CheckParameter.ForNull(_axisScaling, null);
            // Resource strings are chosen by the manual flag, so the displayed text follows the
            // current culture.
            return _axisScaling.IsManualScale ? Resources.ScalingType_True : Resources.ScalingType_False;
        }
    }
}
