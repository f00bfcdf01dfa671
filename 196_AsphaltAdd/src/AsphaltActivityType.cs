namespace AsphaltAdd
{
    /// <summary>
    /// The activity the asphalt app shows. The names are also used as panel tags and parsed back
    /// from them.
    /// </summary>
    public enum AsphaltActivityType
    {
        Main = 0,
        Run,
        Calibrate,
        Configure,
        Utilities,
        Utility = Utilities,
        Results,
        Tests,
        Activities,
        CalibrationSelection
    }
}
