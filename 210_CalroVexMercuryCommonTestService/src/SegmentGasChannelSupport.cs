/*
 * Keeps a four-entry list pairing each blending gas channel with a label made of its number and
 * the abbreviated name of its gas type, plus the selected channel, and raises property-change
 * notifications for both. The constructor fills the list from the instrument's GDM and blending
 * GDM gas types. UpdateChannelGasTypes rebuilds the list and re-checks the selection. Clone and
 * CopyFrom copy selection and list into another instance bound to the same instrument.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

#endregion

namespace CalroVex.MercuryCommonTestService.Model
{
    internal class SegmentGasChannelSupport : NotificationObject, ISegmentGasChannelSupport
    {
        private readonly IMercuryInstrument _instrument;
        private BlendingChannelSelectionEnum _selectedChannel = BlendingChannelSelectionEnum.SourceOne;
        private List<KeyValuePair<BlendingChannelSelectionEnum, string>> _channelList;

        public SegmentGasChannelSupport(IMercuryInstrument instrument)
        {
            _instrument = instrument;

            UpdateChannelGasTypes(_instrument.GDM.Gas1Type, _instrument.GDM.Gas2Type, _instrument.BlendingGdm.Gas3Type, _instrument.BlendingGdm.Gas4Type);

        }

        public void UpdateChannelGasTypes(MercurySourceTwoGasType channel1, MercurySourceTwoGasType channel2, MercurySourceTwoGasType channel3, MercurySourceTwoGasType channel4)
        {
            var list = new List<KeyValuePair<BlendingChannelSelectionEnum, string>>();

            list.Add(new KeyValuePair<BlendingChannelSelectionEnum, string>(BlendingChannelSelectionEnum.SourceOne, "1: " + channel1.GasSourceTypeToAbbreviatedUserString()));
            list.Add(new KeyValuePair<BlendingChannelSelectionEnum, string>(BlendingChannelSelectionEnum.SourceTwo, "2: " + channel2.GasSourceTypeToAbbreviatedUserString()));
            list.Add(new KeyValuePair<BlendingChannelSelectionEnum, string>(BlendingChannelSelectionEnum.SourceThree, "3: " + channel3.GasSourceTypeToAbbreviatedUserString()));
            list.Add(new KeyValuePair<BlendingChannelSelectionEnum, string>(BlendingChannelSelectionEnum.SourceFour, "4: " + channel4.GasSourceTypeToAbbreviatedUserString()));

            // A freshly built list always passes the setter's reference check, so ChannelList
            // notification fires on every update.
            ChannelList = list;

            // The list always holds all four sources, so a selection among them survives; any
            // other value finds no match, and FirstOrDefault's default pair resets the selection
            // to the enum's default value.
            _selectedChannel = ChannelList.FirstOrDefault(x => x.Key == _selectedChannel).Key;
            // Raised even when nothing changed, because the field is written directly rather than
            // through the setter.
            RaisePropertyChanged("SelectedChannel");
        }

        public List<KeyValuePair<BlendingChannelSelectionEnum, string>> ChannelList
        {
            get
            {
                return _channelList;
            }
            set
            {
                // Compares references only, so a new list with identical contents still notifies.
                if (_channelList == value)
                    return;

                _channelList = value;
                RaisePropertyChanged("ChannelList");
            }
        }

        public BlendingChannelSelectionEnum SelectedChannel
        {
            get
            {
                return _selectedChannel;
            }
            set
            {
                if (_selectedChannel == value)
                    return;

                _selectedChannel = value;
                RaisePropertyChanged("SelectedChannel");
            }
        }

        #region IDeepCopyable<SegmentGasChannelSupport> Members

        /// <summary>
        /// Deep-copy clone.
        /// </summary>
        /// <returns>A new instance</returns>
        public object Clone()
        {
            // The constructor builds the list from the instrument's current gas types; CopyFrom
            // then overwrites selection and list with this instance's values.
            SegmentGasChannelSupport o = new SegmentGasChannelSupport(_instrument);
            o.CopyFrom(this);
            return o;
        }

        /// <summary>
        /// Deep-copy clone.
        /// </summary>
        /// <param name="o">Source object to be copied from</param>
        public void CopyFrom(object o)
        {
            SegmentGasChannelSupport obj = o as SegmentGasChannelSupport;

            CheckParameter.ForAsFailure(obj);

            if (obj != null)
            {
                // Set through the fields, so the target raises no change notifications.
                _selectedChannel = obj.SelectedChannel;
                // Copies into a new list so the instances share none; if the source list is null,
                // the target's own list is copied instead.
                _channelList = new List< KeyValuePair<BlendingChannelSelectionEnum, string>>(obj.ChannelList ?? ChannelList);
            }
                
        }

        #endregion
    }
}
