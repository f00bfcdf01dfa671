using System;
using System.ComponentModel;
using System.IO;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A pan of the instrument's tray, with its type, mass and position.
    /// </summary>
    public interface IThermalPan : INotifyPropertyChanged, IDisposable, ICloneable
    {
        bool FastRead(BinaryReader reader, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o);
        void FastWrite(BinaryWriter writer, object o);
        CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty PanMass { get; set; }
        int PanNumber { get; set; }
        Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum PanType { get; set; }
        void RefreshValidationFlags();
        CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty SampleMass { get; set; }
        Thermal.Mercury.InstrumentSupport.MercurySensorLocation SensorPosition { get; set; }
        /// <summary>
        /// The pan type as shown to the user.
        /// </summary>
        string UserStringPanType { get; }
    }
}
