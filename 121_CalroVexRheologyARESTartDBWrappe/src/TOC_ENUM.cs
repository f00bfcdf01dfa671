namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Raw table-of-contents numbers of instrument objects the host addresses by number (cast to
    /// TocDef) rather than by a TocDef name: the calibration source data table the spline phase
    /// calibration checks for, and the calibration data object its validation reports under. The
    /// number in CalData_5511's name gives its value; the source table is the spline phase array,
    /// as the orthogonal phase calibration checks its own phase array (5459, SP_SPL_NRM_PHASE).
    /// </summary>
    public enum TOC_ENUM
    {
        CAL_SOURCE_DATATABLE = (int)TocDef.SP_SPLINE_PHASE,
        CalData_5511 = 5511,
    }
}
