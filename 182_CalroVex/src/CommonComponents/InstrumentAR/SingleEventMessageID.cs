namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// SingleEventArgs type ids raised by the AR instrument code (values of our own choosing).
    /// </summary>
    public static class SingleEventMessageID
    {
        public const int AccessoryLimitValuesChanged = 1;
    }
}
