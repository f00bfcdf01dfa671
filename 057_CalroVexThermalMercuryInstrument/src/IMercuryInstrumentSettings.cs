/*
 * Settings object for a Mercury instrument. It can be cloned, deep-copied, versioned, and read
 * from and written to binary form, and it raises property changes; AutoSamplerEnabled is the one
 * setting this contract names itself.
 */
#region using

using System;
using System.ComponentModel;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Both the instrument-item and the Mercury binary reader and writer contracts are listed, so
    /// an implementation serves either serialization path.
    /// </summary>
    public interface IMercuryInstrumentSettings : INotifyPropertyChanged, 
                                                    IInstrumentItem, 
                                                    ICloneable, 
                                                    IDeepCopyableFrom, 
                                                    IMercuryVersionable, 
                                                    IInstrumentItemBinaryWritable, 
                                                    IMercuryBinaryWritable, 
                                                    IInstrumentItemBinaryReadable, 
                                                    IMercuryBinaryReadable
    {
        

        #region Properties

        bool AutoSamplerEnabled { get; set; }
        #endregion Properties

    }
}
