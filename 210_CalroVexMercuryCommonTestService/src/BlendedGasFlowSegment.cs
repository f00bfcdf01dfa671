/*
 * Models a test-program step that blends two gas channels at a fixed split. The split is kept in
 * _value2 and the two channel choices in ChannelA and ChannelB. Gas types read from the instrument
 * are stored per physical channel, handed to both channel objects and used in the text built by
 * ToString. A change to either channel's SelectedChannel re-runs ValidateProperties, which rejects
 * picking the same channel twice or two internal channels. InstrumentItemSegment converts between
 * this model and the instrument's segment record, writing channel numbers 1 to 4 and sending 100
 * minus _value2 as the percent, so the setter must supply a record before the getter is used.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class BlendedGasFlowSegment : SegmentType3, ISupportGdmChannelSelection, IBlendControlSegment
    {

        /// <summary>
        /// Defaults: primary value 1 in range 1 to 4, a 50 percent split in range 0 to 100, and
        /// secondary value 3 in range 1 to 4.
        /// </summary>
        public BlendedGasFlowSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1, 1, 4, Resources.PrimaryPercent, 50, 0, 100, Resources.SecondaryGasSelection, 3, 1, 4)
        {
        }

        /// <summary>
        /// Gas type of each physical channel in selection order (internal one, internal two,
        /// external one, external two), read by GetChannelGasString.
        /// </summary>
        private MercurySourceTwoGasType _channel1;
        private MercurySourceTwoGasType _channel2;
        private MercurySourceTwoGasType _channel3;
        private MercurySourceTwoGasType _channel4;

        /// <summary>
        /// Only the ChannelA and ChannelB setters assign these, which keeps the PropertyChanged
        /// subscriptions matched to the current objects.
        /// </summary>
        private ISegmentGasChannelSupport _channelA;
        private ISegmentGasChannelSupport _channelB;

        private string _unavailableText = Resources.BlendingNotConnected;
        public override string UnavailableText
        {
            get { return _unavailableText; }
            set
            {
                _unavailableText = value;
                RaisePropertyChanged(nameof(UnavailableText));
            }
        }

        public BlendedGasFlowSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator,
            double value2, double minValue2, double maxValue2, string separator2,
            double value3, double minValue3, double maxValue3)
            : base(SegmentType.BlendedGasFlow, Resources.StringBlendGas, unitsService, instrumentService, 50528288, true, VariableConstants.Integer1To100, value,
            minValue, maxValue, separator, Guid.Empty, value2, minValue2, maxValue2, Guid.Empty, value3,
            minValue3, maxValue3, separator2)
        {
            // Both channel objects must exist before UpdateGasStrings runs, since it calls into
            // each of them.
            ChannelA = new SegmentGasChannelSupport(instrumentService);
            ChannelB = new SegmentGasChannelSupport(instrumentService);
            // Internal channels take their gas types from the GDM and external channels from the
            // blending GDM.
            UpdateGasStrings(instrumentService.GDM.Gas1Type, instrumentService.GDM.Gas2Type,instrumentService.BlendingGdm.Gas3Type, instrumentService.BlendingGdm.Gas4Type);
        }
        /// <summary>
        /// Holds Channel B's share of the flow, as ToString shows it; the instrument record
        /// receives 100 minus this value.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2")]
        public override string Value2
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value2, true, 3);
            }
            set
            {
                NumberParseErrorCode err;
                // On a parse error _value2 stays unchanged, and the Value2 notice makes bound
                // views re-read the old value.
                double tmpDbl = TruncateStringValueToDouble(value, 2, out err);

                if (err == NumberParseErrorCode.None)
                    SetProperty(ref _value2, tmpDbl);
                else
                    RaisePropertyChanged("Value2");

                // Raised after either branch, so text built from this value is re-read.
                RaisePropertyChanged("AsString");
            }
        }

        public ISegmentGasChannelSupport ChannelA
        {
            get { return _channelA; }
            private set
            {
                // Returning early on the same instance keeps the handler from being subscribed
                // twice.
                if (_channelA == value)
                    return;

                // Unhooking the old object stops it from triggering validation of this segment
                // after replacement; null is accepted, which Dispose relies on.
                if (_channelA != null)
                    _channelA.PropertyChanged -= ChannelOnPropertyChanged;
            
                _channelA = value;

                if (value != null)
                    _channelA.PropertyChanged += ChannelOnPropertyChanged;
                
                RaisePropertyChanged(nameof(ChannelA));
                RaisePropertyChanged(nameof(AsString));
            }
        }

        private void ChannelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a change of selection matters; other property changes of the channel objects
            // are ignored.
            if ("SelectedChannel" != propertyChangedEventArgs.PropertyName)
                return;

            // Revalidating here makes a conflicting pair show as an error as soon as either
            // selector changes.
            ValidateProperties();
            RaisePropertyChanged(nameof(AsString));
        }

        public ISegmentGasChannelSupport ChannelB
        {
            get { return _channelB; }
            private set
            {
                if (_channelB == value)
                    return;

                if (_channelB != null)
                    _channelB.PropertyChanged -= ChannelOnPropertyChanged;

                _channelB = value;

                if (value != null)
                    _channelB.PropertyChanged += ChannelOnPropertyChanged;

                RaisePropertyChanged(nameof(ChannelB));
                RaisePropertyChanged(nameof(AsString));
            }
        }

        /// <summary>
        /// Two internal channels fail even when they differ, and so does any identical pair. For
        /// example, internal one with internal two fails, external one with external one fails, and
        /// internal one with external two passes.
        /// </summary>
        private bool ValidateChannels()
        {
            if (ChannelA.SelectedChannel == BlendingChannelSelectionEnum.InternalChannelOne ||
                ChannelA.SelectedChannel == BlendingChannelSelectionEnum.InternalChannelTwo)
            {
                if (ChannelB.SelectedChannel == BlendingChannelSelectionEnum.InternalChannelOne ||
                    ChannelB.SelectedChannel == BlendingChannelSelectionEnum.InternalChannelTwo)
                    return false;
            }

            if (ChannelA.SelectedChannel == ChannelB.SelectedChannel)
                return false;

            return true;
        }

        /// <summary>
        /// Public so the gas types can be refreshed after construction; the stored copies feed
        /// ToString while both channel objects receive the same four types.
        /// </summary>
        public void UpdateGasStrings(MercurySourceTwoGasType channel1, MercurySourceTwoGasType channel2,
            MercurySourceTwoGasType channel3, MercurySourceTwoGasType channel4)
        {
            _channel1 = channel1;
            _channel2 = channel2;
            _channel3 = channel3;
            _channel4 = channel4;
            ChannelA.UpdateChannelGasTypes(channel1, channel2, channel3, channel4);
            ChannelB.UpdateChannelGasTypes(channel1, channel2, channel3, channel4);
            RaisePropertyChanged(nameof(AsString));
        }

        public override bool ValidateProperties()
        {
            List<string> errors = new List<string>();
            var rc = ValidateChannels();
            if (!rc)
            {
                errors.Add(Resources.InvalidBlendChannels);
            }

            // When the channels are valid the list is empty, which clears the "GasChannel" errors.
            ErrorsContainer.SetErrors("GasChannel", errors);
            // Base validation is skipped while the channel pair is invalid.
            if(rc)
                base.ValidateProperties();

            // Returns HasErrors, so true means at least one error is recorded.
            return HasErrors;
        }

        /// <summary>
        /// Maps the instrument parameter names onto Value, Value2 and Value3; any other name throws
        /// ArgumentException on both get and set.
        /// </summary>
        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "PrimaryChannel":
                        return Value;
                    case "PrimaryChannelFlowRatePercent":
                        return Value2;
                    case "SecondaryChannel":
                        return Value3;
                    default:
                        throw new ArgumentException($"Segment unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "PrimaryChannel":
                        Value = value;
                        break;
                    case "PrimaryChannelFlowRatePercent":
                        Value2 = value;
                        break;
                    case "SecondaryChannel":
                        Value3 = value;
                        break;
                    default:
                        throw new ArgumentException($"Segment unknown parm:{index}");
                }
            }
        }

        /// <summary>
        /// Instrument record assigned through the InstrumentItemSegment setter; the getter writes
        /// into it, so it must be assigned first.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Selection to channel number: internal one is 1, internal two 2, external one 3,
                // external two 4. Any other selection leaves the record's previous number in
                // place.
                switch (ChannelA.SelectedChannel)
                {
                    case BlendingChannelSelectionEnum.InternalChannelOne:
                        _instrumentItemSegment["PrimaryChannel"] = 1;
                        break;
                    case BlendingChannelSelectionEnum.InternalChannelTwo:
                        _instrumentItemSegment["PrimaryChannel"] = 2;
                        break;
                    case BlendingChannelSelectionEnum.ExternalChannelOne:
                        _instrumentItemSegment["PrimaryChannel"] = 3;
                        break;
                    case BlendingChannelSelectionEnum.ExternalChannelTwo:
                        _instrumentItemSegment["PrimaryChannel"] = 4;
                        break;
                }

                // The record holds the complement of _value2, so a stored 30 is written as 70.
                _instrumentItemSegment["PrimaryChannelFlowRatePercent"] = 100 - (float)_value2;
                switch (ChannelB.SelectedChannel)
                {
                    case BlendingChannelSelectionEnum.InternalChannelOne:
                        _instrumentItemSegment["SecondaryChannel"] = 1;
                        break;
                    case BlendingChannelSelectionEnum.InternalChannelTwo:
                        _instrumentItemSegment["SecondaryChannel"] = 2;
                        break;
                    case BlendingChannelSelectionEnum.ExternalChannelOne:
                        _instrumentItemSegment["SecondaryChannel"] = 3;
                        break;
                    case BlendingChannelSelectionEnum.ExternalChannelTwo:
                        _instrumentItemSegment["SecondaryChannel"] = 4;
                        break;
                }

                return _instrumentItemSegment;
            }
            set
            {
                // Numbers outside 1 to 4 leave ChannelA's selection as it was.
                switch ((int)value["PrimaryChannel"])
                {
                    case 1:
                        ChannelA.SelectedChannel = BlendingChannelSelectionEnum.InternalChannelOne;
                        break;
                    case 2:
                        ChannelA.SelectedChannel = BlendingChannelSelectionEnum.InternalChannelTwo;
                        break;
                    case 3:
                        ChannelA.SelectedChannel = BlendingChannelSelectionEnum.ExternalChannelOne;
                        break;
                    case 4:
                        ChannelA.SelectedChannel = BlendingChannelSelectionEnum.ExternalChannelTwo;
                        break;
                }

                // Inverse of the getter: a record value of 70 stores 30. The field is written
                // directly, so no Value2 change notice is raised.
                _value2 = (100 - value["PrimaryChannelFlowRatePercent"]);
                switch ((int)value["SecondaryChannel"])
                {
                    case 1:
                        ChannelB.SelectedChannel = BlendingChannelSelectionEnum.InternalChannelOne;
                        break;
                    case 2:
                        ChannelB.SelectedChannel = BlendingChannelSelectionEnum.InternalChannelTwo;
                        break;
                    case 3:
                        ChannelB.SelectedChannel = BlendingChannelSelectionEnum.ExternalChannelOne;
                        break;
                    case 4:
                        ChannelB.SelectedChannel = BlendingChannelSelectionEnum.ExternalChannelTwo;
                        break;
                }

                // Kept so that later reads of InstrumentItemSegment update this same record.
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// This step reports zero estimated time.
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get 
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Value and Value3 are plain stored strings with their own storage; InstrumentItemSegment
        /// takes the channel numbers from ChannelA and ChannelB instead.
        /// </summary>
        public override string Value { get; set; }
        public override string ToString()
        {
            // A non-null _backupString is returned as is; otherwise the text is built from the
            // current selections.
            if (_backupString == null)
            {
                // The channels are null after Dispose, which yields an empty string.
                if (ChannelA == null || ChannelB == null)
                    return "";

                // Produces the form "Blend Channel B (gas) at 30% with Channel A (gas)", using
                // localized words.
                return
                    $"{Resources.Blend} {Resources.ChannelB} ({GetChannelGasString(ChannelB.SelectedChannel)}) {Resources.at} {Value2}{"%"} {Resources.With} {Resources.ChannelA} ({GetChannelGasString(ChannelA.SelectedChannel)})";
            }
            return _backupString;
        }

        /// <summary>
        /// Resolves a selection to the abbreviated name of the gas type stored by UpdateGasStrings;
        /// selections outside the four cases give Resources.Unknown.
        /// </summary>
        private string GetChannelGasString(BlendingChannelSelectionEnum channel)
        {
            switch (channel)
            {
                case BlendingChannelSelectionEnum.InternalChannelOne:
                    return LocalizedEnums.GasSourceTypeToAbbreviatedUserString(_channel1);
                case BlendingChannelSelectionEnum.InternalChannelTwo:
                    return LocalizedEnums.GasSourceTypeToAbbreviatedUserString(_channel2);
                case BlendingChannelSelectionEnum.ExternalChannelOne:
                    return LocalizedEnums.GasSourceTypeToAbbreviatedUserString(_channel3);
                case BlendingChannelSelectionEnum.ExternalChannelTwo:
                    return LocalizedEnums.GasSourceTypeToAbbreviatedUserString(_channel4);
            }

            return Resources.Unknown;
        }

        public override string Value3 { get; set; }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, (string)null);
            BlendedGasFlowSegment s = o as BlendedGasFlowSegment;
            CheckParameter.ForAsFailure(s, (string)null);
            base.CopyFrom(o);
            // Clones give this segment its own channel objects, so later selection changes on one
            // segment leave the other alone. Assigning through the setters moves the event
            // subscription to the clones.
            ChannelA = (ISegmentGasChannelSupport)s.ChannelA.Clone();
            ChannelB = (ISegmentGasChannelSupport)s.ChannelB.Clone();
        }

        public override void Dispose()
        {
            // Setting the channels to null unhooks the selection handler from both objects.
            base.Dispose();
            ChannelA = null;
            ChannelB = null;
        }

        /// <summary>
        /// Channel B's share as stored, not the complementary value sent to the instrument.
        /// </summary>
        public float EndPercent => (float) _value2;
    }
}
