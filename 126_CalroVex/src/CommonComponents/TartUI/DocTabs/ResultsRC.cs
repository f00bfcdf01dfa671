namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    /// <summary>
    /// Notification numbers of the spline phase calibration errors, carried by the
    /// TriosGeneralException PhaseSplineSet throws (value of our own choosing).
    /// </summary>
    internal enum ResultsRC : ushort
    {
        CANT_CALC_SPLINE_POINTS = 1,
    }
}
