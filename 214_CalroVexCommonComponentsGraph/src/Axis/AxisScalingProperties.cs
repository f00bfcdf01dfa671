using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// AxisScalingProperties handles providing support of automatic sorting
    /// and renaming of the two behaviors for axis tick marks; custom and automatic.
    /// </summary>
    internal class AxisScalingProperties
    {
        #region Fields
        private readonly AxisScaling _axisScaling;
        private readonly TickCalculation _tickMarkCalculation;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AxisScalingProperties(AxisScaling axisScaling, TickCalculation tickMarkCalculation)
        {
            // Both arguments are required; the getters below depend on _axisScaling.
            CheckParameter.ForNull(axisScaling, null);
            CheckParameter.ForNull(tickMarkCalculation, null);

            this._axisScaling = axisScaling;
            this._tickMarkCalculation = tickMarkCalculation;
        }
        #endregion

        #region Properties        
        [Browsable(false)]
        public AxisDefinition Axis
        {
            get
            {
                CheckParameter.ForNull(this._axisScaling, null);

                return this._axisScaling.Axis;
            }
        }

        [Browsable(false)]
        public AxisScaling AxisScaling
        {
            get { return this._axisScaling; }
        }

        /// <summary>
        /// Enumeration used to determine how the ticks are calculated
        /// see TickCalculation class for details.
        /// </summary>
        [Browsable(false)]
        public TickCalculation TickMarkCalculation
        {
            get
            {
                return this._tickMarkCalculation;
            }
        }

        /// <summary>
        /// Gets or Sets if the user sets the axis range manually
        /// </summary>
        [Browsable(false)]
        public bool IsManualScale
        {
            get
            {
                CheckParameter.ForNull(this._axisScaling, null);

                return this._axisScaling.IsManualScale;
            }
            set
            {
                CheckParameter.ForNull(this._axisScaling, null);

                this._axisScaling.IsManualScale = value;
            }
        }

        [Browsable(false)]
        public ITickSettings CurrentTickSettings
        {
            get
            {
                CheckParameter.ForNull(this._axisScaling, null);

                // The tick settings returned depend on the chosen TickCalculation mode, custom or
                // automatic.
                return this._axisScaling.GetCurrentTickSettings(this._tickMarkCalculation);
            }
        }

        [Browsable(false)]
        public ISubTickSettings CurrentSubTickSettings
        {
            get
            {
                CheckParameter.ForNull(this._axisScaling, null);

                return this._axisScaling.GetCurrentSubTickSettings(this._tickMarkCalculation);
            }
        }
        #endregion

        #region Object Overrides
        /// <summary>
        /// Overriding the toString method for better ui support of the propertygrid.
        /// </summary>
        public override string ToString()
        {
            CheckParameter.ForNull(this._axisScaling, null);

            // The property grid shows the scaling type as text: one resource string for manual
            // scaling, another for automatic.
            return this._axisScaling.IsManualScale ? Resources.ScalingType_True : Resources.ScalingType_False;
        }
        #endregion
    }
}
