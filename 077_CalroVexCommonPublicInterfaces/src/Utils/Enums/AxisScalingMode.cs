namespace CalroVex.Common.PublicInterfaces.Utils.Enums
{
    using System;

    /// <summary>
    /// Scaling modes of the axis.
    /// Defines the functional behavior when plotting data on the given axis.
    /// </summary>
    [Serializable]
    public enum AxisScalingMode
    {
        /// <summary>
        /// Plot scale is configured based on initial full scale with a specified nice fractional value.
        /// Example: SeqHigh = 1.0654, nice SeqStep is 0.1 then the base plotted is 1.1, 1.2, 1.3 ...
        /// </summary>
        Nice,

        /// <summary>
        /// Plot scale follows the defined from value through to value.
        /// 
        /// This plot type will follow exactly the axis configuration defined. 
        /// It is up to the developer to set correct 'From', 'To', and 'Step' values. 
        /// Data will fit the configured scale, but will not make scale bigger or smaller.
        /// </summary>
        FullScale,

        /// <summary>
        /// If data after initial configuration exceed the 'To' value, then plot reconfigures 
        /// maximum to exceed. Example: 'From 1., To 3', Step 0.2', then the base scale is 
        /// 1, 1.2, 1.4, 1.6, 1.8, 2.0, 2.2, 2.4, 2.6, 2.8, 3.0 and when maximum after data
        /// plot becomes 3.22, then the Plot Manager reconfigures the scale to follow the new 
        /// maximum, i.e. 3.22 = 1 + 11*0.2 (so, 1.1, 1.3, 1.5, 1.7, 1.9, 2.1, 
        /// 2.3, 2.5, 2.7, 2.9, 3.1, 3.3).
        /// </summary>
        ExpandableMax,

        /// <summary>
        /// If data after initial configuration is lower then 'From' value, then plot reconfigures 
        /// minimum to exceed. Example: 'From 1., To 3', Step 0.2', then the base scale is 
        /// 1, 1.2, 1.4, 1.6, 1.8, 2.0, 2.2, 2.4, 2.6, 2.8, 3.0 and when minimum after data
        /// plot becomes 0.78, then the Plot Manager reconfigures the scale to follow the new 
        /// maximum, i.e. 0.78 = 1 - 11*0.2 (so, 0.6, 0.8, 1.0, 1.2, 1.4, 1.6, 
        /// 1.8, 2.0, 2.2, 2.4, 2.6, 2.8, 3.0).
        /// </summary>
        ExpandableMin,

        /// <summary>
        /// If data after initial configuration exceed the 'To' value or is lower then 'Fromy' value,
        /// then plot reconfigures minimum and/or maximum to exceed. This mode is combination of
        /// <c>ExpandingMin</c> and <c>ExpandingMax</c>.
        /// </summary>
        ExpandableBoth,

        /// <summary>
        /// If data after initial configuration exceed the 'To' value, then plot reconfigures 
        /// maximum to exceed without changing the minimum. Example: 'From 1., To 3', Step 0.2', 
        /// then the base scale is 
        /// 1, 1.2, 1.4, 1.6, 1.8, 2.0, 2.2, 2.4, 2.6, 2.8, 3.0 and when maximum after data
        /// plot becomes 3.22, then the Plot Manager reconfigures the scale to follow the new 
        /// maximum, i.e. 3.22 = 1 + 11*0.2 (so, 1.0, 1.2, 1.4, 1.6, 1.8, 2.0, 2.2, 2.4,
        /// 2.6, 2.8, 3.0, 3.2, maintaining the 'From' value of 1.0).
        /// </summary>
        ExpandableMaxAfterInitial,

        /// <summary>
        /// If data after initial configuration is lower then 'From' value, then plot reconfigures 
        /// minimum to exceed and keeps the rest of boundaries. Example: 'From 1., To 3',
        /// Step 0.3', then the base scale is 1, 1.3, 1.6, 1.9, 2.2, 2.5, 2.8, 3.1, 3.4 and when
        /// minimum after data plot becomes 0.78, then the Plot Manager reconfigures the scale 
        /// to follow the new maximum, i.e. 0.7 = 1 - m*0.3 (where m is integer, the 
        /// resulting vector is 0.7, 1.0, 1.3, 1.6, 1.9, 2.2, 2.5, 2.8, 3.1, 3.4).
        /// </summary>
        ExpandableMinAfterInitial,

        /// <summary>
        /// If data after initial configuration exceed the 'To' value, or is lower then 'From' value,
        /// then plot reconfigures maximum to exceed. This mode is combination of
        /// <c>ExpandingMinAfterInitial</c> and <c>ExpandingMaxAfterInitial</c>.
        /// </summary>
        ExpandableBothAfterInitial,

        /// <summary>
        /// Full Scale, data will fit the whole width of the plot area. This mode behaves exactly like 
        /// FullScale (see)
        /// </summary>
        FullScaleExpanded,

        // Graph scaling modes. The modes that may be set as an axis's auto or manual mode run from
        // Zero to MinAndMax (the axis checks that range); the modes ending in 2 follow MinAndMax.
        Zero = 9,
        SelectRange = 10,
        UserSpecificScale = 11,
        ZeroToMaxValue = 12,
        ZeroCenter = 13,
        MinToMax = 14,
        ScaleMaxOnly = 15,
        ScaleMinOnly = 16,
        MinAndMax = 17,
        MinAndMax2 = 18,
        ScaleMaxOnly2 = 19,
        ScaleMinOnly2 = 20
    }
}
