/*
 * Contract for one segment's gas channel choice: it takes four channels' gas types, lists channels
 * as enum-and-text pairs, holds the selected one, and supports cloning, deep copying and change
 * notices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model;

public interface ISegmentGasChannelSupport : ICloneable, IDeepCopyableFrom, INotifyPropertyChanged
{
    void UpdateChannelGasTypes (
        MercurySourceTwoGasType channel1, 
        MercurySourceTwoGasType channel2, 
        MercurySourceTwoGasType channel3, 
        MercurySourceTwoGasType channel4);

    List<KeyValuePair<BlendingChannelSelectionEnum, string>> ChannelList { get; set; }
    BlendingChannelSelectionEnum SelectedChannel { get; set; }
}
