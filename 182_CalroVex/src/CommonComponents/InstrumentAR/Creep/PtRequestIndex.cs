namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Slot positions of a point-data (PT) record, in the order the explicit request reads them
    /// (values of our own choosing).
    /// </summary>
    public static class PtRequestIndex
    {
        public const int Time = 0;
        public const int Displacement = 1;
        public const int NormalForce = 2;
        public const int Temperature = 3;
        public const int Speed = 4;
        public const int Torque = 5;
        public const int Gap = 6;
        public const int UppHeatSinkTemperatureIndex = 7;
        public const int LppHeatSinkTemperatureIndex = 8;
        public const int CirculatorSetTemperatureIndex = 9;
        public const int CirculatorTemperatureIndex = 10;
    }

    /// <summary>
    /// Named positions of a PtData record; the same slots as <see cref="PtRequestIndex"/>.
    /// </summary>
    public enum PtDataRecordIndex
    {
        Time = PtRequestIndex.Time,
        Displacement = PtRequestIndex.Displacement,
        NormalForce = PtRequestIndex.NormalForce,
        SpecimenTemperature = PtRequestIndex.Temperature,
        AngularVelocity = PtRequestIndex.Speed,
        Torque = PtRequestIndex.Torque,
        Gap = PtRequestIndex.Gap,
        UppHeatSinkTemp = PtRequestIndex.UppHeatSinkTemperatureIndex,
        LppHeatSinkTemp = PtRequestIndex.LppHeatSinkTemperatureIndex,
        CirculatorSetTemp = PtRequestIndex.CirculatorSetTemperatureIndex,
        CirculatorTemp = PtRequestIndex.CirculatorTemperatureIndex,
    }
}
